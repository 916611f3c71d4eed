/*
 * Builds a vine-swinging scene with three ropes, a banana, a crocodile and a following camera,
 * then drives the monkey through jumps, grabs and falls. Scene hangs the monkey on the first vine
 * and steps once before returning. Jump presses Space and checks the release impulse. Grab jumps,
 * moves the monkey onto a vine and reports the touch. Fall jumps and moves the monkey down in two
 * stages so the fall pose and then the crocodile take over. The tests chain these helpers and
 * check parent, pose index, camera, progress bar, clips, lives and Result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MonkeyControllerTests
{
    /// <summary>Three ropes (the last "rope_end"), each with one vine; the monkey holds the first vine; a banana, the crocodile, a following camera.</summary>
    private static MonkeyController Scene(int lives)
    {
        Transform[] vines = new Transform[3];
        string[] ropes = { "rope0", "rope1", "rope_end" };
        for (int i = 0; i < 3; i++)
        {
            // Ropes sit at x 0, 4 and 8 and y 8. Their vines hang at y 6 as trigger colliders, so
            // a touch reports a grab rather than a collision.
            Transform rope = Build.Obj(ropes[i], i * 4, 8).transform;
            vines[i] = Build.Box("liana" + i, i * 4, 6, rope).transform;
            vines[i].GetComponent<Collider2D>().isTrigger = true;
        }
        Transform grab = Build.Obj("grab", 0, 5, vines[0]).transform;
        GameObject monkey = Build.Obj("monkey", 0, 5, vines[0]);
        MonkeyController game = monkey.AddComponent<MonkeyController>();
        game.thisTransform = monkey.transform;
        game.polygonCollider2D = monkey.AddComponent<PolygonCollider2D>();
        game.rigidBody2D = monkey.AddComponent<Rigidbody2D>();
        // Kinematic while hanging; after a grab the test asserts it is kinematic again.
        game.rigidBody2D.isKinematic = true;
        // Pose indices are 0 hold, 1 jump, 2 fall and 3 ghost, which the pose assertions check.
        game.thisSequence = Build.Seq("monkeyPose", 0, 5, "hold", "jump", "fall", "ghost");
        game.thisSequence.transform.parent = monkey.transform;
        game.firstRopeTransform = vines[0];
        game.firstRopeGrabPosition = grab;
        game.ropes = new[] { vines[0].parent, vines[1].parent, vines[2].parent };
        GameObject banana = Build.Box("Banane_litere", 2, 6);
        banana.GetComponent<Collider2D>().isTrigger = true;
        game.banane = new[] { banana };
        game.bananeLitere = new[] { Build.Seq("bananaLetter", 2, 6, "m", "n") };
        game.crocodileTransform = Build.Obj("crocodile", 0, -6).transform;
        game.crocodileLeftJaw = Build.Obj("leftJaw", 0, -6, game.crocodileTransform).transform;
        game.crocodileRightJaw = Build.Obj("rightJaw", 0, -6, game.crocodileTransform).transform;
        game.crocodileRightJaw.rotation = Quaternion.Euler(0, 0, 30);
        game.progressbarFill = Build.Obj("fill").transform;
        CameraFollowMonkey cam = Build.Add<CameraFollowMonkey>("camera");
        cam.monkeyTransform = monkey.transform;
        game.cameraTransform = cam.transform;
        game.lifeHUD = Build.Lifes(lives);
        game.goodEffectPrefab = Build.Effect();
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        Player.Step();
        return game;
    }

    /// <summary>Space: the monkey lets go with the two impulses.</summary>
    private static void Jump(MonkeyController game)
    {
        Player.Key(KeyCode.Space);
        Player.Step();
        Assert.Null(game.transform.parent);
        // Leaving a vine clears the parent and sets the velocity to (2, 7).
        Assert.Equal(new Vector2(2, 7), game.rigidBody2D.velocity);
    }

    private static void Grab(MonkeyController game, string vine)
    {
        Jump(game);
        Collider2D c = GameObject.Find(vine).GetComponent<Collider2D>();
        // The monkey is placed at the vine's x and y 5 before the touch.
        game.transform.position = new Vector3(c.transform.position.x, 5, 0);
        Player.Touch(game.polygonCollider2D, c);
    }

    /// <summary>After a jump the monkey drops below both lines; the crocodile eats it.</summary>
    private static void Fall(MonkeyController game)
    {
        Jump(game);
        game.transform.position = new Vector3(game.transform.position.x, 0, 0);
        Player.Step();
        // At y 0 after a jump the monkey shows pose 2, fall; at y -3 plus 0.7 seconds, the
        // crocodile takes it.
        Assert.Equal(2u, game.thisSequence.CurrentChildIndex);
        game.transform.position = new Vector3(game.transform.position.x, -3, 0);
        Player.Run(0.7f);
    }

    [Fact]
    public void JumpFromVineToVineUntilTheEndRope()
    {
        Player.Reset();
        Random.InitState(1);
        MonkeyController game = Scene(2);
        // A banana gives the good clip and an effect.
        Player.Touch(game.polygonCollider2D, game.banane[0].GetComponent<Collider2D>());
        // The banana touch plays good and spawns a copy of the effect prefab.
        Assert.True(GameObject.Find("effect(Clone)") != null);
        // Harmless: in the air, a vine of the rope it just left is ignored (and Space again does nothing).
        Jump(game);
        Player.Touch(game.polygonCollider2D, GameObject.Find("liana0").GetComponent<Collider2D>());
        Assert.Null(game.transform.parent);
        Grab(game, "liana1");
        Assert.Equal("liana1", game.transform.parent.name);
        Assert.True(game.rigidBody2D.isKinematic);
        Player.Step();
        // The camera follows the monkey to x 4, rope1's x.
        Assert.Equal(4f, game.cameraTransform.position.x);
        Player.Step();
        // With the monkey at x 4, the fill's y scale is expected to be 4 / 50 = 0.08.
        Assert.Equal(4f / 50f, game.progressbarFill.localScale.y);

        // A fall from rope1 costs a life and puts the monkey back on the first vine.
        Fall(game);
        // good for the banana, click for the jump above, none for Grab's Space in the air, then
        // click and bad for Fall's jump and drop.
        Assert.Equal(new[] { "good", "click", "click", "bad" }, Player.Played);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        // Pose 3, ghost, shows while the monkey waits to come back.
        Assert.Equal(3u, game.thisSequence.CurrentChildIndex);
        // After 2.1 seconds it is back on the first vine at (0, 5), holding.
        Player.Run(2.1f);
        Assert.Equal("liana0", game.transform.parent.name);
        Assert.Equal(new Vector3(0, 5, 0), game.transform.position);
        Assert.Equal(0u, game.thisSequence.CurrentChildIndex);
        // rope1, which it fell from, can be grabbed again.
        Grab(game, "liana1");
        Assert.Equal("liana1", game.transform.parent.name);

        Grab(game, "liana2");
        // Grabbing the rope_end vine wins at once; one step later the Interface scene is loaded.
        Assert.Equal(1, game.Result);
        Player.Step();
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void FallingWithTheLastLifeLoses()
    {
        Player.Reset();
        Random.InitState(2);
        MonkeyController game = Scene(1);
        Fall(game);
        Assert.Equal(0, game.Result);
        // With one life, the fall's click and bad are the only clips and the game ends lost.
        Assert.Equal(new[] { "click", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
