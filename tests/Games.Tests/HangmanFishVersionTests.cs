/*
 * Plays HangmanFishVersion with letter-button clicks and dart contacts, using the two syllables in
 * Words. Scene builds letter buttons M, A, N and X, syllable and image sequences, a tank sequence
 * with three hidden cracks, an inactive dart template, and for each syllable a row of hidden
 * letter sprites and bubble boxes. Button finds a letter's button by name. The win test pops every
 * bubble of both syllables; the loss test breaks the tank with three wrong letters.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class HangmanFishVersionTests
{
    /// <summary>
    /// The index into Words also indexes the silabe sequence, the image sequence, letterObjects and
    /// balons.
    /// </summary>
    private static readonly string[] Words = { "MA", "ANA" };

    private static HangmanFishVersion Scene()
    {
        HangmanFishVersion game = Build.Add<HangmanFishVersion>("game");
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.popFX = Build.Clip("pop");
        game.goodEffectPrefab = Build.Effect("goodEffect");
        game.breakEffectPrefab = Build.Effect("breakEffect");
        game.popEffectPrefab = Build.Effect("popEffect");
        game.clickEffectPrefab = Build.Effect("clickEffect");
        GameObject assets = Build.Obj("prefabs");
        assets.SetActive(false);
        game.dartPrefab = Build.Box("dart", 0, 0, assets.transform);
        // Darts are triggers, so popping a bubble needs only a trigger contact from the test.
        game.dartPrefab.GetComponent<Collider2D>().isTrigger = true;
        // Each button is a one-child sequence named after its letter; X appears in neither
        // syllable, so it is always wrong.
        game.letters = new[] { "M", "A", "N", "X" }.Select((l, i) => Build.Seq("button" + l, i * 2, -6, l).gameObject).ToArray();
        foreach (GameObject button in game.letters)
        {
            button.AddComponent<BoxCollider2D>();
        }
        game.silabe = Build.Seq("silabe", 0, 6, Words);
        game.silabeImage = Build.Seq("silabeImage", -6, 6, "ma", "ana");
        game.fishTransform = Build.Obj("fish", 6, -3).transform;
        game.fishTank = Build.Seq("tank", 0, 0, "whole", "broken");
        Transform cracks = Build.Obj("cracks").transform;
        game.fishTankCracks = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.fishTankCracks[i] = Build.Obj("crack" + i, i, 0, cracks);
            game.fishTankCracks[i].SetActive(false);
        }
        game.letterObjects = new MultiDimensionalSpriteArray[2];
        game.balons = new MultiDimensionalGameObjectArray[2];
        for (int s = 0; s < 2; s++)
        {
            // Each row is as long as its word: 2 for "MA", 3 for "ANA".
            game.letterObjects[s] = new MultiDimensionalSpriteArray(Words[s].Length);
            game.balons[s] = new MultiDimensionalGameObjectArray(Words[s].Length);
            for (int i = 0; i < Words[s].Length; i++)
            {
                game.letterObjects[s][i] = Build.Seq("letter", i * 2, 2 + s * 2, Words[s][i].ToString());
                // A letter stays hidden until its bubble pops.
                game.letterObjects[s][i].gameObject.SetActive(false);
                game.balons[s][i] = Build.Box("bubble", i * 2, 2 + s * 2);
            }
        }
        Player.Step();
        return game;
    }

    private static GameObject Button(HangmanFishVersion game, char letter)
    {
        return game.letters.First(b => b.name == "button" + letter);
    }

    [Fact]
    public void EverySyllablePoppedWins()
    {
        Player.Reset();
        Random.InitState(3);
        HangmanFishVersion game = Scene();
        for (int round = 0; round < 2; round++)
        {
            int s = (int)game.silabe.CurrentChildIndex;
            // The picture shown always matches the syllable shown.
            Assert.Equal(s, (int)game.silabeImage.CurrentChildIndex);
            if (round == 0)
            {
                // Harmless mistake: a wrong letter cracks the tank once.
                Player.Click(Button(game, 'X'));
                Assert.True(game.fishTankCracks[0].activeSelf);
            }
            // Distinct clicks A only once for "ANA", because one click handles both A's.
            foreach (char c in Words[s].Distinct())
            {
                Player.Click(Button(game, c));
                // A tap while the darts fly is ignored.
                Player.Click(Button(game, 'X'));
                // One dart flies at each bubble of the letter ("ANA": two at the A's).
                for (int i = Words[s].IndexOf(c); i >= 0; i = Words[s].IndexOf(c, i + 1))
                {
                    GameObject dart = GameObject.Find("dart(Clone)");
                    Player.Touch(dart.GetComponent<Collider2D>(), game.balons[s][i].GetComponent<Collider2D>());
                    Player.Step();
                    Assert.True(dart == null);
                    Assert.False(game.balons[s][i].activeSelf);
                    Assert.True(game.letterObjects[s][i].gameObject.activeSelf);
                }
                // No dart remains once every bubble for the letter has popped.
                Assert.Null(GameObject.Find("dart(Clone)"));
                Player.Run(0.5f);
            }
            Assert.Null(game.Result);
            Player.Run(1f);
            // After the syllable is done, the crack from the wrong letter is cleared.
            Assert.False(game.fishTankCracks[0].activeSelf);
        }
        Assert.Equal(1, game.Result);
        // Traced with round 0 on "MA": bad (X), good pop (M), good pop (A), good (syllable done),
        // then good pop pop (A), good pop (N), good for "ANA".
        Assert.Equal("bad good pop good pop good good pop pop good pop good", string.Join(" ", Player.Played));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ThreeWrongLettersBreakTheTankLoss()
    {
        Player.Reset();
        Random.InitState(3);
        HangmanFishVersion game = Scene();
        for (int i = 0; i < 3; i++)
        {
            Player.Click(Button(game, 'X'));
        }
        // The third wrong letter swaps the tank to its broken child and hides the fish, but the
        // result arrives only after a delay.
        Assert.Equal("broken", game.fishTank.CurrentChild.name);
        Assert.False(game.fishTransform.gameObject.activeSelf);
        Assert.Null(game.Result);
        Player.Run(1f);
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad", "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
