// The program's start, doing the host's part that Unity does for the game: it loads the scene named
// (Introduction by default), reads key commands from standard input a line at a time, runs the frames
// and prints what the screen shows after each line.
//   KEY[+KEY...] [N]   hold those keys (KeyCode names) for N frames (1 if omitted), then release them
//   wait N             N frames with no key
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Introduction");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
            Console.Write(Screen());
        }
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        KeyCode[] keys = words[0] == "wait" ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
        Array.ForEach(keys, Engine.Press);
        for (int frames = words.Length > 1 ? int.Parse(words[1]) : 1; frames > 0; frames--)
        {
            Engine.Frame();
        }
        Array.ForEach(keys, Engine.Release);
    }

    public static string Screen()
    {
        var screen = new StringBuilder($"--- {SceneManager.GetActiveScene().name} frame {Time.frameCount}\n");
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Print(root.transform, screen);
        }
        return screen.ToString();
    }

    /// <summary>One line for an active object that shows something, then its children.</summary>
    static void Print(Transform transform, StringBuilder screen)
    {
        GameObject shown = transform.gameObject;
        if (!shown.activeSelf)
        {
            return;
        }
        var parts = new List<string>();
        if (shown.GetComponent<Text>() is Text text)
        {
            parts.Add($"\"{text.text}\"" + (text.fontStyle != FontStyle.Normal ? " " + text.fontStyle : ""));
        }
        if (shown.GetComponent<SpriteRenderer>() is SpriteRenderer renderer)
        {
            parts.Add("sprite " + (renderer.sprite?.name ?? "none"));
            if (renderer.color.a < 1)
            {
                parts.Add("alpha " + renderer.color.a.ToString("F2", CultureInfo.InvariantCulture));
            }
            if (renderer.flipX)
            {
                parts.Add("flipX");
            }
        }
        if (shown.GetComponent<Image>() is Image image)
        {
            parts.Add("image " + (image.sprite?.name ?? "none"));
        }
        if (shown.GetComponent<Animator>() is Animator animator)
        {
            parts.AddRange(animator.parameters.Where(p => p.Value).Select(p => p.Key));
        }
        if (shown.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying)
        {
            parts.Add($"playing {audio.clip.name} at {audio.time.ToString("F2", CultureInfo.InvariantCulture)} s");
        }
        if (parts.Count > 0)
        {
            screen.AppendLine($"{shown.name} {transform.position} {string.Join(", ", parts)}");
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Print(transform.GetChild(i), screen);
        }
    }
}
