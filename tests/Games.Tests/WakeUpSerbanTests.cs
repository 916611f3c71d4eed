/*
 * Plays the Wake Up Serban game. Pressing and holding on a level's blue area grows a circle that
 * falls when it is released. Clicking a bomb removes it and pushes a circle in its zone away, and
 * tipping Serban over wins the level. Level builds one inactive level template, and Scene wires
 * the manager with two templates, a shared circle prefab and a replay button. Circle and Bomb act
 * on the current level. One test wins both levels; the other loses lives to replay and to levels
 * left with Serban upright.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WakeUpSerbanTests
{
    /// <summary>An inactive level: blue area at -3, one bomb (with its trigger zone) at 0, Serban at 4.</summary>
    private static WakeUpSerban Level(string name, GameObject circlePrefab)
    {
        GameObject root = Build.Obj(name);
        root.SetActive(false);
        WakeUpSerban level = root.AddComponent<WakeUpSerban>();
        level.circleToGrowPrefab = circlePrefab;
        level.serbanTransform = Build.Obj("serban", 4, 0, root.transform).transform;
        level.serbanAnimator = level.serbanTransform.gameObject.AddComponent<Animator>();
        level.blueBgController = Build.Box("blue", -3, 0, root.transform).AddComponent<BlueBgController>();
        GameObject bomb = Build.Box("bomb", 0, 0, root.transform);
        bomb.transform.position = new Vector3(0, 0, -1);
        BombController bombCtl = bomb.AddComponent<BombController>();
        bombCtl.mainScript = level;
        GameObject zone = Build.Box("zone", 0, 0, bomb.transform);
        zone.GetComponent<Collider2D>().isTrigger = true;
        // The zone is the bomb's first child, which the winning test fetches with GetChild(0).
        bombCtl.bombChildController = zone.AddComponent<BombChildController>();
        level.bombs = new[] { bomb };
        return level;
    }

    private static WakeUpSerbanLevelManager Scene(int lives)
    {
        GameObject prefabs = Build.Obj("prefabs");
        prefabs.SetActive(false);
        GameObject circle = Build.Obj("circleToGrow", 0, 0, prefabs.transform);
        // The prefab starts kinematic at scale 0.1. Circle later checks that it grew past 0.15 and
        // is no longer kinematic.
        circle.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        circle.AddComponent<Rigidbody2D>().isKinematic = true;
        circle.AddComponent<CircleCollider2D>();
        circle.AddComponent<GrowingCercController>();

        WakeUpSerbanLevelManager game = Build.Add<WakeUpSerbanLevelManager>("game");
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.levels = new[] { Level("level1", circle), Level("level2", circle) };
        game.replayButton = Build.Box("replay", -6, 4);
        // The two steps put the first level in place before the tests read currentLevel.
        Player.Step();
        Player.Step();
        return game;
    }

    /// <summary>Press on the blue area, hold, release: a grown circle that may fall.</summary>
    private static Rigidbody2D Circle(WakeUpSerbanLevelManager game)
    {
        Player.MouseDown(game.currentLevel.blueBgController.transform.position);
        // The 0.2 s hold lets the circle grow before the release.
        Player.Run(0.2f);
        Player.MouseUp();
        Player.Step();
        Rigidbody2D circle = game.currentLevel.GetComponentInChildren<GrowingCercController>().GetComponent<Rigidbody2D>();
        Assert.True(circle.transform.localScale.x > 0.15f);
        Assert.False(circle.isKinematic);
        return circle;
    }

    private static GameObject Bomb(WakeUpSerbanLevelManager game)
    {
        return game.currentLevel.bombs[0];
    }

    [Fact]
    public void SerbanTippedTwiceWins()
    {
        Player.Reset();
        Random.InitState(1);
        WakeUpSerbanLevelManager game = Scene(3);

        // Harmless mistake: a press off the blue area makes no circle.
        Player.MouseDown(new Vector3(-3, 3, 0));
        Player.Step();
        Player.MouseUp();
        Player.Step();
        Assert.Null(game.currentLevel.GetComponentInChildren<GrowingCercController>());

        Rigidbody2D circle = Circle(game);
        GameObject bomb = Bomb(game);
        // The circle is put into the bomb's trigger zone before the click, so the click pushes it
        // left, away from the bomb at x = 0.
        Player.Touch(circle.GetComponent<Collider2D>(), bomb.transform.GetChild(0).GetComponent<Collider2D>());
        Player.Click(bomb);
        Assert.True(bomb == null);
        Assert.True(circle.velocity.x < 0);

        foreach (string next in new[] { "level2(Clone)", null })
        {
            Transform serban = game.currentLevel.serbanTransform;
            // Tilting Serban to 70 degrees counts as tipped: after a step the scared_serban state
            // plays. After levelDelay plus 0.1 s the next level, a level2 clone, is current; after
            // the last level the Interface scene is active.
            serban.rotation = Quaternion.Euler(0, 0, 70);
            Player.Step();
            Assert.Equal("scared_serban", serban.GetComponent<Animator>().lastPlayedState);
            Player.Run(game.levelDelay + 0.1f);
            if (next != null)
            {
                Assert.Equal(next, game.currentLevel.name);
            }
        }
        Assert.Equal(new[] { "good", "good" }, Player.Played);
        Assert.Equal(1, game.Result);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void RestingCirclesAndReplayCostLivesLoss()
    {
        Player.Reset();
        Random.InitState(2);
        WakeUpSerbanLevelManager game = Scene(3);
        WakeUpSerban first = game.currentLevel;
        // Replay removes the current level at once and costs one life.
        Player.Click(game.replayButton);
        Assert.True(first == null);
        Assert.Equal(2, game.lifeHUD._currentLifes);

        // All bombs used, the circles at rest, Serban upright: a life, and the level again.
        first = game.currentLevel;
        Circle(game);
        // The only bomb is clicked with no circle in its zone, so Serban stays upright. 1.1 s
        // later a life is gone, and after levelDelay a fresh level1 clone replaces the level.
        Player.Click(Bomb(game));
        Player.Run(1.1f);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Player.Run(game.levelDelay);
        Assert.True(first == null);
        Assert.Equal("level1(Clone)", game.currentLevel.name);

        // On the last life the same outcome ends the game at Result 0. The three bad sounds come
        // from the replay and the two failed levels.
        Player.Click(Bomb(game));
        Player.Run(1.1f);
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad", "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
