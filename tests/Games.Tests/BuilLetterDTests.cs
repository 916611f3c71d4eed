/*
 * Tests BuilLetterD on a 3x3 grid of slots, each holding a cell ObjectSequence whose children s0,
 * s1 and s2 are build stages and D is the finished letter. Stage forces a chosen cell to a stage,
 * and Drag presses on one slot, moves across the others and releases. A test first sets up stages
 * and then plays a chain. Three cells at the same stage chained together become the letter, a
 * chain of two does nothing, and dragging into a cell at another stage costs a life.
 */
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class BuilLetterDTests
{
    /// <summary>A cell: stages 0..2 and the finished letter, a SQUARE child, a SortingGroup.</summary>
    private static GameObject Cell(Transform slot, float x, float y)
    {
        // Children 0 to 2 are stages, and child 3, named D, is what a completed chain shows.
        ObjectSequence seq = Build.Seq("cell", x, y, "s0", "s1", "s2", "D");
        foreach (GameObject stage in seq.children)
        {
            stage.AddComponent<SpriteRenderer>();
        }
        // Passing seq.transform as the parent puts SQUARE under the cell at the same position.
        Build.Obj("SQUARE", x, y, seq.transform);
        seq.gameObject.AddComponent<SortingGroup>();
        seq.transform.parent = slot;
        return seq.gameObject;
    }

    /// <summary>"SCRIPT" with a 3x3 grid of slots 2 units apart, row 0 on top.</summary>
    private static BuilLetterD Scene(int lives)
    {
        BuilLetterD game = Build.Add<BuilLetterD>("SCRIPT");
        game.lifeHUD = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        GameObject assets = Build.Obj("prefabs");
        // The holder is inactive so the cell prefab made under it never runs, only its copies.
        assets.SetActive(false);
        game.cellPrefab = Cell(assets.transform, 0, 0);
        game.grid = Build.Add<GridRep>("grid");
        game.grid.grid = new MultiDimensionalGameObjectArray[3];
        for (int i = 0; i < 3; i++)
        {
            game.grid.grid[i] = new MultiDimensionalGameObjectArray(3);
            for (int j = 0; j < 3; j++)
            {
                // Column j maps to x = 2j and row i to y = -2i, so slot (2,1) sits at (2,-4).
                GameObject slot = Build.Box("slot" + i + j, 2 * j, -2 * i);
                slot.AddComponent<CellLetterController>();
                Cell(slot.transform, 2 * j, -2 * i);
                // grid[i][j] holds the slot, not the cell; Stage reaches the cell as the slot's
                // first child.
                game.grid.grid[i][j] = slot;
            }
        }
        game.barTransform = Build.Obj("bar").transform;
        // A y scale of zero starts the progress bar empty; after three letters it reaches
        // Vector3.one.
        game.barTransform.localScale = new Vector3(1, 0, 1);
        game.dLetterFlyPosition = Build.Obj("fly", 10, 5).transform;
        game.selectColor = new Color(1, 0, 0, 1);
        game.chain = new List<ObjectSequence>();
        // Three letters are asked; asked reaching 3 is what gives Result 1 in the first test.
        game.toAsk = 3;
        Player.Step();
        return game;
    }

    private static ObjectSequence Stage(BuilLetterD game, int i, int j, int stage)
    {
        // The cell created by Cell in Scene is the slot's only child.
        ObjectSequence seq = game.grid[i][j].transform.GetChild(0).GetComponent<ObjectSequence>();
        seq.setCurrentChildIndex(stage);
        return seq;
    }

    /// <summary>Press on the first slot, drag over the others, release.</summary>
    private static void Drag(params GameObject[] slots)
    {
        Player.MouseDown(slots[0].transform.position);
        Player.Step();
        for (int k = 1; k < slots.Length; k++)
        {
            Player.MouseMove(slots[k].transform.position);
            Player.Step();
        }
        Player.MouseUp();
        Player.Step();
    }

    [Fact]
    public void ThreeCellChainBuildsTheLetterWin()
    {
        Player.Reset();
        Random.InitState(5);
        BuilLetterD game = Scene(3);
        // The whole bottom row is set to stage 2, so chaining all three cells completes a letter.
        ObjectSequence a = Stage(game, 2, 0, 2), b = Stage(game, 2, 1, 2), c = Stage(game, 2, 2, 2);

        // Harmless mistake: a chain of two gives nothing and is deselected.
        Drag(game.grid[2][0], game.grid[2][1]);
        Assert.Equal(new[] { "click" }, Player.Played);
        Assert.Equal(Color.white, a.CurrentChild.GetComponent<SpriteRenderer>().color);
        Assert.Equal(3, game.lifeHUD._currentLifes);

        // Three cells at one stage: the press plays click and the chain plays good; after 0.3 s
        // two cells are destroyed and the third shows D, detached from its slot.
        Drag(game.grid[2][0], game.grid[2][1], game.grid[2][2]);
        Assert.Equal(new[] { "click", "click", "good" }, Player.Played);
        Player.Run(0.3f);
        Assert.True(a == null && b == null);
        Assert.Equal("D", c.CurrentChild.name);
        Assert.Null(c.transform.parent);
        Assert.Null(game.Result);
        // 1.5 s more counts this as the third letter asked, fills the bar and sets Result to 1.
        Player.Run(1.5f);
        Assert.Equal(3, game.asked);
        Assert.Equal(Vector3.one, game.barTransform.localScale);
        Assert.Equal(1, game.Result);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void DraggingIntoAnotherStageCostsLivesLoss()
    {
        Player.Reset();
        Random.InitState(5);
        BuilLetterD game = Scene(2);
        // Stage 0 beside stage 1: each drag plays click and then bad, and with two lives the
        // second drag plays bad twice and sets Result to 0.
        Stage(game, 2, 0, 0);
        Stage(game, 1, 1, 1);
        Drag(game.grid[2][0], game.grid[1][1]);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Assert.Null(game.Result);
        Drag(game.grid[2][0], game.grid[1][1]);
        Assert.Equal(0, game.Result);
        Assert.Equal(new[] { "click", "bad", "click", "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
