/*
 * Translates fixed message strings into the selected language, and falls back to the original text
 * when no entry exists.
 */
using System;
using System.Collections.Generic;

public class Translations
{
    public static string language = "Français";
    public static string[] languages = { "Français", "English" };

    private static Dictionary<String, Dictionary<String, String>> translateDict = new Dictionary<string, Dictionary< string, string>> {
        {
            "Français",
            new Dictionary<string, string>
            {
                { "jeweler : uses \"La parure\"", "Bijoutière : utilise \"La parure\"" },
                {"", ""}
            }
        }
    };

    public static string Translate(String message)
    {
        if(language == "English")
        {
            return message;
        }
        string translated;
        // TryGetValue leaves translated null on a miss. A language that is neither English nor a
        // key of translateDict makes the indexer throw.
        translateDict[language].TryGetValue(message, out translated);
        if(translated == null)
        {
            return message;
        }
        return translated;
    }
}
