/*
 * Plays one full run of A_PickALettersInSilabes through Player with two words: CASA, which has
 * three circles with two good, and MAR, which has one good circle. The Circles helper builds each
 * word's row of circles under that word's child. The test wires the game's fields, then checks the
 * order of spoken clips in Player.Played, the sprites of tapped circles, the change of word and
 * game.Result.
 */
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class A_PickALettersInSilabesTests
{
    /// <summary>The circles of one word, children of its word child, 2 units apart from x.</summary>
    private static MultiDimensionalGameObjectArray Circles(Transform wordChild, float x, params bool[] good)
    {
        MultiDimensionalGameObjectArray row = new MultiDimensionalGameObjectArray(good.Length);
        for (int i = 0; i < good.Length; i++)
        {
            // Circle i sits at x + 2i, so CASA's circles land at x 0, 2 and 4 and MAR's one circle
            // at 6. The renderer starts with no sprite, and later asserts use that null to tell an
            // untouched circle from a blue one.
            row[i] = Build.Box("circle", x + 2 * i, 0, wordChild);
            row[i].AddComponent<SpriteRenderer>();
            row[i].AddComponent<CircleController>().isGood = good[i];
        }
        return row;
    }

    [Fact]
    public void TappingEveryGoodCircleOfBothWordsWins()
    {
        Player.Reset();
        // A reset Player, a fixed seed and a null chapter give each run the same start, which the
        // asserts need because they name exact clips in order.
        Random.InitState(1);
        ActionList.currentChapter = null;
        ObjectSequence word = Build.Seq("word", 0, 0, "CASA", "MAR");
        MultiDimensionalGameObjectArray casa = Circles(word.transform.GetChild(0), 0, true, true, false);
        MultiDimensionalGameObjectArray mar = Circles(word.transform.GetChild(1), 6, true);
        A_PickALettersInSilabes game = Build.Add<A_PickALettersInSilabes>("game");
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        // The timings below expect the first word to be spoken after 10.5 and by 11.1 of run time,
        // counted from the first step.
        game.cerintaFX = Build.Clip("cerinta", 10f);
        game.speechFX = new[] { Build.Clip("say CASA"), Build.Clip("say MAR") };
        game.goodEffectPrefab = Build.Effect();
        game.blueCircleSprite = Build.Sprite("blue");
        game.picture = Build.Seq("picture", -10, 5, "casa", "mar");
        game.word = word;
        game.wordCircles = new[] { casa, mar };
        game.reListenButton = Build.Box("relisten", -5, -5);
        // Two words are asked, matching the two circle rows, so the run ends on MAR.
        game.toAsk = 2;

        Player.Step();
        Assert.Equal(new[] { "cerinta" }, Player.Played);
        Assert.Equal("CASA", word.CurrentChild.name);
        // Picture child 0 goes with word child 0, CASA.
        Assert.Equal(0u, game.picture.CurrentChildIndex);

        // Taps during the instruction do nothing.
        Player.Click(casa[0]);
        Player.Run(10.5f);
        Assert.Equal(new[] { "cerinta" }, Player.Played);
        Assert.NotEqual("blue", casa[0].GetComponent<SpriteRenderer>().sprite?.name);

        Player.Run(0.6f);
        Assert.Equal(new[] { "cerinta", "say CASA" }, Player.Played);

        // The wrong circle costs one bad sound only; the good ones turn blue.
        Player.Click(casa[2]);
        // The second tap on the same wrong circle adds no second bad, and each good tap adds one
        // good, in tap order.
        Player.Click(casa[2]);
        Player.Click(casa[0]);
        Player.Click(casa[1]);
        Assert.Equal(new[] { "cerinta", "say CASA", "bad", "good", "good" }, Player.Played);
        Assert.Equal("blue", casa[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("blue", casa[1].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(casa[2].GetComponent<SpriteRenderer>().sprite);

        // The last good circle's effect ends: the second word comes and is spoken.
        Player.Run(0.4f);
        // The word has not changed 0.4 after the last good tap, but it has changed by 1.0, when
        // CASA's circles are hidden and MAR is spoken.
        Assert.Equal("CASA", word.CurrentChild.name);
        Player.Run(0.6f);
        Assert.Equal("MAR", word.CurrentChild.name);
        Assert.False(casa[0].activeInHierarchy);
        Assert.Equal("say MAR", Player.Played[Player.Played.Count - 1]);
        Assert.Null(game.Result);

        Player.Click(mar[0]);
        // Result is set on the tap itself, with no wait, and the active scene is already
        // Interface.
        Assert.Equal(1, game.Result);
        Assert.Equal("good", Player.Played[Player.Played.Count - 1]);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }
}
