// The host's part: the game's four scenes, built in code as Unity's scene files would hold them. The
// sprites are named placeholders: the engine stand-in draws nothing.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method below builds one scene. Engine.Register stores it under its name. Engine.Load and
/// SceneManager.LoadScene later call it, after the previous scene's objects are destroyed. Awake is
/// held back until the builder returns, so every field set here is in place when the scripts wake.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names must match the names passed to SceneManager.LoadScene, such as each door's
    /// sceneToGoTo. A name that is not registered is only reported on standard error and nothing
    /// loads.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Introduction", Introduction);
        Engine.Register("Grotte", Grotte);
        Engine.Register("Market", Market);
        Engine.Register("Fight", Fight);
    }

    /// <summary>
    /// The position is relative to the parent, or the world position when there is none. A sprite
    /// name adds a SpriteRenderer with a blank sprite of that name, and that name is what
    /// Program.Screen prints.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string sprite = null)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y);
        if (sprite != null)
        {
            made.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        }
        return made;
    }

    /// <summary>
    /// A label left at the default empty text still shows on the screen as "" because Program
    /// prints every active Text.
    /// </summary>
    static Text Label(string name, float x, float y, GameObject parent = null, string text = "")
    {
        Text label = Make(name, x, y, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The size is the full width and height, centred on the object. For example, Ground at y -0.5
    /// with height 1 spans y -1 to 0. The holder is returned instead of the collider so that calls
    /// can chain, as in Box(...).AddComponent&lt;Scale&gt;().
    /// </summary>
    static GameObject Box(GameObject holder, float width, float height, bool isTrigger = false)
    {
        var box = holder.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return holder;
    }

    /// <summary>The player on layer Player, with the camera that follows it.</summary>
    static GameObject Walker<T>(float x, float y, float gravityScale) where T : Component
    {
        // A 0.3 by 0.64 box centred on the player. Placed at y 0.32 in Grotte, its bottom is at
        // 0.32 - 0.32 = 0, exactly the top of the ground.
        GameObject player = Box(Make("Player", x, y, sprite: "Mushi"), 0.3f, 0.64f);
        player.layer = LayerMask.NameToLayer("Player");
        // Grotte passes 1 so the side-view walker falls. The Market passes 0 so the top-down
        // walker is never pulled down.
        player.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        player.AddComponent<Animator>();
        player.AddComponent<T>();
        // The camera is its own root object, not a child of the player, and it reaches the player
        // only through this field.
        Make("Main Camera").AddComponent<FollowPlayer>().player = player;
        return player;
    }

    /// <summary>
    /// Every door sets spawn 1, and each scene a door leads to creates an object named Spawn 1.
    /// </summary>
    static void Door(float x, float y, float width, float height, string scene, bool flipX)
    {
        var changer = Box(Make("Door to " + scene, x, y, sprite: "door"), width, height, true).AddComponent<SceneChanger>();
        changer.sceneToGoTo = scene;
        changer.spawn = 1;
        changer.flipX = flipX;
    }

    /// <summary>The opening dialogue: a speaker's name (none for narration), the line, and whether it is italic.</summary>
    static void OpeningDialogue(bool onlyOnce, params (string name, string line, bool italic)[] lines)
    {
        GameObject holder = Make("Opening dialogue");
        holder.AddComponent<DialogueDisplayer>();
        var manager = holder.AddComponent<DialogueManager>();
        // The three arrays are built from the same tuples, so they always have the same length and
        // index i of each belongs to line i.
        manager.dialogueNames = lines.Select(l => l.name).ToArray();
        manager.dialogueLines = lines.Select(l => l.line).ToArray();
        manager.isItalic = lines.Select(l => l.italic).ToArray();
        manager.shouldBeDisplayedOnSpawn = true;
        manager.shouldBeDisplayedOnlyOnce = onlyOnce;
    }

    static void Introduction()
    {
        GameObject cover = Make("Book cover", sprite: "book cover");
        cover.transform.position = new Vector3(0, 0, -1);
        GameObject turning = Make("Book turning page", sprite: "pageTurn_0");
        // Six frames under the state "book turn page": Range(0, 6) gives pageTurn_0 to pageTurn_5.
        turning.AddComponent<Animator>().states["book turn page"] = Enumerable.Range(0, 6).Select(i => new Sprite { name = "pageTurn_" + i }).ToArray();
        var introduction = cover.AddComponent<Introduction>();
        introduction.bookOpen = Make("Book open", sprite: "book open");
        introduction.bookTurningPage = turning;
        introduction.bookBackCover = Make("Book back cover", sprite: "book back cover");
        // Range(1, 5) gives five pages, 1 to 5, all at the centre, with sprites "page 1" to "page
        // 5".
        introduction.bookPages = Enumerable.Range(1, 5).Select(i => Make("Page " + i, 0, 0, null, "page " + i)).ToArray();
    }

    static void Grotte()
    {
        GameObject ground = Box(Make("Ground", 0, -0.5f, sprite: "ground"), 40, 1);
        // The ledge spans x 3 to 5 and y 1.4 to 1.6. The ladder below spans x 2.4 to 2.8 and y 0
        // to 1.8, so it runs from the ground's top to above the ledge.
        GameObject ledge = Box(Make("Ledge", 4, 1.5f, sprite: "ledge"), 2, 0.2f);
        // Only the ground and the ledge are put on the Platform layer. Every other object keeps
        // layer 0.
        ground.layer = ledge.layer = LayerMask.NameToLayer("Platform");
        Box(Make("Ladder", 2.6f, 0.9f, sprite: "ladder"), 0.4f, 1.8f, true).AddComponent<Scale>();
        GameObject player = Walker<Movements>(0, 0.32f, 1);
        // The ground check sits 0.32 below the player's centre, at its feet. It has no
        // Rigidbody2D, so its body is the player's: it moves with the player and is never paired
        // with the player's own box for trigger messages.
        Box(Make("GroundCheck", 0, -0.32f, player), 0.2f, 0.05f, true).AddComponent<GroundCheck>();
        // A position with no components.
        Make("Spawn 1", -6, 0.32f);
        Door(8, 1, 0.5f, 2, "Market", true);

        GameObject music = Make("Music");
        var audioManager = music.AddComponent<AudioManager>();
        // 170 seconds of stereo at 44100 Hz. The length counts samples per channel: 170 * 44100 =
        // 7,497,000.
        AudioClip song = AudioClip.Create("Simple Heights", 170 * 44100, 2, 44100, false);
        // AudioManager.Play and GetTimer find this sound by its name.
        audioManager.sounds = new[] { new Sound { name = "Simple Heights", clip = song, volume = 1, pitch = 1, loop = true } };
        var simpleHeights = music.AddComponent<SImpleHeights>();
        simpleHeights.audioManager = audioManager;
        simpleHeights.lightning = Make("Lightning", 0, 3, sprite: "lightning");
        // The lightning starts inactive, and Program prints nothing for inactive objects or their
        // children.
        simpleHeights.lightning.SetActive(false);

        // The first line has no speaker, which marks narration, and is the only italic one. This
        // dialogue passes true for onlyOnce, while the Market's passes false.
        OpeningDialogue(true,
            ("", "Thunder rolls over the cave.", true),
            ("Mushi", "Kabuto, wake up! The market opens at dawn.", false),
            ("Kabuto", "Then let us climb out of this cave.", false));
    }

    static void Market()
    {
        Walker<MovementsVueDeDessus>(0, 0, 0);
        Make("Spawn 1", 0, -1);
        // A door 2 wide and 0.5 tall, lying 2 below the spawn point at y -1.
        Door(0, -3, 2, 0.5f, "Grotte", false);
        Make("PlayerManager").AddComponent<PlayerManager>();
        Make("FoeManager").AddComponent<FoeManager>();
        string[] sellers = { "glass-blower", "jeweler", "vegetable seller", "clairvoyant", "butcher" };
        for (int i = 0; i < sellers.Length; i++)
        {
            // Sellers stand at x = 2i - 4, giving -4, -2, 0, 2 and 4, all at y 2.
            GameObject seller = Make(sellers[i], 2 * i - 4, 2, sprite: sellers[i]);
            // Each stall is a trigger child 0.6 below its seller, at world y 1.4. StartFight sits
            // on the stall, not on the seller.
            Box(Make("Stall", 0, -0.6f, seller), 1, 0.6f, true).AddComponent<StartFight>();
        }
        OpeningDialogue(false,
            ("Mushi", "So many sellers, and all of them so rude.", false),
            ("Kabuto", "Hold validate at one of them and we fight.", false));
    }

    static void Fight()
    {
        Make("PlayerManager").AddComponent<PlayerManager>();
        Make("FoeManager").AddComponent<FoeManager>();
        GameObject background = Make("Background", sprite: "fight background");
        GameObject foe = Make("Foe", 0, 0.6f);
        foe.AddComponent<SpriteRenderer>();
        Text dialogue = Label("Dialogue", -1.4f, -0.7f);
        GameObject fightMenu = Make("FightMenu");
        Label("Attack", -1.3f, -1.2f, fightMenu, "Attack");
        Label("Items", 0.5f, -1.2f, fightMenu, "Items");
        GameObject dropdownMenu = Make("DropdownMenu");
        // Rows at y -1.2 - 0.2i, giving -1.2, -1.4 and -1.6.
        Text[] rows = Enumerable.Range(0, 3).Select(i => Label("Row " + (i + 1), -1.3f, -1.2f - 0.2f * i, dropdownMenu)).ToArray();
        GameObject[] arrows = { Make("Up arrow", -0.3f, -1.1f, dropdownMenu, "arrow up"), Make("Down arrow", -0.3f, -1.7f, dropdownMenu, "arrow down") };
        arrows[0].SetActive(false);
        // A child's own active flag is kept, so showing the menu later still leaves the up arrow
        // hidden until it is activated itself.
        dropdownMenu.SetActive(false);
        Text playerName = Label("PlayerName", -1.4f, -0.9f);
        Text foeHp = Label("Foe hp", 0.6f, 1.2f);
        Text[] playersHp = { Label("Mushi hp", -1.6f, 0.2f), Label("Kabuto hp", 1.6f, 0.2f) };
        GameObject cursorObject = Make("Cursor", -1.5f, -1.2f, sprite: "cursor");

        var manager = Make("FightSceneManager").AddComponent<FightSceneManager>();
        manager.fightMenu = fightMenu;
        manager.dropdownMenu = dropdownMenu;
        manager.playerName = playerName.gameObject;
        manager.earaseOnGameOver = new[] { background, foe };
        manager.earaseOnGameOverInterface = new[] { fightMenu, dropdownMenu, playerName.gameObject, dialogue.gameObject, foeHp.gameObject, playersHp[0].gameObject, playersHp[1].gameObject, cursorObject };
        manager.gameOverCanevas = Make("GameOverCanvas");
        Label("Game over", 0, 0, manager.gameOverCanevas, "GAME OVER");
        manager.gameOverCanevas.SetActive(false);
        manager.GameOverBackground = Make("GameOverBackground", 0, 0, sprite: "black").GetComponent<SpriteRenderer>();
        // The background starts fully transparent, so Program prints it with "alpha 0.00".
        manager.GameOverBackground.color = new Color(0, 0, 0, 0);

        // The cursor gets the Text components for the rows and the hit points, but the dialogue as
        // a game object.
        var cursor = cursorObject.AddComponent<Cursor>();
        cursor.dialogue = dialogue.gameObject;
        cursor.fightSceneManager = manager;
        cursor.dropDownTexts = rows;
        cursor.dropDownArrows = arrows;
        cursor.foeHp = foeHp;
        cursor.playersHp = playersHp;
        cursor.playerName = playerName;

        Make("SkillAnimator").AddComponent<SkillAnimator>();
        // This SceneChanger has no collider, unlike the doors' changers, so no trigger message
        // ever reaches it.
        Make("SceneChanger").AddComponent<SceneChanger>();
    }
}
