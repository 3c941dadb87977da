// Stand-in of the Unity engine: sprites, animation, sound and UI. It draws and plays nothing; it keeps
// what would be shown and heard, and moves animation frames and playback time with the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>A state is a row of sprites played at 12 frames a second on the object's SpriteRenderer, holding the last.</summary>
    public class Animator : Component
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public Dictionary<string, Sprite[]> states = new Dictionary<string, Sprite[]>();
        string playing;
        float time;

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playing = stateName;
            time = normalizedTime * states[stateName].Length / 12f;
            Show();
        }

        internal void Advance()
        {
            if (playing != null)
            {
                time += Time.deltaTime;
                Show();
            }
        }

        void Show()
        {
            Sprite[] frames = states[playing];
            GetComponent<SpriteRenderer>().sprite = frames[Math.Min((int)(time * 12), frames.Length - 1)];
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0;
        }

        internal void Advance()
        {
            if (!isPlaying)
            {
                return;
            }
            time += Time.deltaTime * pitch;
            if (time >= clip.length)
            {
                isPlaying = loop;
                time = loop ? time % clip.length : 0;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public FontStyle fontStyle;
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
