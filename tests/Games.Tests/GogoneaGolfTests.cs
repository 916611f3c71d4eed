/*
 * Plays GogoneaGolfLevelManager across two level templates through drags, clicks and trigger
 * contacts. Level builds an inactive root holding a snail whose controller is wired to an arrow
 * and arrow head, plus a trigger hole and two trigger ladybugs. Scene builds the manager with
 * lives, sounds and a replay button, then steps twice. Part looks up a named child in the live
 * level, and Shoot does a full drag-and-release while asserting the arrow shows and hides. The
 * tests check lives, sounds, result and the final scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GogoneaGolfTests
{
    /// <summary>An inactive level: snail at 0,0, hidden arrow and head, a hole to the right, two ladybugs.</summary>
    private static GogoneaGolf Level(string name)
    {
        GameObject root = Build.Obj(name);
        // The template stays inactive; the manager plays a copy named "level1(Clone)", as the
        // tests assert.
        root.SetActive(false);
        GogoneaGolf level = root.AddComponent<GogoneaGolf>();
        GameObject snail = Build.Box("snail", 0, 0, root.transform);
        GogoneaController snailCtl = snail.AddComponent<GogoneaController>();
        GameObject arrow = Build.Obj("arrow", 0, 0, root.transform);
        GameObject head = Build.Obj("arrowHead", 0, 0, root.transform);
        arrow.SetActive(false);
        head.SetActive(false);
        ArrowController arrowCtl = arrow.AddComponent<ArrowController>();
        arrowCtl.arrowHeadObject = head;
        // A high arrow speed keeps the few frames of dragging in Shoot enough for the arrow to
        // follow.
        arrowCtl.speed = 1000;
        ArrowHeadController headCtl = head.AddComponent<ArrowHeadController>();
        headCtl.parentTransform = arrow.transform;
        // The end point sits one unit along the arrow.
        headCtl.endPos = Build.Obj("end", 0, 1, arrow.transform).transform;
        snailCtl.mainScript = level;
        snailCtl.arrowTransform = arrow.transform;
        snailCtl.arrowController = arrowCtl;
        snailCtl.arrowHeadTransform = head.transform;
        snailCtl.thisRigidbody2D = snail.AddComponent<Rigidbody2D>();
        // The hole is at x = 6, to the right of the snail at the origin, so the rightward shot
        // heads toward it.
        Build.Box("hole", 6, 0, root.transform).GetComponent<Collider2D>().isTrigger = true;
        // The two ladybugs, at (3, 0) and (3, 2), are triggers the snail passes through rather
        // than bounces off.
        Build.Box("buburuza1", 3, 0, root.transform).GetComponent<Collider2D>().isTrigger = true;
        Build.Box("buburuza2", 3, 2, root.transform).GetComponent<Collider2D>().isTrigger = true;
        return level;
    }

    private static GogoneaGolfLevelManager Scene(int lives)
    {
        GogoneaGolfLevelManager game = Build.Add<GogoneaGolfLevelManager>("game");
        game.lifeHUD = Build.Lifes(lives);
        game.pushFX = Build.Clip("push");
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.levels = new[] { Level("level1"), Level("level2") };
        game.replayButton = Build.Box("replay", -6, 4);
        Player.Step();
        // Two frame steps run before the tests read currentLevel.
        Player.Step();
        return game;
    }

    private static Collider2D Part(GogoneaGolfLevelManager game, string name)
    {
        // Searching from currentLevel finds parts only in the copy being played, never in the
        // inactive templates.
        return game.currentLevel.transform.Find(name).GetComponent<Collider2D>();
    }

    /// <summary>Press the snail, pull the pointer back to the left, release: the snail is pushed right.</summary>
    private static Rigidbody2D Shoot(GogoneaGolfLevelManager game)
    {
        Collider2D snail = Part(game, "snail");
        Player.MouseDown(snail.transform.position);
        Player.Step();
        Assert.True(game.currentLevel.transform.Find("arrow").gameObject.activeSelf);
        // Dragging from the snail at (0, 0) to (-2, 0) pulls straight left, so the release pushes
        // along +x with no vertical speed.
        Player.MouseMove(new Vector3(-2, 0, 0));
        Player.Step();
        Player.Step();
        Player.MouseUp();
        Player.Step();
        Assert.False(game.currentLevel.transform.Find("arrow").gameObject.activeSelf);
        Rigidbody2D body = snail.GetComponent<Rigidbody2D>();
        // The 0.01 tolerance allows for floating-point error in the vertical component.
        Assert.True(body.velocity.x > 0 && System.Math.Abs(body.velocity.y) < 0.01f);
        return body;
    }

    [Fact]
    public void HoleTwiceWinsAfterFreeReplay()
    {
        Player.Reset();
        Random.InitState(1);
        GogoneaGolfLevelManager game = Scene(3);
        Assert.Equal("level1(Clone)", game.currentLevel.name);

        // Harmless mistake: replay respawns the level, costing nothing.
        GogoneaGolf first = game.currentLevel;
        // Replay destroys the old level copy and spawns a new one of the same level.
        Player.Click(game.replayButton);
        Assert.True(first == null);
        Assert.Equal("level1(Clone)", game.currentLevel.name);
        Player.Step();

        // A null entry marks the last hole, after which there is no next level to check.
        foreach (string next in new[] { "level2(Clone)", null })
        {
            Rigidbody2D snail = Shoot(game);
            Collider2D hole = Part(game, "hole");
            snail.transform.position = hole.transform.position;
            Player.Touch(snail.GetComponent<Collider2D>(), hole);
            Assert.False(snail.gameObject.activeSelf);
            // Waiting just past levelDelay gives the manager time to move on to the next level or
            // finish.
            Player.Run(game.levelDelay + 0.1f);
            if (next != null)
            {
                Assert.Equal(next, game.currentLevel.name);
            }
        }
        Assert.Equal(new[] { "push", "good", "push", "good" }, Player.Played);
        Assert.Equal(1, game.Result);
        // The replay cost no life: all three remain.
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LadybugsCostLivesLoss()
    {
        Player.Reset();
        Random.InitState(2);
        GogoneaGolfLevelManager game = Scene(2);
        Rigidbody2D snail = Shoot(game);
        Collider2D bug = Part(game, "buburuza1");
        snail.transform.position = bug.transform.position;
        Player.Touch(snail.GetComponent<Collider2D>(), bug);
        Player.Step();
        // The touched ladybug is destroyed, the snail goes back to the origin at rest, and one
        // life is lost (2 to 1).
        Assert.True(bug == null);
        Assert.Equal(Vector3.zero, snail.transform.position);
        Assert.Equal(Vector2.zero, snail.velocity);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Assert.Null(game.Result);

        Shoot(game);
        // The second touch happens without moving the snail; the contact alone is enough.
        Player.Touch(snail.GetComponent<Collider2D>(), Part(game, "buburuza2"));
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "push", "bad", "push", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
