/*
 * Checks the scenes outside fights through Play: the intro book, lightning timed to the Grotte
 * song, side-view and top-down movement, doors between Grotte and Market, and dialogue boxes. Each
 * test starts from Play.Start, sends key commands, and reads positions, Animator flags and
 * components of named objects. Movement numbers follow from each step moving the player 0.04, as
 * 20 right steps reaching 0.8 and 10 left steps returning to 0.4 show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Compares only x and y, to three decimals, so a spawn point and the player may differ in z.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    /// <summary>
    /// Names of the page objects, out of five, that can be found.
    /// </summary>
    static string[] Pages() => Enumerable.Range(1, 5).Select(i => "Page " + i).Where(page => Play.Find(page)).ToArray();

    [Fact]
    public void IntroBookShowsEachPageThenTheBackCoverThenLoadsGrotte()
    {
        Play.Start("Introduction");
        Play.Keys("Return");
        Assert.Equal(new[] { "Page 1" }, Pages());
        for (int page = 2; page <= 5; page++)
        {
            // The second press falls during the page turn and is held back.
            Play.Keys("Return", "Return");
            Assert.Empty(Pages());
            Play.Keys("wait 30");
            Assert.Equal(new[] { "Page " + page }, Pages());
        }
        Play.Keys("Return");
        Assert.Empty(Pages());
        Assert.Equal(-1, Play.Position("Book back cover").z);
        Play.Keys("Return");
        Assert.Equal("Grotte", Play.Scene);
    }

    [Fact]
    public void LightningFlashesTwiceAtEachListedTimeOfTheSong()
    {
        Play.Start("Grotte");
        GameObject lightning = Play.Find("Music").GetComponent<SImpleHeights>().lightning;
        var song = Play.Find("Music").GetComponent<AudioSource>();
        var flashes = new List<float>();
        // Uses single waits so that each step's lit state is seen. A flash counts once, at the
        // song time of the step where the lightning turns on.
        for (int frame = 0; frame < 760; frame++)
        {
            bool wasLit = lightning.activeSelf;
            Play.Keys("wait 1");
            if (lightning.activeSelf && !wasLit)
            {
                flashes.Add(song.time);
            }
        }
        Assert.Equal(4, flashes.Count);
        Assert.All(flashes.Take(2), time => Assert.InRange(time, 12.7f, 12.95f));
        Assert.All(flashes.Skip(2), time => Assert.InRange(time, 14.1f, 14.35f));
    }

    [Fact]
    public void SideViewPlayerWalksJumpsFromTheGroundOnlyAndClimbsTheLadder()
    {
        Play.Start("Grotte");
        GameObject player = Play.Find("Player");
        var body = player.GetComponent<Rigidbody2D>();
        var feet = Play.Find("GroundCheck").GetComponent<GroundCheck>();
        Play.Keys("RightArrow 20");
        Assert.Equal(0.8f, player.transform.position.x, 3);
        Assert.True(Play.Flag("isWalking"));
        Play.Keys("LeftArrow 10");
        Assert.Equal(0.4f, player.transform.position.x, 3);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(feet.isGrounded);

        Play.Keys("Space", "wait 5");
        Assert.True(player.transform.position.y > 0.6f);
        Assert.True(Play.Flag("isJumping") && Play.Flag("isMovingUp"));
        Assert.False(feet.isGrounded);
        // Space pressed in the air must add no lift, so the upward speed stays below 3.
        Play.Keys("Space 5");
        Assert.True(body.velocity.y < 3, "no second lift in the air");
        Play.Keys("wait 50");
        Assert.Equal(0.32f, player.transform.position.y, 3);
        Assert.False(Play.Flag("isJumping"));
        // The camera must follow the player's x and y; they are compared as Vector2, so z is
        // ignored.
        Assert.Equal((Vector2)player.transform.position, (Vector2)Play.Position("Main Camera"));

        Play.Keys("RightArrow 50");
        Assert.True(feet.isGrounded, "grounded at the foot of the ladder");
        // Fifty more right steps reach the foot of the ladder. Climbing turns gravity off until
        // the player steps off at the top, where gravity is 1 again and y settles at 1.92.
        Play.Keys("UpArrow 56");
        Assert.True(Play.Flag("isClimbing"));
        Assert.Equal(0, body.gravityScale);
        Assert.True(player.transform.position.y > 1.92f);
        Play.Keys("RightArrow 20", "wait 10");
        Assert.False(Play.Flag("isClimbing"));
        Assert.Equal(1, body.gravityScale);
        Assert.Equal(1.92f, player.transform.position.y, 3);
        Assert.True(feet.isGrounded);
    }

    [Fact]
    public void TopDownPlayerWalksEachWayWithItsFlagsAndStopsWithoutKeys()
    {
        Play.Start("Market");
        GameObject player = Play.Find("Player");
        // Each row gives a key held for 10 steps, the position expected after it, and the isBack
        // and isFront flags. Right, up, left and down trace a square of side 0.4 back to the
        // start.
        foreach ((string key, float x, float y, bool back, bool front) in new[]
            { ("RightArrow", 0.4f, 0f, false, false), ("UpArrow", 0.4f, 0.4f, true, false), ("LeftArrow", 0f, 0.4f, false, false), ("DownArrow", 0f, 0f, false, true) })
        {
            Play.Keys(key + " 10");
            Assert.Equal(x, player.transform.position.x, 3);
            Assert.Equal(y, player.transform.position.y, 3);
            Assert.True(Play.Flag("isWalking"));
            Assert.Equal((back, front), (Play.Flag("isBack"), Play.Flag("isFront")));
        }
        // With no key held, the walk flag clears and the position stays where it is.
        Play.Keys("wait 5");
        Assert.Equal(0, player.transform.position.y, 3);
        Assert.False(Play.Flag("isWalking"));
    }

    [Fact]
    public void DoorsLoadTheirSceneWithThePlayerAtItsSpawnFacingAsTheDoorSays()
    {
        Play.Start("Grotte");
        // Walks right until Market loads, for at most 500 steps. The player must then stand at
        // Market's Spawn 1 with flipX set, and back in Grotte at its own Spawn 1 with flipX
        // cleared.
        Play.Until("RightArrow", () => Play.Scene == "Market");
        Play.Keys("wait 1");
        Near(Play.Position("Spawn 1"), Play.Position("Player"));
        Assert.True(Play.Find("Player").GetComponent<SpriteRenderer>().flipX);
        Play.Until("DownArrow", () => Play.Scene == "Grotte");
        Play.Keys("wait 1");
        Near(Play.Position("Spawn 1"), Play.Position("Player"));
        Assert.False(Play.Find("Player").GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void OpeningDialogueShowsALinePerPressAndOnceOnlyLinesNotAgain()
    {
        Play.Start("Grotte");
        Play.Keys("wait 1");
        // Before any press, the text is italic, the box is neutral and there is no face. Returns
        // then step to Mushi's and Kabuto's boxes and faces, and the third Return closes the
        // dialogue.
        Assert.Equal(FontStyle.Italic, Play.Find("Text").GetComponent<Text>().fontStyle);
        Assert.Equal("NeutralTextBox", Play.Find("TextBox").GetComponent<Image>().sprite.name);
        Assert.Null(Play.Find("Face").GetComponent<Image>().sprite);
        Play.Keys("Return", "wait 1");
        Assert.Equal(FontStyle.Normal, Play.Find("Text").GetComponent<Text>().fontStyle);
        Assert.Equal("MushiTextBox", Play.Find("TextBox").GetComponent<Image>().sprite.name);
        Assert.Equal("Mushi", Play.Find("Face").GetComponent<Image>().sprite.name);
        Play.Keys("Return", "wait 1");
        Assert.Equal("KabutoTextBox", Play.Find("TextBox").GetComponent<Image>().sprite.name);
        Play.Keys("Return", "wait 1");
        Assert.Null(Play.Find("Text"));
        Assert.Null(Play.Find("Face"));

        // Play.Start cleared the record of shown dialogues. Market's line appears on both visits,
        // while Grotte's opening lines never show again.
        for (int visit = 0; visit < 2; visit++)
        {
            Play.Until("RightArrow", () => Play.Scene == "Market");
            Play.Keys("wait 1");
            Assert.Equal("So many sellers, and all of them so rude.", Play.Text("Text"));
            Play.Keys("Return", "wait 1", "Return", "wait 1");
            Assert.Null(Play.Find("Text"));
            Play.Until("DownArrow", () => Play.Scene == "Grotte");
            Play.Keys("wait 1");
            Assert.Null(Play.Find("Text"));
        }
    }
}
