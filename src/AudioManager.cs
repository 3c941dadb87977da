/*
 * Gives each Sound set in the scene its own AudioSource on this object, so a script can start a sound
 * and read its playback time by the sound's name.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void Play(string name)
    {
        System.Array.Find(sounds, sound => sound.name == name).source.Play();
    }

    /// <summary>
    /// Seconds into the sound.
    /// </summary>
    public float GetTimer(string name)
    {
        return System.Array.Find(sounds, sound => sound.name == name).source.time;
    }
}
