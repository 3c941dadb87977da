using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes with its key commands, each test from the game's first state.</summary>
static class Play
{
    public static void Start(string scene)
    {
        Scenes.Register();
        Player.players.Clear();
        Foe.foes.Clear();
        DialogueManager.hasBeenDisplayed.Clear();
        DialogueDisplayer.isDisplaying = false;
        var queue = typeof(DialogueDisplayer).GetField("displayQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        queue.GetType().GetMethod("Clear").Invoke(queue, null);
        FightSceneManager.isDialogue = false;
        Skills.isAnimating = false;
        Translations.language = "Français";
        Movements.startingSpawn = MovementsVueDeDessus.startingSpawn = "";
        Movements.startingPos = MovementsVueDeDessus.startingPos = new Vector3();
        Engine.Load(scene);
    }

    /// <summary>Starts a fight against that seller from Market with the F key, as after an earlier fight.</summary>
    public static void Fight(string seller)
    {
        Start("Market");
        Keys("wait 1");
        Cursor.foe = Foe.foes[seller];
        Keys("F", "wait 1");
    }

    public static void Keys(params string[] lines) => Array.ForEach(lines, Program.Command);

    /// <summary>Runs the command until the condition holds, at most 500 times.</summary>
    public static void Until(string line, Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Program.Command(line);
        }
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;
    public static bool Flag(string name) => Find("Player").GetComponent<Animator>().parameters.GetValueOrDefault(name);
}
