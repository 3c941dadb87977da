/*
 * Drives the players' side of a fight. The cursor moves between Attack and Items and opens a
 * three-row scrolling list of the current player's skills or items. Each valid choice is queued
 * before the next living player chooses. When all have chosen, UseAttacks plays the queue in
 * order; then the foe uses a random skill and the turn returns to the first living player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cursor : MonoBehaviour
{
    //----------ANIMATION------------
    public static GameObject options; //options de menu
    /// <summary>
    /// MENU is the Attack/Items choice; ATTACK and ITEMS mean the list is open with skills or
    /// items.
    /// </summary>
    public enum State
    {
        MENU,
        ATTACK,
        ITEMS
    };

    //----------DIALOGUE------------------
    public GameObject dialogue; // gameobject du dialogue
    /// <summary>
    /// Static so FightSceneManager can reopen the list after a dialogue that interrupted it.
    /// </summary>
    public static State state;

    //----------FIGHTSCENE-----------
    public FightSceneManager fightSceneManager; //script de fightSceneManager -> scène de combat
    /// <summary>
    /// Read every frame by updateHp, and by FightSceneManager.Start through ChangeFoeSprite, so it
    /// must be set before this scene starts.
    /// </summary>
    public static Foe foe;
    //----------DROPDOWN-------------
    string[] dropDownContent; //contenu actuel du dropdown
    /// <summary>
    /// Index of the highlighted entry in dropDownContent, not the screen row.
    /// </summary>
    private int dropDownIndex; //index actuel du dropdown
    public Text[] dropDownTexts; //position dans le dropdown
    public GameObject[] dropDownArrows; //flèches
    public Text foeHp;
    public Text[] playersHp;
    //------------TOUR ALTERNANT----------
    public Text playerName; //barre de nom dans le dropdown avec le nom du joueur actuel
    private int playerIndex;
    /// <summary>
    /// Each entry holds true for a skill or false for an item, its name, and the acting player.
    /// </summary>
    private Queue<(bool, string, Player)> selectedActions; //files d'actions

    // Position du curseur
    private Dictionary<string, Vector3> positions; // liste des positions du curseur
    public static string position;

    // Start is called before the first frame update
    void Start()
    {
        // initialisation menu attack
        position = "Attack";
        playerIndex = 0; //pour savoir quel joueur commence les actions

        // playerOrder gives the keys of Player.players in turn order; this label's text is later
        // used as the lookup key for skills and items.
        playerName.text = Player.players[Player.playerOrder[playerIndex]].playerName; //le premier joueur commence à jouer

        state = State.MENU; //menu principal du jeu

        // Curseur
        float x_curseur = this.transform.position.x;
        float y_curseur = this.transform.position.y;
        positions = new Dictionary<string, Vector3>();
        // Positions are offsets from where the cursor is placed, so Attack is that spot and
        // Dropdown1 shares it. Rows step 0.2 down, while Dialogue is a fixed world point.
        positions.Add("Attack", new Vector3(x_curseur, y_curseur, -2f));
        positions.Add("Items", new Vector3(x_curseur + 1.79f, y_curseur, -2f));
        positions.Add("Dropdown1", new Vector3(x_curseur, y_curseur, -2f));
        positions.Add("Dropdown2", new Vector3(x_curseur, y_curseur - 0.2f, -2f));
        positions.Add("Dropdown3", new Vector3(x_curseur, y_curseur - 0.4f, -2f));
        positions.Add("Dialogue", new Vector3(1.355f, -0.7f, -2f));

        selectedActions = new Queue<(bool, string, Player)>();
    }


    // Update is called once per frame
    void Update()
    {
        // Input is blocked during dialogue, during a skill animation, in the 0.02 s
        // dialogueJustFinished window after a dialogue closes, and once the fight is won. That
        // window keeps the validate press that closed the dialogue from being read again as a menu
        // choice. It is also blocked while the chosen actions play, when playerIndex equals
        // Player.players.Count.
        if (FightSceneManager.isDialogue || Skills.isAnimating) //la dialogue remplace le deroulement du jeu tant que ce n'est pas fini
        {
            transform.position = positions["Dialogue"];
        }
        else if (!FightSceneManager.dialogueJustFinished && !FightSceneManager.isFightWon && playerIndex < Player.players.Count) //pour etre sur de pas avoir d'action qui se fasse pendant une courte periode
        {
            if (state == State.MENU)
            {
                Menu();
            }
            else if (state == State.ATTACK || state == State.ITEMS)
            {
                Dropdown();
            }
            transform.position = positions[position];
        }
        updateHp();
    }

    void Menu()
    {
        if (Input.GetKeyDown(Controls.right))
        {
            position = "Items";
            transform.position = positions[position];
        }
        if (Input.GetKeyDown(Controls.left))
        {
            position = "Attack";
            transform.position = positions[position];
        }
        //-----PASSE DANS LE DROPDOWN-------
        if (Input.GetKeyDown(Controls.validate))
        {
            if (position == "Attack")
            {
                // Looked up by the name label, which must match a key in Skills.skills or
                // Items.items, or a KeyNotFoundException is thrown.
                dropDownContent = Skills.skills[playerName.text];
                state = State.ATTACK;
            }
            else if (position == "Items")
            {
                dropDownContent = Items.items[playerName.text];
                state = State.ITEMS;
            }

            // Rows past the list's end are blanked: Mushi's single item gives rows "Item1", "" and
            // "".
            if (dropDownContent.Length != 0)
            {
                dropDownTexts[0].text = dropDownContent[0];
            }
            else
            {
                dropDownTexts[0].text = "";
            }

            if (dropDownContent.Length > 1)
            {
                dropDownTexts[1].text = dropDownContent[1];
            }
            else
            {
                dropDownTexts[1].text = "";
            }

            if (dropDownContent.Length > 2)
            {
                dropDownTexts[2].text = dropDownContent[2];
            }
            else
            {
                dropDownTexts[2].text = "";
            }


            dropDownIndex = 0;
            fightSceneManager.ShowDropdown();
            position = "Dropdown1";
            transform.position = positions[position];
        }
    }

    void Dropdown()
    {

        //-----DEFILEMENT DU DROPDOWN-------
        if (Input.GetKeyDown(Controls.up) && dropDownIndex > 0)
        {
            // The cursor moves between rows until it reaches the top or bottom row, and then the
            // window scrolls instead. With five entries and the cursor on row 3 at index 2,
            // pressing down gives index 3 and rows showing entries 1 to 3.
            dropDownIndex--;
            if (position == "Dropdown1")
            {
                dropDownTexts[0].text = dropDownContent[dropDownIndex];
                dropDownTexts[1].text = dropDownContent[dropDownIndex + 1];
                dropDownTexts[2].text = dropDownContent[dropDownIndex + 2];
            }
            else
            {
                // Subtracting the character '0' turns the trailing digit into a number, so
                // "Dropdown2" becomes "Dropdown1".
                position = "Dropdown" + ((position[position.Length - 1] - '0') - 1).ToString();
                transform.position = positions[position];
            }
        }
        if (Input.GetKeyDown(Controls.down) && dropDownIndex < dropDownContent.Length - 1)
        {
            dropDownIndex++;
            if (position == "Dropdown3")
            {
                dropDownTexts[0].text = dropDownContent[dropDownIndex - 2];
                dropDownTexts[1].text = dropDownContent[dropDownIndex - 1];
                dropDownTexts[2].text = dropDownContent[dropDownIndex];
            }
            else
            {
                position = "Dropdown" + ((position[position.Length - 1] - '0') + 1).ToString();
                transform.position = positions[position];
            }
        }

        //FLECHES VISIBLES OU NON

        if (dropDownIndex - (position[position.Length - 1] - '0' - 1) > 0)
        {
            // dropDownIndex minus (row - 1) is the entry on the first row. The up arrow shows when
            // entries are hidden above it, and the down arrow when more than three entries remain
            // from it. With five entries and index 3 on row 3, the first row holds entry 1, so
            // both arrows show.
            dropDownArrows[0].SetActive(true);
        }
        else
        {
            dropDownArrows[0].SetActive(false);
        }
        if (dropDownIndex - (position[position.Length - 1] - '0' - 1) < dropDownContent.Length - 3)
        {
            dropDownArrows[1].SetActive(true);
        }
        else
        {
            dropDownArrows[1].SetActive(false);
        }

        if (Input.GetKeyDown(Controls.validate) && dropDownContent.Length > 0)
        {
            bool actionSelected = false;
            // When Check refuses, nothing is queued and the same player keeps choosing.
            if (state == State.ATTACK && Skills.Check(dropDownContent[dropDownIndex], foe, Player.players[Player.playerOrder[playerIndex]]))
            {
                actionSelected = true;
                selectedActions.Enqueue((true, dropDownContent[dropDownIndex], Player.players[Player.playerOrder[playerIndex]]));
            }

            if (state == State.ITEMS && Items.Check(dropDownContent[dropDownIndex]))
            {
                actionSelected = true;
                selectedActions.Enqueue((false, dropDownContent[dropDownIndex], Player.players[Player.playerOrder[playerIndex]]));
            }

            if (actionSelected)
            {
                // Players at 0 hp are skipped. Reaching Player.players.Count means every living
                // player has chosen, which starts playback.
                playerIndex++;
                while (playerIndex < Player.players.Count)
                {
                    if (Player.players[Player.playerOrder[playerIndex]].hp > 0)
                    {
                        playerName.text = Player.players[Player.playerOrder[playerIndex]].playerName;
                        backToMenu();
                        break;
                    }
                    playerIndex++;
                }

                if (playerIndex == Player.players.Count)
                {
                    StartCoroutine("UseAttacks");
                }
            }
        }

        // GetKey fires on every frame the key is held. Only the current player's choice is undone;
        // actions already queued for earlier players stay.
        if (Input.GetKey(Controls.cancel))
        {
            backToMenu();
        }


    }

    void backToMenu()
    {
        fightSceneManager.backToFightMenu();
        position = "Attack";
        transform.position = positions[position];
        state = State.MENU;
    }

    /// <summary>
    /// Hides the menus. Then, on each frame with no skill animation running, it takes the next
    /// action and shows its actor's name. After the queue empties it waits for the last animation,
    /// and the foe acts only if the fight was not won meanwhile.
    /// </summary>
    IEnumerator UseAttacks()
    {
        fightSceneManager.AnimationScene();
        while (selectedActions.Count > 0)
        {
            if (!Skills.isAnimating)
            {
                (bool isSkill, string skillName, Player player) = selectedActions.Dequeue();
                playerName.text = player.playerName;
                if (isSkill)
                {
                    Skills.Use(skillName, foe, player);
                }
                else
                {
                    Items.Use(skillName);
                }
            }
            yield return null;
        }
        playerName.text = "";
        while (Skills.isAnimating)
        {
            yield return null;
        }
        selectedActions.Clear();
        if (!FightSceneManager.isFightWon)
        {
            foeTurn();
        }
    }

    /// <summary>
    /// The foe's skills are looked up by its name in Skills.skills. Random.Range with ints excludes
    /// the top value, so any of them can be picked; it gets a null target and user. Its animation
    /// is not awaited here, but Update ignores input while Skills.isAnimating is set.
    /// </summary>
    void foeTurn()
    {
        //recupère tous les attaques du monstre
        string[] foeAttacks = Skills.skills[foe.foeName]; 
        //utilise une attaque au hasard
        Skills.Use(foeAttacks[Random.Range(0, foeAttacks.Length)], null, null);
        //recupère le premier joueur en vie
        playerIndex = 0;
        // The loop stops at the last index, so with everyone at 0 hp the turn lands on the last
        // player; FightSceneManager detects the game over.
        while (Player.players[Player.playerOrder[playerIndex]].hp <= 0 && playerIndex < Player.players.Count - 1)
        {
            playerIndex++;
        }
        //le fait jouer
        playerName.text = Player.players[Player.playerOrder[playerIndex]].playerName;
        backToMenu();
    }

    /// <summary>
    /// playersHp is filled in turn order, so it needs one Text per player in that order.
    /// </summary>
    void updateHp()
    {
        foeHp.text = foe.hp.ToString();
        for(int i = 0; i < Player.players.Count; i++)
        {
            playersHp[i].text = Player.players[Player.playerOrder[i]].hp.ToString();
        }
    }
}
