/*
 * Drives the volcano game through its rounds, each of which shows an image under each of three
 * volcanoes. If time runs out the volcano with the good image erupts, a bad pick costs a life, and
 * a good pick sends the eagle to stop that volcano. Scene wires the game and runs it 0.6 s before
 * returning it. Good returns the first volcano whose image index is in 0..12.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class StopVolcanoEruptionsTests
{
    /// <summary>Three volcanoes, each with its smoke, eruption and image (children 0..12 good, 13..14 bad); the eagle with its rock.</summary>
    private static StopVolcanoEruptions Scene(int lives)
    {
        StopVolcanoEruptions game = Build.Add<StopVolcanoEruptions>("game");
        string[] pictures = new string[15];
        for (int i = 0; i < 15; i++)
        {
            // The names are good0..good12, bad13 and bad14; Good looks only at the index.
            pictures[i] = (i <= 12 ? "good" : "bad") + i;
        }
        game.volcanoImages = new ObjectSequence[3];
        game.volcanoSmokes = new GameObject[3];
        game.volcanoEruptions = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.volcanoImages[i] = Build.Seq("image" + i, i * 3, -6, pictures);
            game.volcanoImages[i].gameObject.AddComponent<BoxCollider2D>();
            game.volcanoSmokes[i] = Build.Obj("smoke" + i, i * 3, 0);
            game.volcanoEruptions[i] = Build.Obj("eruption" + i, i * 3, 0);
            game.volcanoEruptions[i].SetActive(false);
        }
        game.eagleTransform = Build.Obj("eagle", 10, 3).transform;
        game.eagleRock = Build.Obj("rock", 10, 2.5f, game.eagleTransform).transform;
        game.volcanoTopPosition = Build.Obj("top").transform;
        game.goodEffectPrefab = Build.Effect();
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.flyFX = Build.Clip("fly", 5);
        game.lifeHUD = Build.Lifes(lives);
        // toAsk is 2, and the winning test gets its result only after the second round.
        game.toAsk = 2;
        Player.Step();
        Player.Run(0.6f);
        return game;
    }

    private static int Good(StopVolcanoEruptions game)
    {
        return System.Array.FindIndex(game.volcanoImages, s => s.CurrentChildIndex <= 12);
    }

    [Fact]
    public void TheEagleStopsTheVolcanoOfTheGoodImage()
    {
        Player.Reset();
        Random.InitState(1);
        StopVolcanoEruptions game = Scene(2);
        // Round 1 times out: the good image's volcano erupts, no life is lost.
        int good = Good(game);
        Player.Run(6f);
        Assert.True(game.volcanoEruptions[good].activeSelf);
        Assert.False(game.volcanoSmokes[good].activeSelf);
        Assert.Empty(Player.Played);
        Assert.Equal(2, game.lifeHUD._currentLifes);
        // Another 5.6 s ends the eruption and brings new images, so Good is recomputed.
        Player.Run(5.6f);
        Assert.False(game.volcanoEruptions[good].activeSelf);

        // Harmless mistake: a bad image costs a life once; a second DOWN on it is ignored.
        good = Good(game);
        // (good + 1) % 3 names one of the other two volcanoes, which carries a bad image.
        GameObject bad = game.volcanoImages[(good + 1) % 3].gameObject;
        Player.Click(bad);
        Player.Click(bad);
        Assert.Equal(new[] { "bad" }, Player.Played);
        Assert.Equal(1, game.lifeHUD._currentLifes);

        Player.Click(game.volcanoImages[good].gameObject);
        // The good and fly sounds play right on the click.
        Assert.Equal(new[] { "bad", "good", "fly" }, Player.Played);
        // After 2.3 s the smoke is off, the eagle is at x = -11 and there is no result yet; 0.7 s
        // later Result is 1.
        Player.Run(2.3f);
        Assert.False(game.volcanoSmokes[good].activeSelf);
        Assert.Equal(-11f, game.eagleTransform.position.x, 3);
        Assert.Null(game.Result);
        Player.Run(0.7f);
        Assert.Equal(1, game.Result);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ABadImageWithTheLastLifeLoses()
    {
        Player.Reset();
        Random.InitState(2);
        StopVolcanoEruptions game = Scene(1);
        // (Good + 2) % 3 is a bad volcano. With one life, that pick ends the game at Result 0.
        Player.Click(game.volcanoImages[(Good(game) + 2) % 3].gameObject);
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
