/*
 * Plays a nut-catching game in which one nut at a time blinks and the player clicks it. Scene
 * lines up four nuts at x 0, 2, 4 and 6, each showing one of n, N, a or b, and steps twice.
 * Blinking finds the nut at the blink marker's position, and ShowsN reads its letter. CatchEach
 * clicks each blinking nut in turn until Result is set and records whether it showed n or N. The
 * tests compare those records with the clips, lives and Result.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class N_CatchNutsTests
{
    /// <summary>Four nuts (two will show n/N) on a row; each nut is its letter sequence.</summary>
    private static N_CatchNuts Scene(int lives)
    {
        N_CatchNuts game = Build.Add<N_CatchNuts>("game");
        game.nutSequences = new ObjectSequence[4];
        game.nuts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            ObjectSequence nut = Build.Seq("nut" + i, i * 2, 0, "n", "N", "a", "b");
            foreach (Transform letter in nut.transform)
            {
                letter.gameObject.AddComponent<SpriteRenderer>();
            }
            nut.gameObject.AddComponent<SpriteRenderer>();
            nut.gameObject.AddComponent<BoxCollider2D>();
            game.nutSequences[i] = nut;
            game.nuts[i] = nut.gameObject;
        }
        // Two of the nuts are set to show n or N; catching both wins.
        game.numberOfNLetters = 2;
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.goodEffectPrefab = Build.Effect();
        game.blinkNut = Build.Obj("blink");
        game.spiderTransform = Build.Obj("spider original", 0, 6).transform;
        game.spiderAnimator = game.spiderTransform.gameObject.AddComponent<Animator>();
        game.basketTransform = Build.Obj("basket", 4, -4).transform;
        game.middleFlyTransform = Build.Obj("middle", 4, 2).transform;
        Player.Step();
        Player.Step();
        return game;
    }

    private static int Blinking(N_CatchNuts game)
    {
        // The blinking nut is the one whose position equals the marker's exactly; -1 means no nut
        // matches.
        return System.Array.FindIndex(game.nuts, n => n.transform.position == game.blinkNut.transform.position);
    }

    private static bool ShowsN(N_CatchNuts game, int i)
    {
        return game.nutSequences[i].CurrentChild.name.ToUpper() == "N";
    }

    /// <summary>DOWN on every nut as it blinks; returns whether each showed n/N.</summary>
    private static List<bool> CatchEach(N_CatchNuts game)
    {
        List<bool> goods = new List<bool>();
        while (game.Result == null)
        {
            int k = Blinking(game);
            goods.Add(ShowsN(game, k));
            Player.Click(game.nuts[k]);
            Player.Run(2f);
            // After 2 seconds a caught nut has flown off and been hidden, unless that catch ended
            // the game.
            Assert.True(game.Result != null || !game.nutSequences[k].gameObject.activeSelf);
        }
        return goods;
    }

    [Fact]
    public void BlinkingNNutsFlyToTheBasketWrongOnesCostALife()
    {
        Player.Reset();
        Random.InitState(4);
        N_CatchNuts game = Scene(3);
        // Harmless mistake: DOWN on a nut that isn't blinking is ignored.
        Player.Click(game.nuts[(Blinking(game) + 1) % 4]);
        Assert.Empty(Player.Played);
        List<bool> goods = CatchEach(game);
        Assert.Equal(1, game.Result);
        Assert.Equal(2, goods.FindAll(g => g).Count);
        // One wrong nut; the win comes with the second n/N, before the last nut blinks.
        Assert.Equal(3, goods.Count);
        Assert.Single(game.nuts, n => n.activeSelf);
        Assert.Equal(2, game.lifeHUD._currentLifes);
        Assert.Equal(goods.ConvertAll(g => g ? "good" : "bad"), Player.Played);
        // After the win the spider's last played state is idle_spider.
        Assert.Equal("idle_spider", game.spiderAnimator.lastPlayedState);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WrongNutWithTheLastLifeLoses()
    {
        Player.Reset();
        Random.InitState(5);
        N_CatchNuts game = Scene(1);
        List<bool> goods = CatchEach(game);
        Assert.Equal(0, game.Result);
        // The final catch showed a wrong letter and took the last life.
        Assert.False(goods[goods.Count - 1]);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }
}
