using System.Linq;
using System.Threading;
using DG.Tweening;
using EduUtils.Native;
using UnityEngine;
using Xunit;
using T = RailElement.RailElementType;

public class RailTests
{
    /// <summary>The manager and two inactive levels whose movable curve starts turned by turn1 and turn2.</summary>
    static RailLevelManager Scene(int lives, float turn1, float turn2)
    {
        RailLevelManager m = Build.Add<RailLevelManager>("manager");
        m.lifeHUD = Build.Lifes(lives);
        m.goodFX = Build.Clip("good");
        m.clickFX = Build.Clip("click");
        m.trainFX = Build.Clip("train");
        m.levels = new[] { Level(m, turn1), Level(m, turn2) };
        return m;
    }

    /// <summary>A 2x2 grid: start (0,0) -> movable curve (0,1) -> end (1,1); (1,0) empty. Unturned,
    /// the curve joins its left and bottom sides. The train: an engine and a wagon, paused tweens by id.</summary>
    static RailGameLevel Level(RailLevelManager m, float turn)
    {
        RailGameLevel level = Build.Add<RailGameLevel>("level");
        level.mainScript = m;
        level.engineSmoke = Build.Obj("smoke", 0, 0, level.transform).AddComponent<ParticleSystem>();
        level.tweenIDs = new[] { "engine", "wagon" };
        foreach (string id in level.tweenIDs)
        {
            DOTweenAnimation a = Build.Obj(id, -2, 0, level.transform).AddComponent<DOTweenAnimation>();
            a.id = id;
            a.autoPlay = false;
            a.endValueV3 = new Vector3(3, 0, 0);
        }
        level.grid = Build.Obj("grid", 0, 0, level.transform).AddComponent<RailElementGrid>();
        level.grid.grid = new[] { new RailElementArray(2), new RailElementArray(2) };
        Tile(level.grid, 0, 0, T.START_STATION, 0, new Vector2(0.5f, 0));
        Tile(level.grid, 0, 1, T.CURVE_MOVABLE, turn, new Vector2(-0.5f, 0), new Vector2(0, -0.5f));
        Tile(level.grid, 1, 0, T.EMPTY, 0);
        Tile(level.grid, 1, 1, T.END_STATION, 0, new Vector2(0, 0.5f));
        level.gameObject.SetActive(false);
        return level;
    }

    /// <summary>A clickable element at (col, -row) whose rail links the given side points with small boxes.</summary>
    static void Tile(RailElementGrid grid, int row, int col, T type, float turn, params Vector2[] ends)
    {
        RailElement e = Build.Box(type.ToString(), col, -row, grid.transform).AddComponent<RailElement>();
        Rail rail = Build.Obj("rail", col, -row, e.transform).AddComponent<Rail>();
        rail.parentElement = e;
        rail.interactive = type == T.CURVE_MOVABLE;
        BoxCollider2D[] boxes = ends.Select(p => Build.Box("link", col + p.x, p.y - row, rail.transform).GetComponent<BoxCollider2D>()).ToArray();
        foreach (BoxCollider2D b in boxes)
        {
            b.size = new Vector2(0.2f, 0.2f);
        }
        rail.colliders = boxes.Length == 0 ? new Rail.ColliderPair[0]
            : new[] { new Rail.ColliderPair { col1 = boxes[0], col2 = boxes.Length > 1 ? boxes[1] : null } };
        e.elementType = type;
        e.elements = Enumerable.Repeat(rail, (int)type + 1).ToArray();
        e.transform.set2DRotation(turn);
        grid.grid[row][col] = e;
    }

    [Fact]
    public void TurnedCurvesLetTheTrainRunThroughTwoLevels()
    {
        Player.Reset();
        Random.InitState(1);
        RailLevelManager m = Scene(2, 180, 270);
        Player.Step();
        Player.Step();
        RailGameLevel level = m.levels[0];
        GameObject curve = level.grid[0][1].gameObject, start = level.grid[0][0].gameObject;

        // Harmless: a quarter turn that joins the start but leads up, off the grid.
        Player.Click(curve);
        Assert.Equal(new[] { "click" }, Player.Played);
        Assert.Equal(270f, curve.transform.get2DRotation(), 2);
        Player.Click(curve);
        Assert.Equal(new[] { "click", "click", "good" }, Player.Played);

        Transform engine = level.transform.Find("engine");
        Player.Click(start);
        Assert.Equal("train", Player.Played.Last());
        Assert.True(level.engineSmoke.isPlaying);
        Player.Run(1.1f);
        Assert.Equal(3f, engine.position.x, 3);
        Assert.False(level.engineSmoke.isPlaying);
        Player.Run(2f);
        Assert.False(level.gameObject.activeSelf);
        Assert.True(m.levels[1].gameObject.activeSelf);

        Player.Step();
        Player.Click(m.levels[1].grid[0][1].gameObject);
        Player.Click(m.levels[1].grid[0][0].gameObject);
        Assert.Equal(new[] { "click", "good", "train" }, Player.Played.Skip(4));
        Assert.Null(m.Result);
        Player.Run(3.1f);
        Assert.Equal(1, m.Result);
        Assert.Equal(2, m.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void StartingOnABrokenPathCostsLives()
    {
        Player.Reset();
        Random.InitState(2);
        RailLevelManager m = Scene(2, 90, 0);
        Player.Step();
        GameObject start = m.levels[0].grid[0][0].gameObject, curve = m.levels[0].grid[0][1].gameObject;

        // A rail that turns back: both its ends on its top side, so after a quarter turn the walk
        // goes start -> curve -> start -> ... ; it ends as a broken path (run aside, so a freeze fails).
        Rail.ColliderPair ends = curve.GetComponent<RailElement>().activeRail.colliders[0];
        ends.col1.transform.position = ends.col2.transform.position = new Vector3(1, 0.5f, 0);
        Thread walk = new Thread(() => Player.Click(curve)) { IsBackground = true };
        walk.Start();
        Assert.True(walk.Join(3000));
        Assert.False(m.levels[0].pathIsComplete);
        Player.Click(start);
        Assert.Equal(1, m.lifeHUD._currentLifes);
        Assert.Null(m.Result);
        Player.Click(start);
        Assert.Equal(0, m.Result);
        Assert.False(m.levels[0].gameObject.activeSelf);
        Assert.Equal(new[] { "click" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
