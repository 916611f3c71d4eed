/*
 * Plays MakeDesert through clicks on recipe cards, moulds and shelf items, and checks sounds,
 * lives and result. Scene builds an inactive recipe-card template whose one variant needs mould
 * "f1", "cream" and a fruit sequence, three moulds on a hidden panel each with a hidden glow, a
 * right shelf with cream and apple, and dessert "d0" with its own left shelf holding pear and
 * hidden plate items. Pick waits for a card, clicks it and then a mould; Place clicks a shelf item
 * by name on either shelf.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MakeDesertTests
{
    /// <summary>One recipe (mould "f1", "cream", then "fruit": apple or pear), three moulds on a
    /// hidden panel, the dessert with its left shelf ("pear") and the right shelf ("cream", "apple").</summary>
    static MakeDesert Scene(int toAsk, int lives)
    {
        GameObject assets = Build.Obj("assets");
        // The inactive parent keeps the template card from running; the game's cards appear as
        // "recipe(Clone)".
        assets.SetActive(false);
        GameObject card = Build.Box("recipe", 0, 0, assets.transform);
        GameObject variant = Build.Obj("v0", 0, 0, card.transform);
        RecipeItems items = variant.AddComponent<RecipeItems>();
        // Needed items, in order: the mould, the cream, then the fruit; the win test reads index 2
        // as the fruit.
        items.neededItems = new[] { Build.Obj("f1", 0, 0, variant.transform), Build.Obj("cream", 0, 0, variant.transform),
            Build.Seq("fruit", 0, 0, "apple", "pear").gameObject };
        items.neededItems[2].transform.parent = variant.transform;
        // Empty optional items means every recipe item is needed.
        items.optionalItems = new GameObject[0];
        card.AddComponent<ObjectSequence>();
        RecipeController rc = card.AddComponent<RecipeController>();
        rc.moveSpeed = 100;
        // One slot per needed item.
        rc.itemPositions = new Vector3[3];

        MakeDesert g = Build.Add<MakeDesert>("game");
        g.lifeHUD = Build.Lifes(lives);
        g.goodFX = Build.Clip("good");
        g.badFX = Build.Clip("bad");
        g.clickFX = Build.Clip("click");
        g.goodEffectPrefab = Build.Effect();
        g.recipePrefab = card;
        g.toAsk = toAsk;
        g.rightShelfY = -3;
        g.leftShelfLocalY = -3;
        g.form = Build.Obj("form");
        g.formsToClick = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Moulds are named f1 to f3 and placed at x = -3, 0 and 3; only f1 matches the recipe.
            GameObject mould = g.formsToClick[i] = Build.Box("f" + (i + 1), 3 * i - 3, 3, g.form.transform);
            mould.AddComponent<FormController>().highlight = Build.Obj("glow", 0, 0, mould.transform);
            mould.GetComponent<FormController>().highlight.SetActive(false);
        }
        g.form.SetActive(false);
        g.rightShelfTransform = Build.Obj("rightShelf", -4, -6).transform;
        g.rightShelfItems = new[] { Build.Box("cream", -5, -6, g.rightShelfTransform), Build.Box("apple", -3, -6, g.rightShelfTransform) };

        g.desert = Build.Seq("desert", 0, 0, "d0");
        Transform d0 = g.desert.children[0].transform;
        DesertController dc = d0.gameObject.AddComponent<DesertController>();
        dc.leftShelfTransform = Build.Obj("leftShelf", 4, -6, d0).transform;
        dc.leftShelfItems = new[] { Build.Box("pear", 4, -6, dc.leftShelfTransform) };
        Transform plate = Build.Obj("plate", 0, 0, d0).transform;
        // The plate holds cream at index 0 and the fruit at index 1; placing them shows these
        // parts.
        dc.items = new[] { Build.Obj("cream", 0, 0, plate), Build.Seq("fruit", 0, 0, "apple", "pear").gameObject };
        dc.items[1].transform.parent = plate;
        foreach (GameObject part in dc.items)
        {
            part.SetActive(false);
        }
        g.desert.gameObject.SetActive(false);
        return g;
    }

    /// <summary>A card comes; the player clicks it, then the mould.</summary>
    static RecipeController Pick(MakeDesert g, string mould)
    {
        // 0.05 s gives the card time to appear so Find can reach it.
        Player.Run(0.05f);
        RecipeController card = GameObject.Find("recipe(Clone)").GetComponent<RecipeController>();
        Player.Click(card.gameObject);
        Player.Click(g.formsToClick.First(f => f.name == mould));
        // 0.6 s lets the mould choice settle before the shelves are used.
        Player.Run(0.6f);
        return card;
    }

    static void Place(MakeDesert g, string item)
    {
        // The right shelf comes first, then the current dessert's left shelf, so one name search
        // covers both.
        GameObject[] shelves = g.rightShelfItems.Concat(g.desert.CurrentChild.GetComponent<DesertController>().leftShelfItems).ToArray();
        Player.Click(shelves.First(s => s.name == item));
    }

    [Fact]
    public void TwoDessertsWin()
    {
        Player.Reset();
        Random.InitState(1);
        MakeDesert g = Scene(2, 3);
        Player.Step();
        for (int round = 0; round < 2; round++)
        {
            RecipeController card = Pick(g, "f1");
            // The chosen mould glows and the mould panel is hidden again.
            Assert.True(g.formsToClick[0].GetComponent<FormController>().highlight.activeSelf);
            Assert.False(g.form.activeSelf);
            DesertController dc = g.desert.CurrentChild.GetComponent<DesertController>();
            // The dessert's left shelf sits at local y = -3, the value set as leftShelfLocalY.
            Assert.Equal(-3, dc.leftShelfTransform.localPosition.y, 3);
            if (round == 0)
            {
                // Harmless: a wrong item costs one life, clicking it again costs nothing.
                Place(g, "apple");
                Place(g, "apple");
            }
            Place(g, "cream");
            Assert.True(dc.items[0].activeSelf);
            ObjectSequence fruit = card.recipeItems[2].GetComponent<ObjectSequence>();
            // The fruit to place is the one the recipe card shows, apple or pear.
            Place(g, fruit.CurrentChild.name);
            // The fruit placed on the plate shows the same child as the recipe's fruit.
            Assert.Equal(fruit.CurrentChildIndex, dc.items[1].GetComponent<ObjectSequence>().CurrentChildIndex);
            Player.Run(1);
        }
        Assert.Equal(1, g.Result);
        // Round 0: click (card), good (mould), bad (first apple), good (cream), good (fruit);
        // round 1 has no mistake, and the repeated apple played nothing.
        Assert.Equal(new[] { "click", "good", "bad", "good", "good", "click", "good", "good", "good" }, Player.Played);
        // Only the first wrong apple cost a life: 3 to 2.
        Assert.Equal(2, g.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WrongMouldsLose()
    {
        Player.Reset();
        Random.InitState(2);
        MakeDesert g = Scene(2, 2);
        Pick(g, "f2");
        Assert.Equal(1, g.lifeHUD._currentLifes);
        // A second wrong mould, f3, uses the last life: two lives, two "bad" sounds, loss.
        Player.Click(g.formsToClick[2]);
        Assert.Equal(0, g.Result);
        Assert.Equal(new[] { "click", "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
