/*
 * Plays FlyingMouseGame through clicks, placed positions and trigger contacts, and checks sounds,
 * lift count, camera, result and scene change. Scene builds a kinematic mouse parented to a
 * launcher, an arrow with an aim child, a disabled follower camera, three egg sequences with
 * trigger colliders, and three lift arrows of which arrowsLit start active. Click presses and
 * releases at a fixed point. Lifts counts the active arrows, which the tests treat as the number
 * of jumps left.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlyingMouseGameTests
{
    private static FlyingMouseGame Scene(int arrowsLit)
    {
        FlyingMouseGame game = Build.Add<FlyingMouseGame>("game");
        game.clickFX = Build.Clip("click");
        game.collectFX = Build.Clip("collect");
        game.badFX = Build.Clip("bad");
        Transform launcher = Build.Obj("launcher", -5, 0).transform;
        game.arrow = Build.Obj("arrow", -5, 0, launcher).transform;
        Build.Obj("aim", -4, 1, game.arrow);
        game.mouse = Build.Box("mouse", -5, 0, launcher).AddComponent<Rigidbody2D>();
        game.mouse.isKinematic = true;
        game.liftArrows = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.liftArrows[i] = Build.Obj("liftArrow" + i);
            game.liftArrows[i].SetActive(i < arrowsLit);
        }
        game.liftEggs = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            // Each egg shows two "good" and two "bad" children; the tests choose eggs by this name
            // prefix.
            game.liftEggs[i] = Build.Seq("Ou" + i, 3 * i, 2, "good0", "good1", "bad2", "bad3");
            game.liftEggs[i].gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        game.followerCam = Build.Add<FollowerCam>("camera", -5, 0);
        // The camera stays off until launch; the first click must enable it.
        game.followerCam.enabled = false;
        game.followerCam.target = game.mouse.transform;
        game.followerCam.minY = -10;
        game.greenBar = Build.Obj("greenBar").transform;
        // Putting the mouse at x = 100 is what makes the win test end the game.
        game.endX = 100;
        Player.Step();
        return game;
    }

    private static void Click()
    {
        // The press lands at (0, -8), away from the scene objects, so the tests treat it as a
        // click anywhere.
        Player.MouseDown(new Vector3(0, -8, 0));
        Player.Step();
        Player.MouseUp();
        Player.Step();
    }

    private static int Lifts(FlyingMouseGame game)
    {
        // With Scene(1) this starts at 1 and counts every lit arrow.
        return game.liftArrows.Count(a => a.activeSelf);
    }

    [Fact]
    public void LaunchCollectLiftAndReachTheEndWins()
    {
        Player.Reset();
        Random.InitState(3);
        FlyingMouseGame game = Scene(1);
        Click();
        // The first click launches: the body turns dynamic, leaves the launcher and moves upward,
        // and no sound plays.
        Assert.False(game.mouse.isKinematic);
        Assert.Null(game.mouse.transform.parent);
        Assert.True(game.followerCam.enabled);
        Assert.True(game.mouse.velocity.y > 0);
        Assert.Empty(Player.Played);
        game.mouse.transform.position = new Vector3(10, 1, 0);
        Player.Step();
        // The camera follows the mouse to (10, 1) and keeps z = -10.
        Assert.Equal(new Vector3(10, 1, -10), game.followerCam.transform.position);

        // Harmless mistake: a bad egg only sounds bad; a good one lights one more lift arrow.
        Collider2D mouse = game.mouse.GetComponent<Collider2D>();
        Player.Touch(mouse, game.liftEggs.First(e => !e.CurrentChild.name.Contains("good")).GetComponent<Collider2D>());
        // The bad egg gave a sound but left the lift count at 1.
        Assert.Equal(1, Lifts(game));
        Player.Touch(mouse, game.liftEggs.First(e => e.CurrentChild.name.Contains("good")).GetComponent<Collider2D>());
        Assert.Equal(new[] { "bad", "collect" }, Player.Played);
        Assert.Equal(2, Lifts(game));

        // Falling, a click spends a lift arrow on a jump.
        game.mouse.velocity = new Vector2(11, -3);
        Click();
        Assert.Equal(1, Lifts(game));
        Assert.Equal("click", Player.Played.Last());
        // After the jump, vertical speed is 0.3 even though the mouse was falling at -3.
        Assert.Equal(0.3f, game.mouse.velocity.y, 4);

        game.mouse.transform.position = new Vector3(100, 1, 0);
        Player.Step();
        Assert.Equal(1, game.Result);
        Assert.True(game.mouse.isKinematic);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void DropsSpendTheLiftsThenTheLastDropLoses()
    {
        Player.Reset();
        Random.InitState(1);
        FlyingMouseGame game = Scene(1);
        Click();
        // Falling fast at y = -4 counts as a drop: it plays "bad" and uses up the only lift, but
        // the game continues.
        game.mouse.velocity = new Vector2(11, -5);
        game.mouse.transform.position = new Vector3(5, -4, 0);
        Player.Step();
        Assert.Equal(new[] { "click", "bad" }, Player.Played);
        Assert.Equal(0, Lifts(game));
        Assert.Null(game.Result);
        // With no lift arrow left a click does nothing.
        Click();
        // Still two sounds, so the click with no lifts left played nothing.
        Assert.Equal(2, Player.Played.Count);

        // The mouse goes back up to (8, 0) for one frame before the second drop.
        game.mouse.transform.position = new Vector3(8, 0, 0);
        Player.Step();
        game.mouse.velocity = new Vector2(11, -5);
        game.mouse.transform.position = new Vector3(12, -4, 0);
        Player.Step();
        Assert.Equal(new[] { "click", "bad", "click", "bad" }, Player.Played);
        Assert.Equal(0, game.Result);
        // After the losing drop the mouse object is destroyed, and the scene changes just as on a
        // win.
        Assert.True(game.mouse == null);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }
}
