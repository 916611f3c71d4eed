/*
 * Tests DrawSunLightLevelManager over two levels of DrawSunLight. Level builds an inactive root
 * with a sun, a flower and three letters whose children good_a, good_b, bad_c and bad_d decide
 * each letter's answer. Scene hands both levels to the manager and steps twice before returning,
 * by which time a level1 clone is current. Draw presses on the sun and drags right, after which
 * the tests report touches between the drawn line's EdgeCollider2D and other objects by hand.
 * Letters sums up the current letters for assertions.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DrawSunLightTests
{
    /// <summary>An inactive level: sun at -4, flower at 4, three letters between (children 0 and 1 good).</summary>
    private static DrawSunLight Level(string name)
    {
        GameObject root = Build.Obj(name);
        root.SetActive(false);
        DrawSunLight level = root.AddComponent<DrawSunLight>();
        // A 3 s clock; the second test waits 3 s plus levelDelay to see the level rebuilt.
        level.clockTime = 3;
        level.clockArrow = Build.Obj("clock", 0, 4, root.transform).transform;
        level.sun = Build.Box("sun", -4, 0, root.transform);
        level.sunController = level.sun.AddComponent<SunController>();
        level.flower = Build.Seq("flower", 4, 0, "sad", "happy");
        level.flower.transform.parent = root.transform;
        level.flower.gameObject.AddComponent<BoxCollider2D>();
        // These levels have no woods, only an empty array.
        level.woods = new ObjectSequence[0];
        level.letters = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            // Letters stand at x -2, 0 and 2 at y 1, between the sun at -4 and the flower at 4.
            level.letters[i] = Build.Seq("letter" + i, i * 2 - 2, 1, "good_a", "good_b", "bad_c", "bad_d");
            level.letters[i].transform.parent = root.transform;
            level.letters[i].gameObject.AddComponent<BoxCollider2D>();
        }
        level.goodEffectPrefab = Build.Effect("sparkle");
        level.smileyEffectPrefab = Build.Effect("smiley");
        return level;
    }

    private static DrawSunLightLevelManager Scene(int lives)
    {
        DrawSunLightLevelManager game = Build.Add<DrawSunLightLevelManager>("game");
        game.lifeHUD = Build.Lifes(lives);
        game.pickUpFX = Build.Clip("pickup");
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        // Both levels stay inactive; the current level is a clone named level1(Clone) or
        // level2(Clone).
        game.levels = new[] { Level("level1"), Level("level2") };
        Player.Step();
        Player.Step();
        return game;
    }

    /// <summary>Presses on the sun and drags right; returns the line's trigger (the button stays held).</summary>
    private static EdgeCollider2D Draw(DrawSunLightLevelManager game)
    {
        Vector3 sun = game.currentLevel.sun.transform.position;
        Player.MouseDown(sun);
        Player.Step();
        // Three moves of 0.5, ending 1.5 units right of the sun.
        for (int k = 1; k <= 3; k++)
        {
            Player.MouseMove(sun + new Vector3(k * 0.5f, 0, 0));
            Player.Step();
        }
        // The line's collider lies under the current level; the first test shows it is named
        // lineHolder0.
        return game.currentLevel.GetComponentInChildren<EdgeCollider2D>();
    }

    private static void Touch(EdgeCollider2D line, Component other)
    {
        Player.Touch(line, other.GetComponent<Collider2D>());
    }

    private static string Letters(DrawSunLightLevelManager game)
    {
        // Substring(0, 3) gives goo or bad, for example goo,goo,bad.
        return string.Join(",", game.currentLevel.letters.Select(l => l.CurrentChild.name.Substring(0, 3)));
    }

    [Fact]
    public void RayToFlowerTwiceWins()
    {
        Player.Reset();
        Random.InitState(1);
        DrawSunLightLevelManager game = Scene(3);
        // Two rounds: the first ends on level2(Clone), and the second ends the game, so it has no
        // name to check.
        foreach (string next in new[] { "level2(Clone)", null })
        {
            EdgeCollider2D line = Draw(game);
            Assert.Equal("lineHolder0", line.name);
            // The order is the sun, one good letter, then the flower, which turns happy.
            Touch(line, game.currentLevel.sun.transform);
            ObjectSequence good = game.currentLevel.letters.First(l => l.CurrentChild.name.Contains("good"));
            Touch(line, good);
            ObjectSequence flower = game.currentLevel.flower;
            Touch(line, flower);
            Assert.Equal("happy", flower.CurrentChild.name);
            Player.MouseUp();
            Player.Step();
            // After release, the good letter touched by the line has been destroyed.
            Assert.True(good == null);
            Player.Run(game.levelDelay + 0.1f);
            if (next != null)
            {
                Assert.Equal(next, game.currentLevel.name);
            }
        }
        // Each round plays pickup then good, and no life is lost.
        Assert.Equal(new[] { "pickup", "good", "pickup", "good" }, Player.Played);
        Assert.Equal(1, game.Result);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BadLettersCostLivesLoss()
    {
        Player.Reset();
        Random.InitState(5);
        DrawSunLightLevelManager game = Scene(2);
        // The last letter came out bad because the others were good, and it still reacts.
        Assert.Equal("goo,goo,bad", Letters(game));
        EdgeCollider2D line = Draw(game);
        Touch(line, game.currentLevel.sun.transform);
        // Letter 2 is bad, so on release the line is destroyed and a life is lost.
        Touch(line, game.currentLevel.letters[2]);
        Player.MouseUp();
        Player.Step();
        Assert.True(line == null);
        Assert.Equal(1, game.lifeHUD._currentLifes);

        // Harmless mistake: the clock runs out; the level is built again, no life lost.
        DrawSunLight first = game.currentLevel;
        // 3 s of clock plus levelDelay lets the level run out and be built again.
        Player.Run(3 + game.levelDelay);
        Assert.True(first == null);
        Assert.Equal("level1(Clone)", game.currentLevel.name);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Assert.Null(game.Result);

        line = Draw(game);
        // With one life left, touching a bad letter sets Result to 0 at once, before any release
        // or step.
        Touch(line, game.currentLevel.letters.First(l => !l.CurrentChild.name.Contains("good")));
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
