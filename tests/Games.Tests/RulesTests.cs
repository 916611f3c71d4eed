/*
 * Checks the shared framework pieces the games are built on, one behaviour per test: the
 * randomizer rules, ObjectSequence child switching, mouse and collider event forwarding, the life
 * counter and time calculator, grid neighbours, particle cleanup, and scene loading from
 * MainGameScript.die. Each test starts with Player.Reset and a fixed Random.InitState seed, so
 * random draws repeat from run to run. The last two tests share the static
 * ActionList.currentChapter. Each of them sets it before building the game, and the chapter test
 * puts it back to null in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.GameUtil.RandomizerRules;
using EduUtils.Interface;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The framework rules the games rest on.</summary>
public class RulesTests
{
    [Fact]
    public void RandomizerDrawsEachValueOfTheInclusiveRangeOnceUntilReset()
    {
        Player.Reset();
        Random.InitState(3);
        // Both bounds are inclusive, so (2, 5) gives the four values 2, 3, 4 and 5. Four draws
        // therefore take each value exactly once. The order depends on the seed, so the draws are
        // sorted before they are compared.
        Randomizer rnd = new Randomizer(2, 5);
        int[] cycle = Enumerable.Range(0, 4).Select(i => rnd.getRandom()).ToArray();
        Assert.Equal(new[] { 2, 3, 4, 5 }, cycle.OrderBy(v => v));
        // After a full cycle the rule reports no numbers left; Reset refills it without building a
        // new Randomizer.
        Assert.False(rnd.randomRule.hasNumbersLeft());
        rnd.randomRule.Reset();
        Assert.True(rnd.randomRule.hasNumbersLeft());

        // SemiRandom, made through the generic factory, never runs out. Ten draws from the three
        // values 0..2 stay in range and hasNumbersLeft stays true throughout, so values must
        // repeat.
        Randomizer semi = Randomizer.CreateRandomizer<SemiRandom>(0, 2);
        for (int i = 0; i < 10; i++)
        {
            Assert.InRange(semi.getRandom(), 0, 2);
            Assert.True(semi.randomRule.hasNumbersLeft());
        }
    }

    [Fact]
    public void ObjectSequenceShowsOneChildAndKeepsTheSceneIndex()
    {
        Player.Reset();
        Random.InitState(4);
        ObjectSequence seq = Build.Seq("seq", 0, 0, "a", "b", "c");
        seq.transform.GetChild(0).gameObject.SetActive(false);
        seq.transform.GetChild(1).gameObject.SetActive(true);
        // The sequence is stepped after child 1 was switched on by hand, and it then reports child
        // 1 as current.
        Player.Step();
        Assert.Equal(1u, seq.CurrentChildIndex);
        Assert.Equal("b", seq.CurrentChild.name);

        // Synchronous, also on an inactive object.
        seq.gameObject.SetActive(false);
        seq.setCurrentChildIndex(2);
        // Exactly one child, the chosen one, is left active; the others are switched off.
        Assert.Equal(new[] { false, false, true }, seq.children.Select(c => c.activeSelf));
        Assert.Equal("c", seq.CurrentChild.name);
    }

    [Fact]
    public void ObjectSequenceStartRandomPicksInStartAndRaisesTheChange()
    {
        Player.Reset();
        Random.InitState(5);
        ObjectSequence seq = Build.Seq("seq", 0, 0, "a", "b", "c");
        // startRandom is set before the first step, so the random pick happens when the component
        // starts.
        seq.startRandom = true;
        List<uint> changes = new List<uint>();
        seq.CurrentChildChanged += (s, i) => changes.Add(i);
        Player.Step();
        // With seed 5 the pick is not 0; this assertion depends on that seed.
        Assert.NotEqual(0u, seq.CurrentChildIndex);
        // The changed event fired exactly once, carrying the new index, and only one child ends up
        // active.
        Assert.Equal(new[] { seq.CurrentChildIndex }, changes);
        Assert.Single(seq.children, c => c.activeSelf);
    }

    [Fact]
    public void MouseEventSystemRaisesDownUpClickAndQuickDoubleClick()
    {
        Player.Reset();
        Random.InitState(6);
        GameObject box = Build.Box("box", 1, 1);
        List<MouseEventType> got = new List<MouseEventType>();
        // The handler checks that the sender is the box itself, and it records event types in
        // arrival order.
        box.AddComponent<MouseEventSystem>().MouseEvent += (go, type) =>
        {
            Assert.Same(box, go);
            got.Add(type);
        };
        // Press and release are separate steps: DOWN arrives alone, then the release adds UP
        // followed by CLICK.
        Player.MouseDown(box.transform.position);
        Player.Step();
        Assert.Equal(new[] { MouseEventType.DOWN }, got);
        Player.MouseUp();
        Player.Step();
        Assert.Equal(new[] { MouseEventType.DOWN, MouseEventType.UP, MouseEventType.CLICK }, got);

        // Half a second passes, so the earlier click does not pair with the clicks that follow.
        Player.Run(0.5f);
        got.Clear();
        Player.Click(box);
        Assert.DoesNotContain(MouseEventType.DOUBLE_CLICK, got);
        // The second quick click ends the list with CLICK followed by DOUBLE_CLICK.
        Player.Click(box);
        Assert.Equal(MouseEventType.DOUBLE_CLICK, got[got.Count - 1]);
        Assert.Equal(MouseEventType.CLICK, got[got.Count - 2]);
    }

    [Fact]
    public void ColliderEventSystemPassesTheOtherCollider()
    {
        Player.Reset();
        Random.InitState(7);
        // Only the first box is a trigger. The wall has no event system and serves only as the
        // other collider.
        Collider2D trigger = Build.Box("trigger").GetComponent<Collider2D>();
        Collider2D body = Build.Box("body").GetComponent<Collider2D>();
        Collider2D wall = Build.Box("wall").GetComponent<Collider2D>();
        trigger.isTrigger = true;
        ColliderEventSystem triggerCes = trigger.gameObject.AddComponent<ColliderEventSystem>();
        ColliderEventSystem bodyCes = body.gameObject.AddComponent<ColliderEventSystem>();
        List<string> got = new List<string>();
        // Each handler records the receiving component's name, the kind of event and the other
        // collider's name. Trigger contacts arrive on TriggerEntered and solid contacts on
        // ColliderEntered.
        triggerCes.TriggerEntered += (ces, other) => got.Add(ces.name + " trigger " + other.name);
        bodyCes.ColliderEntered += (ces, other) => got.Add(ces.name + " collider " + other.name);
        Player.Touch(trigger, body);
        Player.Touch(body, wall);
        Assert.Equal(new[] { "trigger trigger body", "body collider wall" }, got);
    }

    [Fact]
    public void LifeHudAndTimeCalculator()
    {
        Player.Reset();
        Random.InitState(8);
        LifeHUD hud = Build.Lifes(2);
        // With two lives, each decrease returns the count left. The count stops at 0 rather than
        // going negative.
        Assert.Equal(1, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
        Assert.Equal(0, hud._currentLifes);

        TimeCalculator calc = new TimeCalculator(2, 1);
        // The points (0,0,0) and (3,4,0) are 5 apart, and with arguments 2 and 1 the time is 2.5.
        // Equal points give 0.
        Assert.Equal(2.5f, calc.calcTime(Vector3.zero, new Vector3(3, 4, 0)), 4);
        Assert.Equal(0f, calc.calcTime(Vector3.one, Vector3.one));
    }

    [Fact]
    public void GridRepNeighboursAndGridPointEquality()
    {
        Player.Reset();
        Random.InitState(9);
        GridRep grid = Build.Add<GridRep>("grid");
        // Two rows of three objects named "row,col", with the row indexed first.
        grid.grid = new MultiDimensionalGameObjectArray[2];
        for (int row = 0; row < 2; row++)
        {
            grid.grid[row] = new MultiDimensionalGameObjectArray(3);
            for (int col = 0; col < 3; col++)
            {
                grid.grid[row][col] = Build.Obj(row + "," + col);
            }
        }
        // x is the row: (1, 2) is the last cell of the second row.
        Assert.Equal(new GridPoint(1, 2), grid.getPositionOfDirectChild(grid[1][2]));
        // Without diagonals, the corner cell (1, 2) has only two neighbours in range, (0, 2) and
        // (1, 1); cells outside the grid are dropped.
        Assert.Equal(new[] { new GridPoint(0, 2), new GridPoint(1, 1) }, grid.getNeighbors(new GridPoint(1, 2), false).OrderBy(p => p.x));
        // With diagonals, the edge cell (0, 1) of a 2x3 grid has five neighbours: (0,0), (0,2),
        // (1,0), (1,1) and (1,2). The cell itself is never included.
        GridPoint[] all = grid.getNeighbors(new GridPoint(0, 1), true);
        Assert.Equal(5, all.Length);
        Assert.DoesNotContain(new GridPoint(0, 1), all);
        Assert.Contains(new GridPoint(1, 0), all);
        // GridPoint compares by value through Equals(object) as well as through Assert.Equal, and
        // swapped coordinates make a different point.
        Assert.True(new GridPoint(1, 0).Equals((object)new GridPoint(1, 0)));
        Assert.NotEqual(new GridPoint(1, 0), new GridPoint(0, 1));
    }

    [Fact]
    public void ParticleSystemCleanerReportsDoneOnceAfterItsSystemEnds()
    {
        Player.Reset();
        Random.InitState(10);
        ParticleSystemCleaner prefab = Build.Effect("fx", 0.5f);
        // Only the instance is watched; the 0.5 s prefab must survive.
        ParticleSystemCleaner fx = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        int done = 0;
        fx.ParticleSystemDone += e => done++;
        // At 0.4 s the system is still running. By 0.6 s the event has fired once and the instance
        // is destroyed (Unity's == null is true for destroyed objects).
        Player.Run(0.4f);
        Assert.Equal(0, done);
        Player.Run(0.2f);
        Assert.Equal(1, done);
        Assert.True(fx == null);
        // Another second adds no second event, and the prefab itself is left alone.
        Player.Run(1f);
        Assert.Equal(1, done);
        Assert.False(prefab == null);
    }

    [Fact]
    public void DieKeepsTheFirstResultAndLoadsInterfaceWithoutChapter()
    {
        Player.Reset();
        Random.InitState(11);
        // With no chapter set, die loads the Interface scene.
        ActionList.currentChapter = null;
        MainGameScript game = Build.Add<MainGameScript>("game");
        // The step lets the game script start before die is called.
        Player.Step();
        game.die(0);
        // A second die with another value does not overwrite the first, so Result stays 0.
        game.die(1);
        Assert.Equal(0, game.Result);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        // One step later the game object is gone with the old scene, and no errors were logged.
        Player.Step();
        Assert.True(game == null);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void DieLoadsTheChaptersNextAction()
    {
        Player.Reset();
        Random.InitState(12);
        // Two actions. After die, the chapter index is 1 and the scene named by the second action,
        // Game2, is active.
        Chapter chapter = new Chapter(new InterfaceAction("GAME_1", "Game1"), new InterfaceAction("GAME_2", "Game2"));
        ActionList.currentChapter = chapter;
        try
        {
            MainGameScript game = Build.Add<MainGameScript>("game");
            Player.Step();
            game.die(1);
            game.die(0);
            Assert.Equal(1, game.Result);
            Assert.Equal(1, chapter.currentIndex);
            Assert.Equal("Game2", SceneManager.GetActiveScene().name);
            Assert.Empty(Player.Errors);
        }
        finally
        {
            // Clearing the static chapter here keeps a failing assertion from leaking it into
            // other tests.
            ActionList.currentChapter = null;
        }
    }
}
