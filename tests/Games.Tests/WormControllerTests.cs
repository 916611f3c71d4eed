/*
 * Tests for the worm game, run against a scripted scene. Scene builds the head, four letter
 * circles, an obstacle, effects and a tail-segment prefab, then enables the head. Touch fakes a
 * collision, steps a frame and checks that the touched object was destroyed. Each test resets the
 * harness and seeds Random so the letter choices repeat, then checks sounds, spawned effects, tail
 * following, lives, Result and the scene change.
 */
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WormControllerTests
{
    /// <summary>The worm head, four letter circles (children 0-1 good, 2-4 bad), an obstacle and the tail segment prefab.</summary>
    private static WormController Scene(int lives)
    {
        ObjectSequence[] letters = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            letters[i] = Build.Seq("letter" + i, i * 2, 3, "v", "V", "a", "m", "s");
            letters[i].gameObject.tag = "letter";
            letters[i].gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        }
        GameObject rock = Build.Box("rock", 0, -3);
        rock.tag = "obstacle";
        rock.GetComponent<Collider2D>().isTrigger = true;
        GameObject head = Build.Obj("head");
        head.SetActive(false);
        head.AddComponent<CircleCollider2D>();
        head.AddComponent<Rigidbody2D>().isKinematic = true;
        WormController game = head.AddComponent<WormController>();
        game.letters = letters;
        game.lifeHUD = Build.Lifes(lives);
        game.goodFxSound = Build.Clip("good");
        game.badFxSound = Build.Clip("bad");
        game.goodEffectPrefab = Build.Effect("sparkle");
        game.poofEffectPrefab = Build.Effect("poof");
        GameObject assets = Build.Obj("prefabs");
        // Parenting the template under an inactive object keeps the segment prefab from running as
        // a live tail.
        assets.SetActive(false);
        game.circlePrefab = Build.Obj("segment", 0, 0, assets.transform);
        game.circlePrefab.AddComponent<TailController>();
        head.SetActive(true);
        Player.Step();
        return game;
    }

    private static void Touch(WormController game, GameObject other)
    {
        Player.Touch(game.GetComponent<Collider2D>(), other.GetComponent<Collider2D>());
        Player.Step();
        // Unity's overloaded == reports destroyed objects as null, and Destroy takes effect only
        // after the step.
        Assert.True(other == null);
    }

    [Fact]
    public void GoodLettersGrowTheTail()
    {
        Player.Reset();
        Random.InitState(4);
        WormController game = Scene(2);
        // Children 0-1 count as good. Seed 4 must leave at least one good and one bad letter, or
        // Find returns null.
        ObjectSequence good = System.Array.Find(game.letters, l => l.CurrentChildIndex <= 1);
        ObjectSequence bad = System.Array.Find(game.letters, l => l.CurrentChildIndex > 1);
        Player.MouseMove(new Vector3(3, 0, 0));
        Player.Run(1f);
        Assert.Equal(new Vector3(3, 0, 0), game.transform.position);

        Touch(game, good.gameObject);
        Assert.Equal(new[] { "good" }, Player.Played);
        Assert.True(GameObject.Find("sparkle(Clone)") != null);
        TailController tail = GameObject.Find("segment(Clone)").GetComponent<TailController>();
        Assert.Same(game.transform, tail.followTarget);
        Player.MouseMove(new Vector3(3, 4, 0));
        Player.Run(1f);
        // The tail trails the head at (3,4) by 0.75 on y: 4 - 0.75 = 3.25.
        Assert.Equal(new Vector3(3, 3.25f, 0), tail.transform.position);

        // Harmless: grass with neither tag is ignored; then a bad letter costs a life and goes away in a poof.
        Player.Touch(game.GetComponent<Collider2D>(), Build.Box("grass", 3, 3).GetComponent<Collider2D>());
        Touch(game, bad.gameObject);
        Assert.Equal(new[] { "good", "bad" }, Player.Played);
        Assert.True(GameObject.Find("poof(Clone)") != null);
        // Two starting lives minus one bad letter leaves 1.
        Assert.Equal(1, game.lifeHUD._currentLifes);

        game.EndGame();
        Assert.Equal(1, game.Result);
        Player.Step();
        // Ending the game loads the scene named Interface on the next step.
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnObstacleWithTheLastLifeLoses()
    {
        Player.Reset();
        Random.InitState(2);
        WormController game = Scene(1);
        Touch(game, GameObject.Find("rock"));
        // With one life, hitting the rock plays the bad sound and sets Result to 0.
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
