/*
 * Tests BearPinball. Scene builds two pads with hitboxes, two spawn points, a hammock with a
 * hidden ripped copy, a trigger zone and a letter circle prefab under an inactive holder.
 * PlayCircles drops each spawned circle into the hammock zone through Player.Touch until Result is
 * set or the ripped hammock shows. One test swings the pads with the mouse and keys, then plays
 * until six good circles tear the hammock; the other loses on its single life.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BearPinballTests
{
    private static BearPinball Scene(int lives)
    {
        BearPinball game = Build.Add<BearPinball>("game");
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        game.goodEffectPrefab = Build.Effect();
        // The circle prefab sits under an inactive holder, out of the scene; its clones run.
        GameObject assets = Build.Obj("prefabs");
        assets.SetActive(false);
        GameObject letter = Build.Obj("Circle_Litere", 0, 0, assets.transform);
        letter.AddComponent<CircleCollider2D>();
        letter.AddComponent<Rigidbody2D>();
        Build.Obj("shadow", 0, 0, letter.transform);
        // The circle's letter sequence holds a to j.
        Build.Seq("letters", 0, 0, "a b c d e f g h i j".Split(' ')).transform.parent = letter.transform;
        game.letterPrefab = letter;
        game.pads = new[] { Build.Obj("padL", -2, -3).transform, Build.Obj("padR", 2, -3).transform };
        game.hitboxes = new[] { Build.Box("hitL", -4, -4), Build.Box("hitR", 4, -4) };
        game.letterSpawnGridPoints = new[] { Build.Obj("spawn0", -1, 5).transform, Build.Obj("spawn1", 1, 5).transform };
        game.supports = new[] { Build.Obj("supportL").transform, Build.Obj("supportR").transform };
        game.hamac = Build.Obj("hamac", 0, -1);
        game.hamacRipped = Build.Obj("hamacRipped", 0, -1);
        game.hamacRipped.SetActive(false);
        game.hamacTriggerZone = Build.Box("zone", 0, 10);
        game.hamacTriggerZone.GetComponent<Collider2D>().isTrigger = true;
        game.hamacTransform = game.hamac.transform;
        Player.Step();
        return game;
    }

    /// <summary>Every 2 s a circle spawns; the oldest one in play falls into the hammock, until the game ends or the hammock tears.</summary>
    private static void PlayCircles(BearPinball game)
    {
        while (game.Result == null && !game.hamacRipped.activeSelf)
        {
            Player.Run(2f);
            // Each circle is found by Unity's clone name for the prefab.
            GameObject circle = GameObject.Find("Circle_Litere(Clone)");
            Player.Touch(game.hamacTriggerZone.GetComponent<Collider2D>(), circle.GetComponent<Collider2D>());
        }
    }

    [Fact]
    public void PadsSwingAndSixGoodCirclesTearTheHammockAndWin()
    {
        Player.Reset();
        Random.InitState(35);
        BearPinball game = Scene(3);
        // DOWN on the left hitbox swings the left pad; its key while it swings is ignored (harmless).
        Player.MouseDown(game.hitboxes[0].transform.position);
        Player.Step();
        Player.MouseUp();
        Player.Key(KeyCode.LeftArrow);
        Player.Step();
        Player.Key(KeyCode.RightArrow);
        Player.Run(1f);
        // The mouse press and the right arrow each play a click, while the left arrow pressed
        // during the swing plays nothing.
        Assert.Equal(new[] { "click", "click" }, Player.Played);
        Assert.Equal(45f, game.pads[0].eulerAngles.z, 2f);
        // eulerAngles run from 0 to 360, so the right pad at -45 degrees reads 315; both readings
        // are within 2 degrees.
        Assert.Equal(315f, game.pads[1].eulerAngles.z, 2f);
        Player.Run(1f);
        // One second later the left pad is back near rest, at 350.
        Assert.Equal(350f, game.pads[0].eulerAngles.z, 2f);

        PlayCircles(game);
        int bad = Player.Played.Count(c => c == "bad");
        Assert.Equal(6, Player.Played.Count(c => c == "good"));
        Assert.Equal(3 - bad, game.lifeHUD._currentLifes);
        // With seed 35 some bad circles come before the sixth good one, and each bad circle costs
        // one life.
        Assert.True(bad > 0);
        Assert.False(game.hamac.activeSelf);
        // The scale that the hammock has after tearing is checked on hamacTransform, which the
        // inactive hammock still carries.
        Assert.Equal(0.75f, game.hamacTransform.localScale.x, 3);
        Assert.Null(game.Result);
        // The win comes when the tearing effect is done.
        Player.Run(1f);
        // Result comes 1 after the tear, and then the scene is Interface.
        Assert.Equal(1, game.Result);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BadCircleOnTheLastLifeLoses()
    {
        Player.Reset();
        Random.InitState(3);
        BearPinball game = Scene(1);
        PlayCircles(game);
        // With one life, the first bad circle ends the game with 0.
        Assert.Equal(0, game.Result);
        Assert.Equal("bad", Player.Played.Last());
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }
}
