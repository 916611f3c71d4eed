using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GemShooterTests
{
    private static readonly Vector3 Barrel = new Vector3(1, -8, 0);

    /// <summary>A 3x3 board (row 0 at the top, y = -row), gems of two colours, the first fullRows rows filled.</summary>
    private static GemShooter Scene(int fullRows)
    {
        GemShooter game = Build.Add<GemShooter>("game");
        GridRep grid = Build.Add<GridRep>("grid");
        grid.grid = new MultiDimensionalGameObjectArray[3];
        for (int row = 0; row < 3; row++)
        {
            grid.grid[row] = new MultiDimensionalGameObjectArray(3);
            for (int col = 0; col < 3; col++)
            {
                grid.grid[row][col] = Build.Obj("cell" + row + col, col, -row);
            }
        }
        game.grid = grid;
        game.gemPrefab = Build.Seq("gem", 50, 50, "red", "blue");
        game.gemPrefab.gameObject.AddComponent<BoxCollider2D>();
        game.effects = new[] { Build.Effect(), Build.Effect() };
        game.gemSpawnGridPoint = Build.Obj("spawn", Barrel.x, Barrel.y).transform;
        game.shotTarget = Build.Obj("target", 1, 5).transform;
        game.progressBar = Build.Obj("bar").transform;
        game.clickFX = Build.Clip("click");
        game.popFX = Build.Clip("pop");
        game.fullGenTillRow = fullRows;
        game.genTillRow = fullRows;
        game.gemsToCollect = 3;
        Player.Step();
        return game;
    }

    private static GameObject BarrelGem()
    {
        return Physics2D.OverlapPoint(Barrel).gameObject;
    }

    /// <summary>Clicks, then puts the flying shot just below cell (row, 1) and lets it touch that cell's gem.</summary>
    private static GameObject ShootAt(GemShooter game, int row)
    {
        GameObject shot = BarrelGem();
        Player.Click(game.progressBar.gameObject);
        shot.transform.position = new Vector3(1, -row - 0.9f, 0);
        Player.Touch(shot.GetComponent<Collider2D>(), game.grid[row][1].transform.GetChild(0).GetComponent<Collider2D>());
        return shot;
    }

    [Fact]
    public void MissReloadsThenThreeOfOneColourPopAndWin()
    {
        Player.Reset();
        Random.InitState(2);
        GemShooter game = Scene(1);
        // Harmless mistake: a shot that touches nothing is destroyed at the target and the barrel reloads.
        GameObject missed = BarrelGem();
        Player.Click(game.progressBar.gameObject);
        Assert.Equal(new[] { "click" }, Player.Played);
        Player.Run(1f);
        Assert.True(missed == null);
        Assert.True(BarrelGem() != null);

        GameObject shot = ShootAt(game, 0);
        // It snaps into the nearest free cell, below the gem it touched.
        Assert.Same(game.grid[1][1].transform, shot.transform.parent);
        Player.Run(0.1f);
        Assert.Equal(new[] { "click", "click", "pop" }, Player.Played);
        Assert.True(shot == null);
        // The shot and the two reds pop; the blue gem stays.
        Assert.Equal(new[] { 1, 0, 0 }, Enumerable.Range(0, 3).Select(col => game.grid[0][col].transform.childCount));
        Assert.Equal("blue", game.grid[0][0].GetComponentInChildren<ObjectSequence>().CurrentChild.name);
        Assert.Equal(3, game.collected);
        Assert.Null(game.Result);
        Player.Run(1f);
        Assert.Equal(1, game.Result);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ShotFindingTheBoardFullLoses()
    {
        Player.Reset();
        Random.InitState(2);
        GemShooter game = Scene(3);
        GameObject shot = ShootAt(game, 2);
        Assert.Equal(0, game.Result);
        Player.Step();
        Assert.True(shot == null);
        Assert.Equal(new[] { "click" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
