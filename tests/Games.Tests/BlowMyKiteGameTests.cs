/*
 * Plays BlowMyKiteGame to a win and to a loss. Scene assembles the game, a bubble prefab whose
 * child 0 is the good picture and children 1 and 2 bad, and a kite with a Rigidbody2D that must
 * make three catches. Play repeats 4 s rounds until Result is set, blowing first and then touching
 * the falling clone with the kite. A catch counts only while a blow runs: good bubbles add to the
 * total and bad ones cost a life.
 */
using System.Linq;
using EduUtils.Characters;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BlowMyKiteGameTests
{
    private static BlowMyKiteGame Scene(int lives)
    {
        BlowMyKiteGame game = Build.Add<BlowMyKiteGame>("game");
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        game.popEffectPrefab = Build.Effect("pop");
        game.blowerEffect = Build.Add<ParticleSystem>("blowerEffect");
        game.spawnGridPoints = new[] { Build.Obj("spawn0", -2, 8).transform, Build.Obj("spawn1", 2, 8).transform };
        game.blower = Build.Add<ArrowKeyMover>("blower", 0, -4);
        // The bubble prefab sits under an inactive holder, out of the scene; its clones run.
        ObjectSequence bubble = Build.Seq("bubble", 0, 0, "good", "bad1", "bad2");
        bubble.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        bubble.transform.parent = Build.Obj("prefabs").transform;
        bubble.transform.parent.gameObject.SetActive(false);
        game.bubblePrefab = bubble;
        game.kiteWindZone = Build.Add<BuoyancyEffector2D>("wind");
        game.kite = Build.Box("kite", 0, 3);
        game.kite.AddComponent<Rigidbody2D>();
        // Three good catches set Result to 1, as the first test shows with three good sounds.
        game.toCollect = 3;
        Player.Step();
        return game;
    }

    /// <summary>
    /// Every 4 s, with a new bubble falling: press Space (ignored while a blow runs), then steer the
    /// kite into the bubble if it is good (any bubble when greedy); the others fall and pop.
    /// </summary>
    private static void Play(BlowMyKiteGame game, bool greedy)
    {
        while (game.Result == null)
        {
            Player.Key(KeyCode.Space);
            Player.Step();
            // A clone takes the prefab name plus (Clone), which is what Find matches.
            GameObject bubble = GameObject.Find("bubble(Clone)");
            if (greedy || bubble.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
            {
                Player.Touch(game.kite.GetComponent<Collider2D>(), bubble.GetComponent<Collider2D>());
            }
            // Subtracting the single 1/60 s step taken after the key press keeps each round at 4
            // s.
            Player.Run(4f - 1f / 60f);
        }
    }

    [Fact]
    public void GoodBubblesCaughtWhileBlowingWin()
    {
        Player.Reset();
        Random.InitState(1);
        BlowMyKiteGame game = Scene(3);
        // At 3.5 s the first bubble exists but no blow has run yet.
        Player.Run(3.5f);
        // Harmless mistake: a bubble touching the kite while no blow runs passes through.
        GameObject first = GameObject.Find("bubble(Clone)");
        Player.Touch(game.kite.GetComponent<Collider2D>(), first.GetComponent<Collider2D>());
        Player.Step();
        Assert.Empty(Player.Played);
        Assert.True(first != null);

        Play(game, false);
        Assert.Equal(1, game.Result);
        Assert.Equal("click", Player.Played[0]);
        Assert.Equal(3, Player.Played.Count(c => c == "good"));
        Assert.DoesNotContain("bad", Player.Played);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ClickBlowsAndABadBubbleOnTheLastLifeLoses()
    {
        Player.Reset();
        Random.InitState(1);
        BlowMyKiteGame game = Scene(1);
        // A click at (5,-3) also blows: click plays, and 2.1 s later the wind zone surface level
        // is 4.
        Player.MouseDown(new Vector3(5, -3, 0));
        Player.Step();
        Player.MouseUp();
        Player.Run(2.1f);
        Assert.Equal(new[] { "click" }, Player.Played);
        Assert.Equal(4f, game.kiteWindZone.surfaceLevel);

        // Greedy play catches bad bubbles too, and with one life the first bad catch ends the game
        // with Result 0.
        Play(game, true);
        Assert.Equal(0, game.Result);
        Assert.Equal("bad", Player.Played.Last());
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }
}
