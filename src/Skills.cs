/*
 * Runs character skills by name. Use and Check turn a display name into a private static method
 * name by removing spaces and hyphens, then invoke that method by reflection. Use stores the foe,
 * player and skill name in static fields that the skill methods read. Player skills change the
 * current foe's stats or hp; foe skills hit a random living player and queue dialogue for
 * FightSceneManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Skills : MonoBehaviour
{
    /// <summary>
    /// Maps each player and foe name to the display names of its skills. Each skill name must match
    /// a method here once spaces and hyphens are removed.
    /// </summary>
    public static Dictionary<string, string[]> skills = new Dictionary<string, string[]> {
        {"Mushi", new string[] {"Seduction", "Bondage", "Swarm of Hoplia Coerulea", "Belittling"}},
        {"Kabuto", new string[] {"Knife throw", "Firecracker", "Feint", "ratPack"}},
        {"glass-blower", new string[] {"Graphites"}},
        {"jeweler", new string[] {"La parure", "Perce-oreille"}},
        {"vegetable seller", new string[] {"Rotten tomatoes"}},
        {"clairvoyant", new string[] {"Sharp cards"}},
        {"butcher", new string[] { "Cleaver" }}
    };


    private static Foe foe;
    private static Player player;
    private static string skillName;
    //Set to true to disable buttons while a skill is playing
    public static bool isAnimating = false;
    private static SkillAnimator skillAnimator;



    public static void Use(string _skillName, Foe _foe, Player _player)
    {
        skillName = _skillName;
        player = _player;
        foe = _foe;
        string toUse = skillName.Replace(" ", "");
        toUse = toUse.Replace("-", "");
        // "Swarm of Hoplia Coerulea" becomes SwarmofHopliaCoerulea and "Perce-oreille" becomes
        // Perceoreille. The match is case-sensitive, and with no matching method GetMethod returns
        // null and Invoke throws.
        typeof(Skills).GetMethod(toUse, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
    }

    //Check if the skill can be played
    public static bool Check(string skillName, Foe _foe, Player _player)
    {
        foe = _foe;
        player = _player;
        string toUse = skillName.Replace(" ", "");
        toUse = toUse.Replace("-", "");
        // Only skills that have a Check method can be refused; every other skill passes. Check
        // sets foe and player but not skillName.
        var skill = typeof(Skills).GetMethod("Check" + toUse, BindingFlags.Static | BindingFlags.NonPublic);
        if (skill != null)
            return (bool)skill.Invoke(null, null);
        else
            return true;
    }

    private static void Animate(string skillName, int nbSprites)
    {
        isAnimating = true;
        // Loads the first frame prefab from a Resources path built from the player's name and the
        // display skill name, so the folder names must keep the spaces.
        GameObject skillObject = Instantiate(Resources.Load<GameObject>("Sprites/Animations/Skills/" + player.playerName + "/" + skillName + "/" + skillName + "_0"), new Vector3(0f, -0.2f, 0f), Quaternion.identity);
        if (!skillAnimator)
        { 
            skillAnimator = GameObject.Find("SkillAnimator").GetComponent<SkillAnimator>();
        }
        skillAnimator.StartCoroutine("AnimateSkill", (skillObject, nbSprites));
    }

    private static bool CheckSeduction()
    {
        if (foe.isSeducted)
        {
            FightSceneManager.isDialogue = true;
            FightSceneManager.dialogueTexts.Enqueue("Cet ennemi est déjà séduit");
        }
        // Returns false and queues a message when the foe is already seduced, so the effect can't
        // stack.
        return !foe.isSeducted;
    }

    private static void Seduction()
    {
        foe.isSeducted = true;
        // Multiplying then dividing in integers cuts attack by a quarter, rounding down: 5 becomes
        // 15, then 3.
        foe.attack *= 3;
        foe.attack /= 4;
    }

    private static void Bondage()
    {
        // Uses Mushi's attack from the registry rather than the player field: 4 × 5 = 20 on
        // defense 5 removes 4 hp.
        foe.takeDamages(Player.players["Mushi"].attack * 5);
    }

    private static void SwarmofHopliaCoerulea()
    {
        // A precision of 1 falls to 0 here, which raises Feint's multiplier.
        foe.precision *= 3;
        foe.precision /= 4;
        Animate(skillName, 48);
    }

    private static bool CheckBelittling()
    {
        if (foe.isBelittled)
        {
            FightSceneManager.isDialogue = true;
            FightSceneManager.dialogueTexts.Enqueue("Cet ennemi est déjà rabaissé");
        }
        return !foe.isBelittled;
    }

    private static void Belittling()
    {
        foe.isBelittled = true;
        // Seduction makes the cut larger, two thirds instead of three quarters: defense 5 becomes
        // 3 either way, and defense 10 becomes 6 or 7.
        if (foe.isSeducted)
        {
            foe.defense *= 2;
            foe.defense /= 3;
        }
        else
        {
            foe.defense *= 3;
            foe.defense /= 4;
        }
    }

    private static void Knifethrow()
    {
        foe.takeDamages(Player.players["Kabuto"].attack * 10);
        Animate(skillName, 17);
    }

    private static void Firecracker()
    {
        foe.takeDamages(Player.players["Kabuto"].attack * 15);
    }

    private static void Feint()
    {
        // With precision 1 the factor is 5. After Swarm drops precision to 0 the factor is 25, so
        // Kabuto's attack of 6 deals 150, or 30 hp on defense 5.
        foe.takeDamages(Player.players["Kabuto"].attack * (5 + 20 * (1 - foe.precision)));
    }


    private static void ratPack()
    {
        // Integer Random.Range excludes its maximum, so 1 to 4 rats attack. Each hit is divided by
        // defense separately.
        int numberOfRats = Random.Range(1, 5);
        for(int i = 0; i < numberOfRats; i++)
        {
            foe.takeDamages(Player.players["Kabuto"].attack * 5);
        }
    }

    private static Player getPlayerTargeted()
    {
        //Foe only attacks random targets
        int IdTargeted = Random.Range(0, Player.players.Count);
        // The index is drawn over the count of players but applied to playerOrder, so both must
        // hold the same names.
        Player playerTargeted = Player.players[Player.playerOrder[IdTargeted]];
        //If player is dead, another is taken
        while (playerTargeted.hp <= 0)
        {
            IdTargeted = Random.Range(0, Player.players.Count);
            playerTargeted = Player.players[Player.playerOrder[IdTargeted]];
        }
        return playerTargeted;
    }

    private static void Graphites()
    {
        Player playerTargeted = getPlayerTargeted();
        // Damage uses the registry entry's attack, so Seduction's cut applies only if the fought
        // foe is that same object. For example, 5 × 10 = 50 removes 8 hp from Mushi (defense 6)
        // and 12 from Kabuto (defense 4).
        playerTargeted.takeDamages(Foe.foes["glass-blower"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("glass-blower : uses \"Graphites\"");
        FightSceneManager.dialogueTexts.Enqueue("glass-blower : Carving your bodies is a bloody art.");
        FightSceneManager.dialogueTexts.Enqueue("Mushi : Sorry, but I prefer glass shards, it's sharper");
        FightSceneManager.dialogueTexts.Enqueue("Kabuto : You're making the bottles the drunk fill with their piss");
    }

    private static void Laparure()
    {
        Player playerTargeted = getPlayerTargeted();
        playerTargeted.takeDamages(Foe.foes["jeweler"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("jeweler : uses \"La parure\"");
        FightSceneManager.dialogueTexts.Enqueue("jeweler : Cela vous va à ravir ! Je vous la cède seulement pour une dette à vie, Madame Loisel.");
    }

    private static void Perceoreille()
    {
        Player playerTargeted = getPlayerTargeted();
        playerTargeted.takeDamages(Foe.foes["jeweler"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("Bijoutière : utilise \"Perce-oreille\"");
        FightSceneManager.dialogueTexts.Enqueue("Bijoutière : Piercings, écarteurs, boucles d’oreilles, vous n’avez jamais assez de trous pour faire vos cochonneries.");
        FightSceneManager.dialogueTexts.Enqueue("Mushi : Je n’ai pas besoin de vos diamants pour briller tout en résistant à vos attaques.");
        FightSceneManager.dialogueTexts.Enqueue("Kabuto : Votre superficialité est-elle une caractéristique de votre classe sociale ?");
    }

    private static void Rottentomatoes()
    {
        Player playerTargeted = getPlayerTargeted();
        playerTargeted.takeDamages(Foe.foes["vegetable seller"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("vegetable seller : uses \"Rotten tomatoes\"");
    }

    private static void Sharpcards()
    {
        Player playerTargeted = getPlayerTargeted();
        playerTargeted.takeDamages(Foe.foes["clairvoyant"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("clairvoyant : uses \"Sharp cards\"");
    }

    private static void Cleaver()
    {
        Player playerTargeted = getPlayerTargeted();
        playerTargeted.takeDamages(Foe.foes["butcher"].attack * 10);
        FightSceneManager.isDialogue = true;
        FightSceneManager.dialogueTexts.Enqueue("butcher : uses \"Cleaver\"");
    }
}
