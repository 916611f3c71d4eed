/*
 * Drives BirdieControler through two scripted games built entirely in code. Scene assigns every
 * field the component reads while the insect is inactive, then activates it and steps once. The
 * first test taps to lift the insect and lets the background tween end, which calls doneGame and
 * brings a win. The second lets the insect touch the stork line and then an obstacle, checking
 * lives, sounds and a loss. Both tests reset Player and seed Random with 1, so the exact positions
 * they assert depend on that seed.
 */
using DG.Tweening;
using EduUtils.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BirdieControlerTests
{
    /// <summary>
    /// Builds the scene with the given number of lives and returns the component; both tests call
    /// Player.Reset and Random.InitState before it.
    /// </summary>
    private static BirdieControler Scene(int lives)
    {
        // Awake reads the lines and the stork and frog, so the insect wakes once they are set.
        GameObject insect = Build.Box("insect");
        // Inactive until the end of Scene so no component callback runs on half-assigned fields.
        insect.SetActive(false);
        insect.AddComponent<Rigidbody2D>();
        BirdieControler game = insect.AddComponent<BirdieControler>();
        game.thisAnimator = insect.AddComponent<Animator>();
        game.lifeHUD = Build.Lifes(lives);
        game.goodFxSound = Build.Clip("tap");
        game.badFxSound = Build.Clip("bad");
        game.eatenFxSound = Build.Clip("eaten");
        game.badEffectPrefab = Build.Obj("badEffect", 0, 20);
        game.lines = new[] { Build.Box("storkLine", 0, 6) };
        // The background scroll; its end is wired to doneGame, as in the scene.
        DOTweenAnimation bg = Build.Add<DOTweenAnimation>("background");
        bg.endValueV3 = new Vector3(-30, 0, 0);
        // A 10 s linear scroll matches the Player.Run(10f) in the first test, after which the
        // landing state is expected.
        bg.duration = 10;
        bg.easeType = Ease.Linear;
        bg.onComplete.AddListener(game.doneGame);
        game.bgMoveAnimation = bg;
        game.storkTransform = Build.Obj("stork", 0, 10).transform;
        game.storkMouthTransforms = new[] { Build.Obj("beakTop", 0, 10).transform, Build.Obj("beakBottom", 0, 10).transform };
        game.storkDownPosition = Build.Obj("storkDown", 0, 3).transform;
        game.frogTransform = Build.Obj("frog", 0, -10).transform;
        game.frogAnimator = game.frogTransform.gameObject.AddComponent<Animator>();
        game.frogUpPosition = Build.Obj("frogUp", 0, -4).transform;
        // A close button at (6,4); the first test presses here to show that such a press gives no
        // lift.
        Build.Box("close", 6, 4).AddComponent<GameCloseButton>();
        insect.SetActive(true);
        // One step after activation so initialisation has run before the caller acts.
        Player.Step();
        return game;
    }

    [Fact]
    public void TapsLiftAndTheScrollEndLandsAndWins()
    {
        Player.Reset();
        Random.InitState(1);
        BirdieControler game = Scene(3);
        Rigidbody2D body = game.GetComponent<Rigidbody2D>();
        Transform insect = game.transform;
        // A press away from the close button plays tap and gives the body an upward velocity of
        // 0.04, checked to four decimals.
        Player.MouseDown(new Vector3(-4, 0, 0));
        Player.Step();
        Player.MouseUp();
        Assert.Equal(new[] { "tap" }, Player.Played);
        Assert.Equal(0.04f, body.velocity.y, 4);
        // Harmless mistake: a press on the close button (slid off before release) taps but gives no lift.
        Player.MouseDown(new Vector3(6, 4, 0));
        Player.Step();
        Player.MouseMove(new Vector3(-4, 0, 0));
        Player.MouseUp();
        Player.Step();
        Assert.Equal(new[] { "tap", "tap" }, Player.Played);
        // Still 0.04: the press that began on the close button added no lift.
        Assert.Equal(0.04f, body.velocity.y, 4);

        // Ten seconds is the tween duration, so the landing animation has started but Result is
        // still unset.
        Player.Run(10f);
        Assert.Equal("landing_carabus", game.thisAnimator.lastPlayedState);
        Assert.Null(game.Result);
        // Two more seconds let the landing finish; the final position is exact only for seed 1.
        Player.Run(2f);
        Assert.Equal(1, game.Result);
        Assert.Equal(new Vector3(9.552136f, 7.609184f, 0), insect.position);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void StorkEatsTheInsectThenAnObstacleTakesTheLastLife()
    {
        Player.Reset();
        Random.InitState(1);
        BirdieControler game = Scene(2);
        Collider2D insect = game.GetComponent<Collider2D>();
        Transform bg = game.bgMoveAnimation.transform;
        float bgX = bg.position.x;
        // Touching the stork line freezes the background, and within 1 s the stork comes down to
        // storkDown's y of 3.
        Player.Touch(insect, game.lines[0].GetComponent<Collider2D>());
        Player.Run(1f);
        Assert.Equal(bgX, bg.position.x);
        Assert.Equal(3, game.storkTransform.position.y, 3);
        // By 1.2 s the insect is hidden and one of two lives is gone; a second later it is back
        // and play goes on.
        Player.Run(0.2f);
        Assert.False(game.gameObject.activeSelf);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Player.Run(1f);
        Assert.True(game.gameObject.activeSelf);
        Assert.Null(game.Result);

        // A trigger box at x 1 acts as an obstacle; with one life left, touching it destroys it,
        // plays bad after eaten and sets Result to 0.
        GameObject obstacle = Build.Box("obstacle", 1, 0);
        obstacle.GetComponent<Collider2D>().isTrigger = true;
        Player.Touch(insect, obstacle.GetComponent<Collider2D>());
        Player.Step();
        Assert.True(obstacle == null);
        Assert.Equal(new[] { "eaten", "bad" }, Player.Played);
        Assert.Equal(0, game.Result);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }
}
