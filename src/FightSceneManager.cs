/*
 * Runs the fight interface and its endings. Each frame it feeds lines from the static
 * dialogueTexts queue to the bottom text, one per validate press, hiding and restoring the menus.
 * It fades to the game-over canvas when every player is down. When the foe is down, it queues the
 * foe's EndFight lines and leaves the scene once they are read. Cursor reads its static flags to
 * hold back input.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class FightSceneManager : MonoBehaviour
{
    public GameObject fightMenu; // FightCanevas qui contient les actions et les stats
    public static SpriteRenderer foeSprite;
    public static Text dialogue; //bulle de texte en bas d'écran
    public GameObject dropdownMenu;
    public GameObject playerName;

    public static Queue<string> dialogueTexts; //contient les lignes de dialogue à afficher
    /// <summary>
    /// Set true by whatever fills dialogueTexts; Dialogue clears it after the last line is
    /// dismissed.
    /// </summary>
    public static bool isDialogue; //lorsqu'on repasse false, c'est que l'animation est à sa fin
    public static bool dialogueJustFinished;

    public GameObject[] earaseOnGameOver;
    public GameObject[] earaseOnGameOverInterface;

    public GameObject gameOverCanevas;
    public SpriteRenderer GameOverBackground;

    public static bool isGameOver;
    public static bool isFightWon;


    // Start is called before the first frame update
    void Start()
    {
        // Statics keep their values across scene loads, so they are reset for each new fight.
        isGameOver = false;
        isFightWon = false;
        dialogueJustFinished = false;

        // Needs active objects named Foe and Dialogue, and Cursor.foe already set, since
        // ChangeFoeSprite reads its name.
        foeSprite = GameObject.Find("Foe").GetComponent<SpriteRenderer>();
        ChangeFoeSprite();

        dialogue = GameObject.Find("Dialogue").GetComponent<Text>();
        dialogueTexts = new Queue<string>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isGameOver)
        {
            if (isDialogue)
            {
                playerName.SetActive(false);
                Dialogue();
            }
            // CheckGameOver sets isGameOver as soon as all players are down, so the check above
            // keeps the GameOver coroutine from starting twice.
            CheckGameOver();

            if (!isFightWon)
            {
                CheckFightWon();
            }
            else
            {
                // Leaving waits until the end-of-fight lines have all been dismissed.
                if (!isDialogue)
                {
                    EndOfFight();
                }
            }
        }
    }

    /// <summary>
    /// Assumes game over and clears it at the first living player; negative hp is clamped to 0 for
    /// display. An empty player list counts as game over.
    /// </summary>
    void CheckGameOver()
    {
        isGameOver = true;
        foreach(KeyValuePair<string, Player> player in Player.players)
        {
            if(player.Value.hp > 0)
            {
                isGameOver = false;
            }
            else
            {
                player.Value.hp = 0;
            }
        }
        if (isGameOver)
        {
            StartCoroutine(GameOver());
        }
    }

    void CheckFightWon()
    {
        if(Cursor.foe.hp <= 0)
        {
            Cursor.foe.hp = 0;
            isFightWon = true;
            // For a foe named butcher this invokes butcherEndFight.
            dialogueTexts = Dialogues.GetDialogue(Cursor.foe.foeName, "EndFight");
            isDialogue = true;
            
        }
    }

    IEnumerator GameOver()
    {
        isGameOver = true;
        yield return new WaitForSeconds(1);
        
        EraseInterface();
        // Raises alpha by 0.01 every 0.03 s, so from fully transparent it takes about 100 steps,
        // roughly 3 s. Alpha is then set to exactly 1, since the float sum can stop just past it.
        while (GameOverBackground.color.a < 1)
        {
            Color backgroundColor = GameOverBackground.color;
            backgroundColor.a += 0.01f;
            GameOverBackground.color = backgroundColor;
            yield return new WaitForSeconds(0.03f);
        }
        GameOverBackground.color = new Color(GameOverBackground.color.r, GameOverBackground.color.g, GameOverBackground.color.b, 1);

        EraseScene();
        EraseInterface();
        DisplayGameOverCanevas();

    }

    public void EraseScene()
    {
        foreach(GameObject g in earaseOnGameOver)
        {
            g.SetActive(false);
        }
    }

    public void EraseInterface()
    {
        foreach (GameObject g in earaseOnGameOverInterface)
        {
            g.SetActive(false);
        }
    }

    public void DisplayGameOverCanevas()
    {
        gameOverCanevas.SetActive(true);
    }
    public void ShowDropdown()
    {
        playerName.SetActive(true);
        this.fightMenu.SetActive(false);
        dropdownMenu.SetActive(true);
    }
    public void backToFightMenu()
    {
        playerName.SetActive(true);
        this.dropdownMenu.SetActive(false);
        fightMenu.SetActive(true);
    }

    public static void ChangeFoeSprite()
    {
        string foeName = Cursor.foe.foeName;
        Sprite foeInterpretation = Resources.Load<Sprite>("Sprites/Foe/" + foeName);
        foeSprite.sprite = foeInterpretation;
    }

    //pour afficher les dialogues 
    void Dialogue()
    {
        // When the queue is empty and the last line is still shown, a validate press clears the
        // text and reopens the list or the main menu according to Cursor.state. It then ends the
        // dialogue and opens the short dialogueJustFinished window.
        if (dialogueTexts.Count == 0)
        {
            if (Input.GetKeyDown(Controls.validate))
            {
                dialogue.text = "";
                if (Cursor.state == Cursor.State.ATTACK || Cursor.state == Cursor.State.ITEMS)
                {
                    this.ShowDropdown();
                }
                else
                {
                    backToFightMenu();
                }
                isDialogue = false;
                StartCoroutine("EndDialogue");
            }
        }

        else if (dialogue.text == "") //au début du dialogue 
        {
            // Empty text marks a dialogue not yet started, so the menus are hidden and the first
            // line appears without a key press.
            fightMenu.SetActive(false);
            dropdownMenu.SetActive(false);
            message();
        }
        else if (Input.GetKeyDown(Controls.validate)) // change de dialogues si la touche entrée est sélectionnée 
        {
            message();
        }
    }

    IEnumerator EndDialogue()
    {
        dialogueJustFinished = true;
        yield return new WaitForSeconds(0.02f);
        dialogueJustFinished = false;
    }

    public void message()
    {
        string message = dialogueTexts.Dequeue();
        message = Translations.Translate(message);    
        dialogue.text = message;

    }
    public void AnimationScene()
    {
        this.fightMenu.SetActive(false);
        this.dropdownMenu.SetActive(false);
    }

    private void EndOfFight()
    {
        // The foe is static, so its hp is restored for a later fight, and isFightWon is cleared
        // before the scene changes.
        Cursor.foe.hp = Cursor.foe.maxHp;
        isFightWon = false;
        SceneChanger.GetBackFromFight();
    }
}
