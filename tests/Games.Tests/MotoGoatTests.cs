/*
 * Builds a goat-on-a-motorbike scene and plays it through the Player helper: push, jump, pick up,
 * crash and respawn, and finish. Scene connects the body, two wheels, the head with its two
 * waypoints and a follower camera, then steps once. Head returns the head's trigger, and Thing
 * makes a trigger box named and tagged as the game expects, far below at y -40. The tests check
 * velocities, positions, clips, lives and Result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MotoGoatTests
{
    /// <summary>The moto body (MotoGoat), two wheels, the goat's head with two waypoints, and a follower camera.</summary>
    private static MotoGoat Scene(int lives)
    {
        GameObject body = Build.Box("moto");
        MotoGoat game = body.AddComponent<MotoGoat>();
        game.motoRigidbody2D = body.AddComponent<Rigidbody2D>();
        game.wheelRigidBodies = new Rigidbody2D[2];
        for (int i = 0; i < 2; i++)
        {
            // Wheels sit at x -0.5 and 0.5, half a unit below the body.
            MotoWheelController wheel = Build.Add<MotoWheelController>("wheel" + i, i - 0.5f, -0.5f);
            wheel.motoGoatScript = game;
            wheel.wheelRigidbody2D = game.wheelRigidBodies[i] = wheel.gameObject.AddComponent<Rigidbody2D>();
        }
        game.lifeHUD = Build.Lifes(lives);
        game.goodEffectPrefab = Build.Effect();
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        GoatHeadController goat = Build.Add<GoatHeadController>("head", 0.5f, 1);
        goat.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        goat.motoGoatScript = game;
        goat.motoRigidbody2D = game.motoRigidbody2D;
        // The second waypoint at (20, 2) is where the moto is expected to come back after a crash
        // past it.
        goat.wayGridPoints = new[] { Build.Obj("Waypoint_0").transform, Build.Obj("Waypoint_1", 20, 2).transform };
        Build.Add<GoatFollower>("camera", -3, 0).motoTransform = body.transform;
        Player.Step();
        return game;
    }

    private static Collider2D Head()
    {
        return GameObject.Find("head").GetComponent<Collider2D>();
    }

    private static Collider2D Thing(string name, string tag = "Untagged")
    {
        GameObject go = Build.Box(name, 0, -40);
        go.tag = tag;
        Collider2D c = go.GetComponent<Collider2D>();
        c.isTrigger = true;
        return c;
    }

    [Fact]
    public void PushJumpCabbageCrashAndRightWallWin()
    {
        Player.Reset();
        Random.InitState(1);
        MotoGoat game = Scene(3);
        Collider2D moto = game.GetComponent<Collider2D>();
        // Holding the mouse for half a second gives the moto a forward speed.
        Player.MouseDown(new Vector3(0, 30, 0));
        Player.Run(0.5f);
        Assert.True(game.motoRigidbody2D.velocity.x > 0);
        Player.Key(KeyCode.Space);
        Player.Step();
        Assert.Equal(new[] { "click", "click" }, Player.Played);
        // The jump sets the wheels' upward velocity to 10.
        Assert.Equal(10f, game.wheelRigidBodies[0].velocity.y);
        game.transform.position = new Vector3(15, 0, 0);
        Player.Step();
        // The camera starts 3 units behind the moto, so the moto at x 15 puts it at 12.
        Assert.Equal(12f, GameObject.Find("camera").transform.position.x);

        Collider2D cabbage = Thing("cabbage");
        Player.Touch(moto, cabbage);
        Player.Step();
        // The cabbage object is destroyed, so Unity's equality check treats it as null; the pickup
        // plays good.
        Assert.True(cabbage == null);
        Assert.Equal("good", Player.Played[2]);

        // Harmless mistake: the head hits the ground after passing Waypoint_1; the moto comes back upright there.
        Player.Touch(Head(), Thing("Waypoint_1"));
        game.transform.rotation = Quaternion.Euler(0, 0, 120);
        // The head touching a ground-tagged trigger while tilted 120 degrees stops the moto, plays
        // bad and costs a life, 3 to 2.
        Player.Touch(Head(), Thing("ground", "ground"));
        Assert.Equal(Vector2.zero, game.motoRigidbody2D.velocity);
        Assert.Equal("bad", Player.Played[3]);
        Assert.Equal(2, game.lifeHUD._currentLifes);
        Player.Key(KeyCode.Space);
        // Space during the crash adds no clip. About a second later the moto is upright at the
        // waypoint and moving again.
        Player.Run(1.05f);
        Assert.Equal(4, Player.Played.Count);
        Assert.Equal(new Vector3(20, 2, 0), game.transform.position);
        Assert.Equal(Quaternion.identity, game.transform.rotation);
        Assert.True(game.motoRigidbody2D.velocity.x > 0);

        // Reaching the right wall wins, stops the body and the wheels and plays no clip; the next
        // step loads Interface.
        Player.Touch(moto, Thing("rightWall"));
        Assert.Equal(1, game.Result);
        Assert.Equal(Vector2.zero, game.motoRigidbody2D.velocity);
        Assert.Equal(Vector2.zero, game.wheelRigidBodies[0].velocity);
        Assert.Equal(4, Player.Played.Count);
        Player.Step();
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void HeadOnTheGroundWithTheLastLifeLoses()
    {
        Player.Reset();
        Random.InitState(2);
        MotoGoat game = Scene(1);
        Player.Touch(Head(), Thing("ground", "ground"));
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
