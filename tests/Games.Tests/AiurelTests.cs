/*
 * Exercises AiurelCandyGenerator and AiurelCrushElement directly, without a board script. Candy
 * prefabs of types 1, 4 and 5 are built under an inactive holder, and the generator hands out
 * seven of them. Three copies placed under a board object are then selected, unselected, exploded
 * and asked whether they have bottomed out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AiurelTests
{
    /// <summary>A candy prefab (out of the scene): sprite, inactive explosion with a disabled Animator.</summary>
    private static AiurelCrushElement Candy(Transform assets, int type)
    {
        GameObject go = Build.Obj("candy" + type, 0, 0, assets);
        go.AddComponent<SpriteRenderer>();
        AiurelCrushElement candy = go.AddComponent<AiurelCrushElement>();
        candy.type = type;
        candy.explosionObject = Build.Obj("explosion", 0, 0, go.transform);
        candy.explosionObject.SetActive(false);
        candy.explosionAnimation = candy.explosionObject.AddComponent<Animator>();
        candy.explosionAnimation.enabled = false;
        return candy;
    }

    [Fact]
    public void CandiesAsTheBoardCallsThem()
    {
        Player.Reset();
        Random.InitState(1);
        GameObject assets = Build.Obj("prefabs");
        assets.SetActive(false);
        CrushCandyElement[] prefabs = { Candy(assets.transform, 1), Candy(assets.transform, 4), Candy(assets.transform, 5) };
        AiurelCandyGenerator generator = new AiurelCandyGenerator { candiePrefabs = prefabs };
        // The generator is made with new, so the test calls Awake itself before the first
        // getElement.
        generator.Awake();
        CrushCandyElement[] got = Enumerable.Range(0, 7).Select(i => generator.getElement()).ToArray();
        Assert.All(got, e => Assert.Contains(e, prefabs));
        // given counts every call to getElement, so seven calls give 7.
        Assert.Equal(7, generator.given);

        Transform board = Build.Obj("board", 1, 1).transform;
        AiurelCrushElement[] cells = prefabs.Select((p, i) =>
            (AiurelCrushElement)Object.Instantiate(p, new Vector3(i, 2, 0), Quaternion.identity, board)).ToArray();
        Player.Step();

        AiurelCrushElement c = cells[0];
        c.Selected();
        Player.Run(0.3f);
        Assert.NotEqual(new Vector3(0, 2, 0), c.transform.position);
        c.UnSelected();
        Player.Run(0.3f);
        // After unselecting, the cell is back at its exact place with no rotation.
        Assert.Equal(new Vector3(0, 2, 0), c.transform.position);
        Assert.Equal(Vector3.zero, c.transform.eulerAngles);

        c.Explode();
        Assert.False(c.GetComponent<SpriteRenderer>().enabled);
        Assert.False(c.matchable);
        Assert.True(c.isBlocking);
        Assert.True(c.explosionObject.activeSelf);
        Assert.True(c.explosionAnimation.enabled);

        Assert.False(c.BottomedOut());
        Assert.False(cells[1].BottomedOut());
        Assert.Same(board, cells[1].transform.parent);
        // Only the type 5 cell reports bottomed out, and after that call it has no parent, while
        // the type 4 cell stays under the board.
        Assert.True(cells[2].BottomedOut());
        Assert.Null(cells[2].transform.parent);
        Player.Run(1f);
        Assert.NotEqual(new Vector3(2, 2, 0), cells[2].transform.position);
        Assert.True(cells[2].transform.localScale.x < 1);
        Player.Run(0.95f);
        Assert.False(cells[2] == null);
        Player.Run(0.1f);
        // The bottomed-out cell shrinks and moves, and it is destroyed between 1.95 and 2.05 after
        // the check, while the cell beside it stays in place.
        Assert.True(cells[2] == null);
        Assert.False(cells[1] == null);
        Assert.Equal(new Vector3(1, 2, 0), cells[1].transform.position);
        Assert.Empty(Player.Errors);
    }
}
