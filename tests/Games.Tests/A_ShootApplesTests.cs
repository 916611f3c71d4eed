/*
 * Tests A_ShootApples with two rows of four letter apples, two spikes that each have a target
 * child above them, and a life HUD. Scene wires the fields and runs one Player.Step, after which
 * each apple shows one of its four letters. Picked sorts the apples by that letter. The tests
 * click spikes and report collisions through Player.Touch, then check sounds, lives, the face and
 * Result.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class A_ShootApplesTests
{
    /// <summary>Four apples in a row with letters e, u (good) and x, y (bad), each a trigger.</summary>
    private static ObjectSequence[] Apples(string name, float y)
    {
        ObjectSequence[] apples = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            // Apples sit at x 0, 3, 6 and 9, with the static row at y 2 and the moving row at y 0.
            apples[i] = Build.Seq(name + i, i * 3, y, "e", "u", "x", "y");
            apples[i].gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        return apples;
    }

    private static A_ShootApples Scene(int lives)
    {
        A_ShootApples game = Build.Add<A_ShootApples>("game");
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        game.poofEffectPrefab = Build.Effect("poof");
        game.face = Build.Seq("face", 0, 8, "happy", "sad");
        game.staticApples = Apples("static", 2);
        game.movingApples = Apples("moving", 0);
        game.spikes = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            game.spikes[i] = Build.Box("spike" + i, i * 3, -5);
            game.spikes[i].tag = "spike";
            // Each spike's target is 10 units above it, at y 5.
            Build.Obj("target", i * 3, 5, game.spikes[i].transform);
        }
        Player.Step();
        return game;
    }

    private static Collider2D[] Picked(A_ShootApples game, bool good)
    {
        return game.staticApples.Concat(game.movingApples)
            .Where(a => a.CurrentChildIndex < 2 == good)
            .Select(a => a.GetComponent<Collider2D>()).ToArray();
    }

    [Fact]
    public void FourGoodApplesSpikedWin()
    {
        Player.Reset();
        Random.InitState(1);
        A_ShootApples game = Scene(3);
        Collider2D[] good = Picked(game, true);
        // With seed 1, exactly four of the eight apples show a good letter.
        Assert.Equal(4, good.Length);
        GameObject spike = game.spikes[0];
        Vector3 start = spike.transform.position;

        // The spike flies to its target; a second tap while it flies does nothing.
        Player.Click(spike);
        Player.Click(spike);
        Player.Run(0.3f);
        // 0.3 after the click, the spike has risen more than 2 units, and the second click added
        // no second click sound.
        Assert.True(spike.transform.position.y > start.y + 2);
        Assert.Equal(new[] { "click" }, Player.Played);

        // Harmless mistake: an apple touching something not tagged "spike" is ignored.
        Player.Touch(good[0], Picked(game, false)[0]);
        Assert.Equal(new[] { "click" }, Player.Played);

        foreach (Collider2D apple in good)
        {
            Player.Touch(apple, spike.GetComponent<Collider2D>());
            Assert.Equal(start, spike.transform.position);
            Player.Step();
            // == null rather than Assert.Null, because a destroyed Unity object compares equal to
            // null through its == operator while the reference itself stays non-null.
            Assert.True(apple == null);
        }
        Assert.Equal(new[] { "click", "good", "good", "good", "good" }, Player.Played);
        Assert.Equal(1, game.Result);
        // Good hits cost no life, so all 3 remain.
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BadApplesCostLivesLoss()
    {
        Player.Reset();
        Random.InitState(2);
        A_ShootApples game = Scene(2);
        Collider2D[] bad = Picked(game, false);
        Collider2D spike = game.spikes[1].GetComponent<Collider2D>();
        // A moving apple spiked before its turn to move: the apples after it still start.
        ObjectSequence early = game.movingApples.Skip(1).First(a => a.CurrentChildIndex >= 2);
        Player.Touch(early.GetComponent<Collider2D>(), spike);
        Assert.Equal("sad", game.face.CurrentChild.name);
        // One bad hit takes the 2 lives down to 1 and turns the face sad.
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Assert.Null(game.Result);
        Player.Run(6.5f);
        // After 6.5 the last moving apple has left x 9, so the apples after the spiked one still
        // started.
        Assert.NotEqual(9f, game.movingApples[3].transform.position.x);
        Player.Touch(bad[1], spike);
        // The second bad hit on the last life ends the game with 0.
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
