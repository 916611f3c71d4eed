/*
 * Plays CatchCircles with the arrow keys. Scene builds three columns at x -3, 0 and 3 with spawn
 * points at y 6 and letter slots at y -4. It adds a letter whose LetterController moves between
 * those slots, and a circle prefab of 29 pictures where indices below 15 are good. CatchEach waits
 * for each falling clone, steers the letter under it, lets it fall to y -3.5 and reports the
 * touch, recording whether each picture was good until Result is set. Random seeds 1 and 2 fix
 * which pictures fall.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class CatchCirclesTests
{
    /// <summary>Three columns (spawn points above, letter slots below), the letter with its mouth, the circle prefab (pictures 0-14 good).</summary>
    private static CatchCircles Scene(int lives)
    {
        CatchCircles game = Build.Add<CatchCircles>("game");
        string[] pictures = new string[29];
        for (int i = 0; i < 29; i++)
        {
            // The name prefix marks the answer: i = 3 gives good3 and i = 20 gives bad20, and
            // CatchEach reads goodness back from this name.
            pictures[i] = (i < 15 ? "good" : "bad") + i;
        }
        GameObject assets = Build.Obj("prefabs");
        assets.SetActive(false);
        game.circlePrefab = Build.Seq("animale", 0, 0, pictures).gameObject;
        game.circlePrefab.transform.parent = assets.transform;
        game.circlePrefab.AddComponent<CircleCollider2D>();
        game.spawnPositions = new Transform[3];
        Transform[] slots = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            game.spawnPositions[i] = Build.Obj("spawn" + i, i * 3 - 3, 6).transform;
            slots[i] = Build.Obj("slot" + i, i * 3 - 3, -4).transform;
        }
        // Starts over slot 2 at x 3, as a trigger on a kinematic body so overlaps are reported
        // without physics pushing it.
        game.letter = Build.Box("letter", 3, -4);
        game.letter.GetComponent<Collider2D>().isTrigger = true;
        game.letter.AddComponent<Rigidbody2D>().isKinematic = true;
        LetterController mover = game.letter.AddComponent<LetterController>();
        mover.mainScript = game;
        mover.letterPositions = slots;
        game.letterMouth = Build.Seq("mouth", 3, -4, "idle", "happy", "sad");
        game.goodEffectPrefab = Build.Effect();
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.lifeHUD = Build.Lifes(lives);
        // Three catches are asked before the game ends.
        game.toAsk = 3;
        return game;
    }

    /// <summary>For each falling circle: arrow keys under it, the catch when it reaches the letter; returns whether each was good.</summary>
    private static List<bool> CatchEach(CatchCircles game)
    {
        List<bool> goods = new List<bool>();
        Transform letter = game.letter.transform;
        while (game.Result == null)
        {
            // Each loop is bounded (n), so a circle that never comes, lines up or falls fails the test.
            int n = 0;
            GameObject circle;
            // n counts every wait step and key press for this circle across the three loops,
            // capped at 600.
            while ((circle = GameObject.Find("animale(Clone)")) == null && n++ < 600)
            {
                Player.Step();
            }
            while (letter.position.x != circle.transform.position.x && n++ < 600)
            {
                // One key press every 0.55 s, moving the letter toward the circle's x.
                Player.Key(letter.position.x < circle.transform.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow);
                Player.Run(0.55f);
            }
            // -3.5 is half a unit above the letter at y -4, where the touch is made.
            while (circle.transform.position.y > -3.5f && n++ < 600)
            {
                Player.Step();
            }
            // Fails if a wait ran out, or if a tenth circle comes, since goods.Count is checked
            // before the add.
            Assert.True(n <= 600 && goods.Count < 9);
            bool good = circle.GetComponent<ObjectSequence>().CurrentChild.name.Contains("good");
            goods.Add(good);
            Player.Touch(game.letter.GetComponent<Collider2D>(), circle.GetComponent<Collider2D>());
            // Mouth child 1 is happy for a good circle and 2 sad for a bad one, unless that catch
            // ended the game.
            Assert.True(game.Result != null || game.letterMouth.CurrentChildIndex == (good ? 1u : 2u));
            Player.Step();
            // One step after the touch, the caught circle has been destroyed.
            Assert.True(circle == null);
        }
        return goods;
    }

    [Fact]
    public void CatchingCirclesUnderTheLetter()
    {
        Player.Reset();
        Random.InitState(1);
        CatchCircles game = Scene(3);
        Player.Step();
        // Harmless: a leaf (not named "animale") touching the letter is ignored.
        Player.Touch(game.letter.GetComponent<Collider2D>(), Build.Box("leaf", 3, -4).GetComponent<Collider2D>());
        Assert.Equal(0u, game.letterMouth.CurrentChildIndex);
        List<bool> goods = CatchEach(game);
        Assert.Equal(1, game.Result);
        // A bad circle caught costs a life but still counts.
        Assert.Equal(new[] { true, false, true }, goods);
        Assert.Equal(new[] { "good", "bad", "good" }, Player.Played);
        // Three lives minus the one bad catch leave two.
        Assert.Equal(2, game.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ABadCircleWithTheLastLifeLoses()
    {
        Player.Reset();
        // With seed 2 and one life, the run ends on a bad circle.
        Random.InitState(2);
        CatchCircles game = Scene(1);
        List<bool> goods = CatchEach(game);
        Assert.Equal(0, game.Result);
        Assert.False(goods[goods.Count - 1]);
        Assert.Equal(0, game.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }
}
