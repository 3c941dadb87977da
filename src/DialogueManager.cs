/*
 * Queues a scene's opening dialogue when the scene starts. dialogueLines, dialogueNames and
 * isItalic are parallel arrays read by the same index, so the last two must be at least as long as
 * the first. The static hasBeenDisplayed map is keyed by scene name and survives scene loads, so
 * once-only lines are skipped when the scene is entered again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class DialogueManager : MonoBehaviour
{
    //stoque si la scène actuelle a déjà affichée ses dialogues initiaux
    public static Dictionary<string, bool> hasBeenDisplayed = new Dictionary<string, bool>();
    public string[] dialogueLines;
    public string[] dialogueNames;
    public bool[] isItalic;
    public bool shouldBeDisplayedOnlyOnce;
    public bool shouldBeDisplayedOnSpawn;

    void Start()
    {
        if (!hasBeenDisplayed.ContainsKey(SceneManager.GetActiveScene().name)) //si la scène n'a pas déjà été affichée
        {
            hasBeenDisplayed[SceneManager.GetActiveScene().name] = false; //on informe que c'est la première fois
        }

        if (shouldBeDisplayedOnSpawn) //si les lignes doivent s'afficher au spawn
        {
            // The flag is kept per scene, not per component. With two once-only managers spawning
            // in one scene, whichever Start runs second queues nothing.
            if (!shouldBeDisplayedOnlyOnce || !hasBeenDisplayed[SceneManager.GetActiveScene().name]) // s'il elle ne doit s'afficher qu'une seule fois à la premiere connection et que la premiere connection n'a pas eu lieu
            {
                for (int i = 0; i < dialogueLines.Length; i++) //on ajoute chacune des lignes avec son nom à la queue
                {
                    DialogueDisplayer.AddToDisplayQueue(dialogueLines[i], dialogueNames[i], isItalic[i]);
                }
                hasBeenDisplayed[SceneManager.GetActiveScene().name] = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
