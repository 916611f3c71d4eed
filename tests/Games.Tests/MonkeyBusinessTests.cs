/*
 * Builds a throwing scene with three picture monkeys and a thrower, then plays it through the
 * Player helper and checks the result, the clips played and the lives left. Scene wires the game,
 * the thrower and inactive ball and dot templates. Throw performs one aim-and-release and returns
 * the live ball. Monkey picks a monkey by whether its current picture is a good one. Each test
 * resets Player and seeds Random before building, so the monkeys' picture choices repeat from run
 * to run.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MonkeyBusinessTests
{
    /// <summary>Three monkeys off screen at the right, each with pictures good0..good10 and
    /// bad11..bad13; the thrower at the lower left with its ball and dot prefabs.</summary>
    static MonkeyBusiness Scene(int toAsk, int lives)
    {
        GameObject assets = Build.Obj("assets");
        // The templates stay inactive under this holder, so only the copies the thrower makes take
        // part in play.
        assets.SetActive(false);
        GameObject ball = Build.Obj("Balls", 0, 0, assets.transform);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        GameObject dot = Build.Obj("dot", 0, 0, assets.transform);
        dot.AddComponent<SpriteRenderer>();

        MonkeyBusiness g = Build.Add<MonkeyBusiness>("game");
        g.lifeHUD = Build.Lifes(lives);
        g.goodFX = Build.Clip("good");
        g.badFX = Build.Clip("bad");
        g.clickFX = Build.Clip("click");
        g.poofEffectPrefab = Build.Effect("poof");
        g.goodEffectPrefab = Build.Effect();
        g.toAsk = toAsk;
        // Indices 0 to 10 become good0 to good10 and 11 to 13 become bad11 to bad13, so i = 12
        // gives "bad12"; Monkey and the round checks tell good from bad by these prefixes.
        string[] pictures = Enumerable.Range(0, 14).Select(i => (i < 11 ? "good" : "bad") + i).ToArray();
        g.monkeyPictures = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            // The three monkeys start at x 12, at heights -3, 0 and 3 (3 * i - 3 for i = 0, 1, 2).
            g.monkeyPictures[i] = Build.Seq("monkey", 12, 3 * i - 3, pictures);
            g.monkeyPictures[i].gameObject.AddComponent<BoxCollider2D>();
        }
        g.obstacle = Build.Seq("obstacle", 0, 0, "tree", "rock");

        TrajectorySimulator t = g.trajectorySimulator = Build.Add<TrajectorySimulator>("thrower", -6, -3);
        t.mainScript = g;
        t.BallPrefb = ball;
        t.TrajectoryGridPointPrefeb = dot;
        t.numOfTrajectoryGridPoints = 5;
        t.nosePosition = Build.Obj("nose", -5.5f, -3, t.transform).transform;
        return g;
    }

    /// <summary>Aim at the point and release: the ball flies off the nose.</summary>
    static GameObject Throw(Vector3 at)
    {
        Player.MouseDown(at);
        Player.Step();
        Player.MouseUp();
        Player.Step();
        // Unity names an instantiated copy after its template with "(Clone)" appended, so this
        // finds the thrown ball.
        return GameObject.Find("Balls(Clone)");
    }

    static ObjectSequence Monkey(MonkeyBusiness g, bool good)
    {
        // First throws if no monkey matches, which is why the rounds first assert that two monkeys
        // show bad pictures and one shows a good one.
        return g.monkeyPictures.First(m => m.CurrentChild.name.Contains("good") == good);
    }

    [Fact]
    public void GoodMonkeysHitWin()
    {
        Player.Reset();
        Random.InitState(3);
        MonkeyBusiness g = Scene(2, 3);
        // After this wait the monkeys are expected at x 5, as the round loop asserts.
        Player.Run(0.6f);
        // While aiming, the ball waiting on the nose stays the same one.
        Transform waiting = g.trajectorySimulator.nosePosition.GetChild(0);
        Player.Step();
        Assert.True(waiting != null);

        // Harmless: a throw that misses falls off screen and the ball comes back for another try.
        Vector3 at = new Vector3(-2, 1, 0);
        // The thrower is at (-6, -3) and the aim point at (-2, 1), so both offsets are 4 and the
        // expected ratio of y to x velocity is 1.
        Vector2 v = Throw(at).GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(1f, v.y / v.x, 3);
        // Dropping the ball to y -11 stands for a miss; one step later the thrower must be ready
        // to throw again.
        GameObject.Find("Balls(Clone)").transform.position = new Vector3(0, -11, 0);
        Player.Step();
        Assert.False(g.trajectorySimulator.isBallThrown);

        for (int round = 0; round < 2; round++)
        {
            Assert.True(g.monkeyPictures.All(m => m.transform.position.x == 5));
            Assert.Equal(2, g.monkeyPictures.Select(m => m.CurrentChild.name).Count(n => n.StartsWith("bad")));
            Assert.Equal(3, g.monkeyPictures.Select(m => m.CurrentChild.name).Distinct().Count());
            ObjectSequence good = Monkey(g, true);
            Player.Touch(good.GetComponent<Collider2D>(), Throw(good.transform.position).GetComponent<Collider2D>());
            Player.Run(0.3f);
            // Shortly after a good hit, only one of the three monkeys is still at x 5.
            Assert.Equal(1, g.monkeyPictures.Count(m => m.transform.position.x == 5));
            Player.Run(1);
        }
        Assert.Equal(1, g.Result);
        // The first click is the missed throw; each round then adds a click for its throw and a
        // good for its hit.
        Assert.Equal(new[] { "click", "click", "good", "click", "good" }, Player.Played);
        Assert.Equal(3, g.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WrongMonkeysLose()
    {
        Player.Reset();
        Random.InitState(4);
        MonkeyBusiness g = Scene(2, 2);
        Player.Run(0.6f);
        for (int i = 0; i < 2; i++)
        {
            ObjectSequence bad = Monkey(g, false);
            Player.Touch(bad.GetComponent<Collider2D>(), Throw(bad.transform.position).GetComponent<Collider2D>());
            // Each wrong hit costs one life, 2 then 1 then 0, and the second ends the game with
            // Result 0.
            Assert.Equal(1 - i, g.lifeHUD._currentLifes);
            if (i == 0)
            {
                Assert.NotNull(GameObject.Find("poof(Clone)"));
            }
            Player.Step();
        }
        Assert.Equal(0, g.Result);
        Assert.Equal(new[] { "click", "bad", "click", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
