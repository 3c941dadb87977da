/*
 * Shows dialogue lines one at a time in a box with the speaker's face. Any script queues lines
 * through the static AddToDisplayQueue, which also sets isDisplaying. Update then shows the box,
 * displays one dequeued line and waits for the validate key before the next. When the queue is
 * empty the box is hidden and isDisplaying is cleared. Sprites and box objects are static and are
 * set in Start from a freshly instantiated canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// chapitres des dialogues stockés dans une Queue
/// cette queue est regarder lorsqu'on dit que le joueur peut avancer dans les dialogues
/// </summary>
public class DialogueDisplayer : MonoBehaviour
{

    public static bool isDisplaying = false;
    /// <summary>
    /// Static, so lines can be queued before this component's Start has run and are not tied to one
    /// instance.
    /// </summary>
    static Queue<DialogueLine> displayQueue = new Queue<DialogueLine>(); //Queue : liste d'action en attente permettant de créer un ordre

    private static Sprite MushiTextBox;
    private static Sprite KabutoTextBox;
    private static Sprite NeutralTextBox;

    private static GameObject TextBox;
    private static GameObject Text;
    private static GameObject Face;

    /// <summary>
    /// True means the next Update shows a line. It is set false after each line and set true again
    /// by a validate press, so each press advances exactly one line.
    /// </summary>
    bool canChangeDialogue = true;


    void Start()
    {
        MushiTextBox = Resources.Load<Sprite>("Sprites/Dialogues/MushiTextBox");
        KabutoTextBox = Resources.Load<Sprite>("Sprites/Dialogues/KabutoTextBox");
        NeutralTextBox = Resources.Load<Sprite>("Sprites/Dialogues/NeutralTextBox");

        // The canvas must have children named TextBox, Text and Face; Find returns null otherwise,
        // and .gameObject then throws.
        GameObject canvas = Instantiate(Resources.Load<GameObject>("Prefabs/UI/DialogueCanvas"), new Vector3(0, 0, 0), Quaternion.identity);

        TextBox = canvas.transform.Find("TextBox").gameObject;
        Text = canvas.transform.Find("Text").gameObject;
        Face = canvas.transform.Find("Face").gameObject;

        TextBox.SetActive(false);
        Text.SetActive(false);
        Face.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDisplaying) //si on ne doit pas afficher de dialogue
        {
            return;
        }

        TextBox.SetActive(true);
        Text.SetActive(true);
        Face.SetActive(true);

        if (!canChangeDialogue) 
        {
            CheckIfNextDialogueShouldBeDisplayed();
        }
        else
        {
            DisplayDialogue();
        }
    }

    void DisplayDialogue()
    {
        // canChangeDialogue is set true when the queue empties, so a later batch shows its first
        // line at once, as the first batch does.
        if(displayQueue.Count == 0)
        {
            canChangeDialogue = true;
            isDisplaying = false;
            TextBox.SetActive(false);
            Text.SetActive(false);
            Face.SetActive(false);
            return;
        }

        DialogueLine line = displayQueue.Dequeue(); //on recupère le premier élément de la queue
        TextBox.GetComponent<Image>().sprite = GetTextBoxSprite(line.name);
        Text.GetComponent<Text>().text = line.text;
        Face.GetComponent<Image>().sprite = GetFace(line.name);
        setFontStyle(Text.GetComponent<Text>(), line.isItalic);
        canChangeDialogue = false;
    }

    void setFontStyle(Text text, bool isItalic)
    {
        // Italic lines are drawn dark grey at 0.12; all others are plain black.
        if (isItalic)
        {
            text.fontStyle = FontStyle.Italic;
            text.color = new Color(0.12f, 0.12f, 0.12f);
        }
        else
        {
            text.fontStyle = FontStyle.Normal;
            text.color = new Color(0f, 0f, 0f);
        }
    }


    public static void AddToDisplayQueue(string text, string name, bool isItalic)
    {
        DialogueLine line = new DialogueLine(text, name, isItalic);
        displayQueue.Enqueue(line);
        isDisplaying = true;
    }

    /// <summary>
    /// Exact, case-sensitive match; any other speaker, including an empty name, gets the neutral
    /// box.
    /// </summary>
    Sprite GetTextBoxSprite(string name)
    {
        if (name == "Mushi")
        {
            return MushiTextBox;
        }
        else if (name == "Kabuto")
        {
            return KabutoTextBox;
        }
        else
        {
            return NeutralTextBox;
        }
    }

    Sprite GetFace(string name)
    {
        Debug.Log("A");
        // Loaded again for every line; gives null when no face sprite has that name.
        return Resources.Load<Sprite>("Sprites/Dialogues/Faces/" + name);
    }

    void CheckIfNextDialogueShouldBeDisplayed()
    {
        if (Input.GetKeyDown(Controls.validate))
        {
            canChangeDialogue = true;
        }
    }


    struct DialogueLine
    {
        public string text;
        public string name;
        public bool isItalic;

        public DialogueLine(string _text, string _name, bool _isItalic)
        {
            text = _text;
            name = _name;
            isItalic = _isItalic;
        }
    }

}
