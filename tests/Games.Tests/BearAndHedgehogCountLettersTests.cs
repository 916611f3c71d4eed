/*
 * Tests BearAndHedgehogCountLetters, where the bear answers the number of M letters and the
 * hedgehog the number of A letters in the shown word. Scene gives each animal a clickable mouth,
 * four answer circles showing 0 to 3, and a two-digit counter for its running total. Count gets
 * the true answer from the current word's name. Opening a mouth, tapping the right circle and
 * waiting lets the other animal go, and the run ends on Result.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class BearAndHedgehogCountLettersTests
{
    private static ObjectSequence[] Circles(string name, float y)
    {
        ObjectSequence[] circles = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            circles[i] = Build.Seq(name + i, i * 2, y, "0", "1", "2", "3");
            circles[i].gameObject.AddComponent<BoxCollider2D>();
            // Circle i shows digit i, so clicking circles[n] answers n.
            circles[i].setCurrentChildIndex(i);
        }
        return circles;
    }

    private static MultiDimensionalSpriteArray Digits(string name)
    {
        MultiDimensionalSpriteArray digits = new MultiDimensionalSpriteArray(2);
        string[] names = Enumerable.Range(0, 10).Select(d => d.ToString()).ToArray();
        // Tens and units digits sit side by side at y 8, each showing 0 to 9.
        digits[0] = Build.Seq(name + "Tens", 0, 8, names);
        digits[1] = Build.Seq(name + "Units", 1, 8, names);
        return digits;
    }

    private static BearAndHedgehogCountLetters Scene(int toAsk, int lives, params string[] words)
    {
        BearAndHedgehogCountLetters game = Build.Add<BearAndHedgehogCountLetters>("game");
        game.toAsk = toAsk;
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        game.goodEffectPrefab = Build.Effect();
        game.word = Build.Seq("word", 0, 6, words);
        game.mouths = new[] { Build.Seq("bearMouth", -5, 0, "m"), Build.Seq("hogMouth", 5, 0, "m") };
        foreach (ObjectSequence mouth in game.mouths)
        {
            mouth.gameObject.AddComponent<BoxCollider2D>();
        }
        game.bearCircles = Circles("bear", -2);
        game.hedgehogCircles = Circles("hog", -4);
        game.numbers = new[] { Digits("bear"), Digits("hog") };
        Player.Step();
        return game;
    }

    private static int Count(BearAndHedgehogCountLetters game, char letter)
    {
        // Splitting on the letter gives one more part than there are letters: "MAMA".Split('M')
        // gives "", "A" and "A", so the count is 2.
        return game.word.CurrentChild.name.Split(letter).Length - 1;
    }

    [Fact]
    public void BothAnimalsCountedForEveryWordWin()
    {
        Player.Reset();
        Random.InitState(4);
        BearAndHedgehogCountLetters game = Scene(2, 3, "MAMA", "MAA");
        int bearSum = 0, hogSum = 0;
        for (int round = 0; round < 2; round++)
        {
            int m = Count(game, 'M'), a = Count(game, 'A');
            bearSum += m;
            hogSum += a;
            Player.Click(game.mouths[0].gameObject);
            Player.Run(0.35f);
            Assert.Equal(Vector3.one, game.bearCircles[0].transform.localScale);
            // Harmless mistake: the hedgehog can't open while the bear's circles are open.
            Player.Click(game.mouths[1].gameObject);
            Player.Run(0.35f);
            // The bear's circles opened fully after 0.35, but the hedgehog's stay at zero scale
            // while the bear's are open.
            Assert.Equal(Vector3.zero, game.hedgehogCircles[0].transform.localScale);
            Player.Click(game.bearCircles[m].gameObject);
            Assert.Equal(bearSum % 10, (int)game.numbers[0][1].CurrentChildIndex);
            // The units digit shows the running total mod 10, and the tens digit stays hidden
            // while the total is below 10, as it is here with at most 2 per word.
            Assert.False(game.numbers[0][0].gameObject.activeSelf);
            Player.Run(0.6f);
            Assert.Equal(Vector3.zero, game.bearCircles[m].transform.localScale);
            Player.Click(game.mouths[1].gameObject);
            Player.Run(0.35f);
            Player.Click(game.hedgehogCircles[a].gameObject);
            Assert.Equal(hogSum % 10, (int)game.numbers[1][1].CurrentChildIndex);
            Assert.Null(game.Result);
            Player.Run(0.6f);
        }
        Assert.Equal(1, game.Result);
        string round1 = "click click good click good";
        // Each round plays click, click, good, click, good, so the ignored hedgehog mouth still
        // plays its click.
        Assert.Equal(round1 + " " + round1, string.Join(" ", Player.Played));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WrongCirclesCostLivesLoss()
    {
        Player.Reset();
        Random.InitState(4);
        // Seven words to ask but only one word given, so the round never ends before the lives do;
        // MAMA has 2 A letters, so circles 0 and 3 are wrong.
        BearAndHedgehogCountLetters game = Scene(7, 2, "MAMA");
        Player.Click(game.mouths[1].gameObject);
        Player.Run(0.35f);
        Player.Click(game.hedgehogCircles[0].gameObject);
        Player.Click(game.hedgehogCircles[0].gameObject);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Player.Click(game.hedgehogCircles[3].gameObject);
        Assert.Equal(0, game.Result);
        // The repeated tap on circle 0 costs one life and one bad only, and the tap on circle 3
        // takes the last life.
        Assert.Equal(new[] { "click", "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
