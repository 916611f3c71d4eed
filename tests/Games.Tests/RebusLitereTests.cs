/*
 * Plays a rebus game: clicking a picture chooses a word, and clicking its five letters in order on
 * a 5x5 grid marks them. Drawn adds sprite renderers so colours can be set, Cell builds a
 * two-state cell that holds its letter, and Scene builds the grid rows spelling Words beside five
 * pictures of five figures each. The tests count played clips, lives and Result, and check the
 * marked colours and the figure alpha.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class RebusLitereTests
{
    /// <summary>
    /// Row i of the grid spells Words[i], and picture i stands for the same word.
    /// </summary>
    private static readonly string[] Words = { "CARTE", "MINGE", "PUNTE", "SOARE", "LUPTA" };

    /// <summary>Adds a SpriteRenderer to every child of the sequence; returns it.</summary>
    private static ObjectSequence Drawn(ObjectSequence seq, Transform parent)
    {
        foreach (GameObject child in seq.children)
        {
            child.AddComponent<SpriteRenderer>();
        }
        seq.transform.parent = parent;
        return seq;
    }

    /// <summary>A grid cell: states unmarked/marked, each holding its letter's sequence.</summary>
    private static GameObject Cell(int i, int j)
    {
        // Cell (i, j) sits at (2j, -2i); its index 0 is unmarked and 1 is marked.
        ObjectSequence cell = Drawn(Build.Seq("cell" + i + j, 2 * j, -2 * i, "unmarked", "marked"), null);
        foreach (GameObject state in cell.children)
        {
            Drawn(Build.Seq("letters", 2 * j, -2 * i, Words[i][j].ToString()), state.transform);
        }
        cell.gameObject.AddComponent<RebusLetterController>();
        cell.gameObject.AddComponent<BoxCollider2D>();
        return cell.gameObject;
    }

    /// <summary>Five rows spelling the words; picture i (five figures) shows word i.</summary>
    private static RebusLitere Scene(int lives)
    {
        RebusLitere game = Build.Add<RebusLitere>("game");
        game.lifeHud = Build.Lifes(lives);
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.clickFX = Build.Clip("click");
        game.goodEffectPrefab = Build.Effect();
        game.letterBackgroundColor = new Color(0, 1, 0, 1);
        game.letterColor = new Color(0, 0, 1, 1);
        GridRep grid = Build.Add<GridRep>("grid");
        grid.grid = new MultiDimensionalGameObjectArray[5];
        game.grids = new[] { grid };
        game.bookImages = new ObjectSequence[5];
        game.bookImageBackgrounds = new ObjectSequence[5];
        game.bookImageParts = new MultiDimensionalSpriteArray[5];
        for (int i = 0; i < 5; i++)
        {
            grid.grid[i] = new MultiDimensionalGameObjectArray(5);
            for (int j = 0; j < 5; j++)
            {
                grid.grid[i][j] = Cell(i, j);
            }
            Transform picture = Build.Obj("picture" + i, -4, -2 * i).transform;
            game.bookImageBackgrounds[i] = Drawn(Build.Seq("background", -4, -2 * i, "bg"), picture);
            GameObject image = Build.Box("image" + i, -4, -2 * i, picture);
            game.bookImageParts[i] = new MultiDimensionalSpriteArray(5);
            for (int k = 0; k < 5; k++)
            {
                // Each figure starts blank; its second state is named after the word and part,
                // such as carte_0.
                game.bookImageParts[i][k] = Drawn(Build.Seq("figure", -4, -2 * i, "blank", Words[i].ToLower() + "_" + k), image.transform);
            }
            game.bookImages[i] = image.AddComponent<ObjectSequence>();
        }
        // The grid starts inactive, and the test expects it active after one step.
        grid.gameObject.SetActive(false);
        Player.Step();
        return game;
    }

    [Fact]
    public void FiveWordsMarkedInOrderWin()
    {
        Player.Reset();
        Random.InitState(6);
        RebusLitere game = Scene(3);
        Assert.True(game.grids[0].gameObject.activeSelf);

        // Harmless mistakes: a cell before any picture is ignored; a marked cell tapped again unmarks.
        Player.Click(game.grids[0][0][0]);
        // With no picture chosen, the cell click plays nothing.
        Assert.Empty(Player.Played);
        Player.Click(game.bookImages[0].gameObject);
        Player.Click(game.grids[0][0][0]);
        Player.Click(game.grids[0][0][0]);
        // Two taps mark and then unmark, bringing the cell back to index 0.
        Assert.Equal(0u, game.grids[0][0][0].GetComponent<ObjectSequence>().CurrentChildIndex);

        for (int i = 0; i < 5; i++)
        {
            Player.Click(game.bookImages[i].gameObject);
            for (int j = 0; j < 5; j++)
            {
                Player.Click(game.grids[0][i][j]);
            }
            Assert.Equal("good", Player.Played[Player.Played.Count - 1]);
            ObjectSequence cell = game.grids[0][i][4].GetComponent<ObjectSequence>();
            Assert.Equal("marked", cell.CurrentChild.name);
            Assert.Equal(game.letterBackgroundColor, cell.CurrentChild.GetComponent<SpriteRenderer>().color);
            // Each figure of a found word is expected to show at alpha 0.58.
            Assert.Equal(0.58f, game.bookImages[i].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color.a);
        }
        // Each word gives five clicks and a good, so 5 * 6 = 30, plus 2 for the mark and unmark;
        // picture clicks play nothing.
        Assert.Equal(5 * 6 + 2, Player.Played.Count);
        Assert.Null(game.Result);
        Player.Run(1f);
        Assert.Equal(1, game.Result);
        Assert.Equal(3, game.lifeHud._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WrongLettersCostLivesLoss()
    {
        Player.Reset();
        Random.InitState(6);
        RebusLitere game = Scene(2);
        Player.Click(game.bookImages[0].gameObject);
        // Cell (1, 0) holds M while picture 0 is CARTE, so the click plays click and bad and costs
        // a life, 2 to 1.
        Player.Click(game.grids[0][1][0]);
        Assert.Equal(1, game.lifeHud._currentLifes);
        // The word marked in order beside that stray mark is not taken; one more mark is wrong.
        for (int j = 0; j < 5; j++)
        {
            Player.Click(game.grids[0][0][j]);
        }
        // A wrong letter with the last life plays click and bad and ends the game with Result 0.
        Player.Click(game.grids[0][2][0]);
        Assert.Equal(0, game.Result);
        Assert.Equal("click bad click click click click click click bad".Split(' '), Player.Played);
        Assert.Empty(Player.Errors);
    }
}
