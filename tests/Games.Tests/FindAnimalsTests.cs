/*
 * Drives FindAnimals through simulated mouse presses and checks its result, sounds, lives and
 * cursor. Scene builds five slots, each showing one animal out of a sequence of twelve, and steps
 * one frame. Shown splits the displayed animals by name, and Down presses and releases on one of
 * them. Each test first resets Player and seeds Random, so the animals on show are the same on
 * every run.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FindAnimalsTests
{
    private static FindAnimals Scene(int lives)
    {
        FindAnimals game = Build.Add<FindAnimals>("game");
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.goodEffectPrefab = Build.Effect();
        game.cursor = Build.Obj("cursor").transform;
        game.mainCamera = Camera.main;
        Transform hideout = Build.Obj("hideout", 0, 8).transform;
        game.animals = new ObjectSequence[5];
        for (int s = 0; s < 5; s++)
        {
            // Ten names start with "good" (good0 to good9) and two with "bad" (bad10, bad11);
            // Shown relies on this prefix to tell the two kinds apart.
            string[] names = Enumerable.Range(0, 12).Select(i => (i < 10 ? "good" : "bad") + i).ToArray();
            game.animals[s] = Build.Seq("slot" + s, s * 3, 0, names);
            foreach (GameObject animal in game.animals[s].children)
            {
                animal.AddComponent<BoxCollider2D>();
                // Every animal gets the same hideout at (0, 8) as its target, which is why a found
                // animal is later expected at exactly (0, 8, 0).
                animal.AddComponent<AnimalController>().movePosition = hideout;
            }
        }
        // Stepping one frame lets the game's start-up run before any slot's CurrentChild is read.
        Player.Step();
        return game;
    }

    private static List<GameObject> Shown(FindAnimals game, bool good)
    {
        // Takes the child currently shown by each slot, so the list holds at most five animals.
        return game.animals.Select(a => a.CurrentChild).Where(c => c.name.Contains("good") == good).ToList();
    }

    private static void Down(GameObject animal)
    {
        Player.MouseDown(animal.transform.position);
        // A frame between press and release lets the game see the press before the release
        // arrives.
        Player.Step();
        Player.MouseUp();
        Player.Step();
    }

    [Fact]
    public void EveryGoodAnimalFoundWins()
    {
        Player.Reset();
        Random.InitState(2);
        FindAnimals game = Scene(3);
        Assert.False(Cursor.visible);
        List<GameObject> good = Shown(game, true);
        // Guards the seed: the win test needs at least two good animals on show to cover the
        // repeated press.
        Assert.True(good.Count >= 2);
        Down(good[0]);
        // Harmless mistake: the same animal again, while it slides out, is ignored.
        Down(good[0]);
        Player.Run(0.5f);
        Assert.Equal(new Vector3(0, 8, 0), good[0].transform.position);
        // 0.5 s plus 1.6 s is enough for the found animal to finish leaving and be deactivated.
        Player.Run(1.6f);
        Assert.False(good[0].activeSelf);
        Assert.Equal(new[] { "good" }, Player.Played);
        foreach (GameObject animal in good.Skip(1))
        {
            Assert.Null(game.Result);
            Down(animal);
        }
        Assert.Equal(1, game.Result);
        Assert.True(Cursor.visible);
        // Exactly one "good" per good animal, so the second press on good[0] played nothing.
        Assert.Equal(Enumerable.Repeat("good", good.Count), Player.Played);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BadAnimalsCostLivesLoss()
    {
        Player.Reset();
        Random.InitState(2);
        FindAnimals game = Scene(2);
        List<GameObject> bad = Shown(game, false);
        Assert.True(bad.Count >= 2);
        Down(bad[0]);
        // Two lives at the start, minus one for the first bad animal.
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Down(bad[1]);
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
