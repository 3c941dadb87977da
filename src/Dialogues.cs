/*
 * Finds a dialogue by reflection. The character and dialogue names are joined, spaces and hyphens
 * are removed, and the private static method with that name is invoked. For example, "vegetable
 * seller" and "EndFight" give vegetablesellerEndFight.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Dialogues
{
    public static Queue<string> GetDialogue(string characterName, string dialogueName)
    {
        string methodName = characterName + dialogueName;
        methodName = methodName.Replace(" ", "");
        methodName = methodName.Replace("-", "");

        // The lookup is case-sensitive. GetMethod returns null for an unknown name, and Invoke
        // then throws. Each method builds a new queue that the caller may empty.
        return (Queue<string>)typeof(Dialogues)
                                      .GetMethod(methodName, BindingFlags.Static | BindingFlags.NonPublic)
                                      .Invoke(null, null);
    }


    #region EndFight
    private static Queue<string> jewelerEndFight()
    {
        Queue<string> queue = new Queue<string>();
        queue.Enqueue("I will throw sharp stones in your eyes!!");
        return queue;
    }

    private static Queue<string> glassblowerEndFight()
    {
        Queue<string> queue = new Queue<string>();
        queue.Enqueue("You broke all the glasses...");
        return queue;
    }

    private static Queue<string> vegetablesellerEndFight()
    {
        Queue<string> queue = new Queue<string>();
        queue.Enqueue("My vegetables...");
        return queue;
    }

    private static Queue<string> clairvoyantEndFight()
    {
        Queue<string> queue = new Queue<string>();
        queue.Enqueue("I did not see this comming");
        return queue;
    }

    private static Queue<string> butcherEndFight()
    {
        Queue<string> queue = new Queue<string>();
        queue.Enqueue("RAAAAAAAAHHH!!!");
        return queue;
    }
    #endregion
}
