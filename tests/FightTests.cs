/*
 * Drives the fight scenes through Play, starting each test with Play.Start or Play.Fight, sending
 * key commands, then reading UI texts, scene objects and the static Player, Foe, Cursor and Skills
 * state. That state is static, so each test relies on Play.Start resetting it and on tests running
 * one at a time. The theory's rows imply the butcher starts at 50 hp, 3 attack, 10 defense and 1
 * precision, and the other expected numbers are worked from these.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Looked up on each use, because Play.Start clears Player.players.
    /// </summary>
    static Player Mushi => Player.players["Mushi"];
    static Player Kabuto => Player.players["Kabuto"];
    static string[] Rows() => new[] { "Row 1", "Row 2", "Row 3" }.Select(Play.Text).ToArray();
    static (bool, bool) Arrows() => (Play.Find("Up arrow"), Play.Find("Down arrow"));
    /// <summary>
    /// Steps one wait at a time, at most 500 times, until the dialogue box holds text. If no
    /// Dialogue object exists, Play.Text gives null, which is not empty, so this returns at once.
    /// </summary>
    static void UntilAMessage() => Play.Until("wait 1", () => Play.Text("Dialogue") != "");

    [Fact]
    public void HoldingValidateAtASellerStartsAFightAgainstIt()
    {
        Play.Start("Market");
        Play.Keys("UpArrow 20", "Return", "wait 1");
        Assert.Equal("Fight", Play.Scene);
        Assert.Equal("vegetable seller", Play.Find("Foe").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("30", Play.Text("Foe hp"));
    }

    [Fact]
    public void ATurnPlaysTheChoicesInOrderWithTheirAnimationThenTheSellerStrikes()
    {
        Play.Fight("butcher");
        Play.Keys("Return", "DownArrow", "Return");
        Assert.Equal("Kabuto", Play.Text("PlayerName"));
        Play.Keys("Return", "Return");
        // Mushi has picked Bondage, one row down, and Kabuto has picked his first skill. 48 is
        // Bondage's 2 taken from 50, and the next key applies Knife throw's 6 more, giving 42.
        Assert.Equal(48, Cursor.foe.hp);
        Play.Keys("Backspace");
        Assert.Equal(42, Cursor.foe.hp);
        Assert.False(Play.Find("Attack"), "no menu while the choices play");

        var knife = Play.Find("Knife throw_0(Clone)").GetComponent<SpriteRenderer>();
        string lastFrame = null;
        // Records the sprite name at each step while the knife object exists. Once it is destroyed
        // it tests false, and the last recorded frame is kept.
        Play.Until("wait 1", () => { lastFrame = knife ? knife.sprite.name : lastFrame; return !knife; });
        Assert.Equal("Knife throw_16", lastFrame);
        Assert.Equal((100, 100), (Mushi.hp, Kabuto.hp));

        UntilAMessage();
        Assert.Equal("butcher : uses \"Cleaver\"", Play.Text("Dialogue"));
        // Either player may be struck, Mushi losing 5 or Kabuto losing 7, so both pairs are
        // accepted.
        Assert.True((Mushi.hp, Kabuto.hp) == (95, 100) || (Mushi.hp, Kabuto.hp) == (100, 93));
        Assert.Equal(("42", Mushi.hp.ToString(), Kabuto.hp.ToString()), (Play.Text("Foe hp"), Play.Text("Mushi hp"), Play.Text("Kabuto hp")));
        Play.Keys("Return", "wait 1");
        Assert.Equal(("", "Mushi"), (Play.Text("Dialogue"), Play.Text("PlayerName")));
        Assert.True(Play.Find("Attack"));
    }

    [Fact]
    public void TheListScrollsThreeRowsAtATimeWithItsArrowsAndBackspaceGoesBackToTheMenu()
    {
        Play.Fight("butcher");
        // UpArrow on the first row moves nothing: the cursor stays at -1.2 and only the down arrow
        // shows.
        Play.Keys("Return", "wait 1", "UpArrow");
        Assert.Equal(new[] { "Seduction", "Bondage", "Swarm of Hoplia Coerulea" }, Rows());
        Assert.Equal(-1.2f, Play.Position("Cursor").y, 3);
        Assert.Equal((false, true), Arrows());
        Play.Keys("DownArrow", "DownArrow");
        Assert.Equal("Seduction", Play.Text("Row 1"));
        Assert.Equal(-1.6f, Play.Position("Cursor").y, 3);
        Play.Keys("DownArrow", "DownArrow");
        // Moving past the third row shows the last three of Mushi's four skills and swaps which
        // arrow is shown.
        Assert.Equal(new[] { "Bondage", "Swarm of Hoplia Coerulea", "Belittling" }, Rows());
        Assert.Equal((true, false), Arrows());
        Play.Keys("UpArrow", "UpArrow", "UpArrow");
        Assert.Equal(new[] { "Seduction", "Bondage", "Swarm of Hoplia Coerulea" }, Rows());
        Assert.Equal((false, true), Arrows());
        Play.Keys("Backspace");
        Assert.True(Play.Find("Attack"));
        Assert.False(Play.Find("Row 1"));
    }

    [Fact]
    public void PlayersAtZeroHpAreSkippedInTheTurnAndAfterTheSellersTurn()
    {
        Play.Fight("butcher");
        Kabuto.hp = 0;
        Play.Keys("RightArrow", "Return");
        Assert.Equal(new[] { "Item1", "", "" }, Rows());
        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Console output is captured while the item is used and the seller plays; the trimmed log
        // must be exactly "a".
        Console.SetOut(log);
        Play.Keys("Return");
        UntilAMessage();
        Console.SetOut(console);
        Assert.Equal("a", log.ToString().Trim());
        Play.Keys("Return", "wait 1");
        // Mushi's one choice ended the turn, because Kabuto at 0 hp is skipped, and the next turn
        // starts with Mushi.
        Assert.Equal("Mushi", Play.Text("PlayerName"));

        Mushi.hp = 0;
        Kabuto.hp = 100;
        // Mushi was already choosing when set to 0, so this turn still takes both picks. After the
        // seller's message, the next turn must start with Kabuto.
        Play.Keys("LeftArrow", "Return", "DownArrow", "Return", "Return", "DownArrow", "Return");
        UntilAMessage();
        Play.Keys("Return", "wait 1");
        Assert.Equal("Kabuto", Play.Text("PlayerName"));
    }

    [Theory]
    [InlineData("Seduction", 50, 2, 10, 1)]
    [InlineData("Bondage", 48, 3, 10, 1)]
    [InlineData("Swarm of Hoplia Coerulea", 50, 3, 10, 0)]
    [InlineData("Belittling", 50, 3, 7, 1)]
    [InlineData("Seduction,Belittling", 50, 2, 6, 1)]
    [InlineData("Knife throw", 44, 3, 10, 1)]
    [InlineData("Firecracker", 41, 3, 10, 1)]
    [InlineData("Feint", 47, 3, 10, 1)]
    [InlineData("Swarm of Hoplia Coerulea,Feint", 35, 3, 10, 0)]
    public void EachSkillChangesTheSellerByItsRule(string used, int hp, int attack, int defense, int precision)
    {
        Play.Fight("butcher");
        foreach (string skill in used.Split(','))
        {
            Skills.Use(skill, Cursor.foe, Player.players.Values.First(p => Skills.skills[p.playerName].Contains(skill)));
        }
        // Belittling alone leaves 7 defense, but 6 after Seduction. Feint alone takes 3 hp, but 15
        // once the Swarm has set precision to 0.
        Assert.Equal((hp, attack, defense, precision), (Cursor.foe.hp, Cursor.foe.attack, Cursor.foe.defense, Cursor.foe.precision));
    }

    [Fact]
    public void RatPackSendsOneToFourRatsAndSellersStrikeOnlyLivingPlayers()
    {
        Play.Fight("jeweler");
        var losses = Enumerable.Range(0, 100).Select(_ =>
        {
            int before = Cursor.foe.hp;
            // The user and foe are the same each time, so each loss is a count of rats at 6 hp
            // each. The 100 tries must show all four losses: 6, 12, 18 and 24.
            Skills.Use("ratPack", Cursor.foe, Kabuto);
            return before - Cursor.foe.hp;
        }).Distinct().OrderBy(loss => loss);
        Assert.Equal(new[] { 6, 12, 18, 24 }, losses);

        Mushi.hp = 0;
        // Uses every skill of every seller eight times, with no foe or user given and Kabuto reset
        // each time; Mushi at 0 hp must stay at 0.
        foreach (string skill in Foe.foes.Keys.SelectMany(seller => Skills.skills[seller]))
        {
            for (int i = 0; i < 8; i++)
            {
                Kabuto.hp = 100;
                Skills.Use(skill, null, null);
                Assert.True(Mushi.hp == 0, skill);
            }
        }
    }

    [Fact]
    public void SeductionAndBelittlingAreRefusedASecondTimeAndTheSamePlayerChoosesAgain()
    {
        Play.Fight("butcher");
        Cursor.foe.isSeducted = Cursor.foe.isBelittled = true;
        Play.Keys("Return", "Return", "wait 1");
        Assert.Equal("Cet ennemi est déjà séduit", Play.Text("Dialogue"));
        Play.Keys("Return", "wait 1");
        Assert.Equal(("Mushi", "Seduction"), (Play.Text("PlayerName"), Play.Text("Row 1")));
        Play.Keys("DownArrow", "DownArrow", "DownArrow", "Return", "wait 1");
        Assert.Equal("Cet ennemi est déjà rabaissé", Play.Text("Dialogue"));
        Play.Keys("Return", "wait 1");
        Assert.Equal(("Mushi", "Belittling"), (Play.Text("PlayerName"), Play.Text("Row 3")));
        Assert.Equal((3, 10), (Cursor.foe.attack, Cursor.foe.defense));
    }

    [Fact]
    public void FightMessagesAreShownInFrenchByDefault()
    {
        string[] jewelerSkills = Skills.skills["jeweler"];
        // Skills.skills is not reset by Play.Start, so the jeweler's list is swapped here and
        // restored in the finally block.
        Skills.skills["jeweler"] = new[] { "La parure" };
        try
        {
            Play.Fight("jeweler");
            Play.Keys("Return", "DownArrow", "Return", "Return", "DownArrow", "Return");
            UntilAMessage();
            Assert.Equal("Bijoutière : utilise \"La parure\"", Play.Text("Dialogue"));
        }
        finally
        {
            Skills.skills["jeweler"] = jewelerSkills;
        }
    }

    [Fact]
    public void BeatingASellerShowsItsPartingLineThenGoesBackWhereThePlayerStood()
    {
        Play.Start("Market");
        // Three left steps and twenty up steps, at 0.04 each, put the player at -0.12, 0.8 before
        // the fight.
        Play.Keys("LeftArrow 3", "UpArrow 20", "Return", "wait 1");
        Cursor.foe.hp = 1;
        Play.Keys("Return", "DownArrow", "Return", "Return", "DownArrow", "Return");
        UntilAMessage();
        Assert.Equal("My vegetables...", Play.Text("Dialogue"));
        Play.Keys("Return", "wait 1");
        Assert.Equal("Market", Play.Scene);
        Assert.Equal(-0.12f, Play.Position("Player").x, 3);
        Assert.Equal(0.8f, Play.Position("Player").y, 3);
        Assert.True(Play.Find("Player").GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(30, Foe.foes["vegetable seller"].hp);
        Play.Until("DownArrow", () => Play.Scene == "Grotte");
        Play.Keys("wait 1");
        Assert.Equal(Play.Position("Spawn 1").x, Play.Position("Player").x, 3);
    }

    [Fact]
    public void WhenEveryPlayerIsDownTheFightFadesToTheGameOverCanvas()
    {
        Play.Fight("butcher");
        Mushi.hp = -5;
        Kabuto.hp = 0;
        // After 80 waits the fade is part way, the menu and cursor are already gone, the foe is
        // still shown, and Mushi's -5 has been raised to 0.
        Play.Keys("wait 80");
        var background = Play.Find("GameOverBackground").GetComponent<SpriteRenderer>();
        Assert.InRange(background.color.a, 0.05f, 0.95f);
        Assert.False(Play.Find("FightMenu") || Play.Find("Cursor"));
        Assert.True(Play.Find("Foe"));
        Assert.Equal(0, Mushi.hp);
        Play.Keys("wait 250");
        Assert.Equal(1, background.color.a);
        Assert.False(Play.Find("Foe"));
        Assert.Equal("GAME OVER", Play.Text("Game over"));
    }

    [Fact]
    public void TheFKeyGoesFromMarketToFightAndBack()
    {
        Play.Fight("clairvoyant");
        Assert.Equal("Fight", Play.Scene);
        Assert.Equal("clairvoyant", Play.Find("Foe").GetComponent<SpriteRenderer>().sprite.name);
        Play.Keys("F", "wait 1");
        Assert.Equal("Market", Play.Scene);
    }
}
