/*
 * Maps a character name to its item names and runs items by reflection. Use invokes the private
 * static method named after the item with spaces removed, so "Item 1" runs Item1, and it throws if
 * no such method exists. Check looks for an optional Check-prefixed method and allows the item
 * when there is none.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Items
{
    public static Dictionary<string, string[]> items = new Dictionary<string, string[]>
    {
        {"Mushi", new string[]{"Item1"}}
    };

    public static void Use(string itemName)
    {
        string methodName = itemName;
        methodName = methodName.Replace(" ", "");
        typeof(Items).GetMethod(methodName, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
    }

    public static bool Check(string itemName)
    {
        string methodName = "Check" + itemName;
        methodName = methodName.Replace(" ", "");
        System.Reflection.MethodInfo method = typeof(Items).GetMethod(methodName, BindingFlags.Static | BindingFlags.NonPublic);
        if (method != null)
        {
            return (bool)method.Invoke(null, null);
        }
        return true;
    }


    private static void Item1()
    {
        Debug.Log("a");
    }
}
