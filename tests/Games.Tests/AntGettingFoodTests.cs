/*
 * Plays AntGettingFood through Player. Scene builds six letter circles, each holding a letter
 * sequence, a background, a hidden potion button and a hidden skates button. It also builds crumb,
 * potion and skate prefabs with Rigidbody2D under an inactive holder, a trigger hole and an
 * AntController wired back to the game. Shown finds a visible circle whose letter is or is not
 * child 0. The win test drops three crumbs into the hole while using a potion and skates, and the
 * loss test picks wrong letters until the lives run out.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class AntGettingFoodTests
{
    /// <summary>Six circles (two groups of three), each holding a letter (child 0 "a" correct), a
    /// background, a potion and skates button; the crumb and pickup prefabs; the ant and the hole.</summary>
    static AntGettingFood Scene(int lives)
    {
        GameObject assets = Build.Obj("assets");
        assets.SetActive(false);
        AntGettingFood g = Build.Add<AntGettingFood>("game");
        g.lifeHUD = Build.Lifes(lives);
        g.goodFX = Build.Clip("good");
        g.badFX = Build.Clip("bad");
        g.clickFX = Build.Clip("click");
        g.goodEffectPrefab = Build.Effect();
        g.breadCrumbPrefab = Build.Box("firimitura", 0, 0, assets.transform);
        g.potionPrefab = Build.Box("potion", 0, 0, assets.transform);
        g.rollerSkatePrefab = Build.Box("roller_skates", 0, 0, assets.transform);
        foreach (Transform t in assets.transform)
        {
            t.gameObject.AddComponent<Rigidbody2D>();
        }
        // Three crumbs win, matching the three crumbs the win test drops into the hole.
        g.breadCrumbsNeededToWin = 3;
        g.circleLettersMoveSpeed = 1;
        g.circleLettersWaitTime = 1;
        g.circleLetterYCoordToMoveInitial = 2;
        g.circleLetterYCoordToMove = 1;
        int n = 6;
        g.letters = new ObjectSequence[n];
        g.letterBgs = new ObjectSequence[n];
        g.potions = new GameObject[n];
        g.rollerSkates = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            // The circles sit at x -5, -3, -1, 1, 3 and 5, all at y 2.
            Transform circle = Build.Obj("circle", 2 * i - 5, 2).transform;
            g.letters[i] = Build.Seq("letter", 2 * i - 5, 2, "a", "b", "c", "d");
            g.letters[i].gameObject.AddComponent<BoxCollider2D>();
            g.letterBgs[i] = Build.Seq("bg", 2 * i - 5, 2, "bg0", "bg1");
            g.potions[i] = Build.Box("potionBtn", 2 * i - 5, 2);
            g.rollerSkates[i] = Build.Box("skatesBtn", 2 * i - 5, 2);
            foreach (Component c in new Component[] { g.letters[i], g.letterBgs[i], g.potions[i].transform, g.rollerSkates[i].transform })
            {
                // Parenting all four parts to the circle means hiding a circle hides its letter,
                // and Shown relies on activeInHierarchy for that.
                c.transform.parent = circle;
            }
            g.potions[i].SetActive(false);
            g.rollerSkates[i].SetActive(false);
        }
        g.groundHole = Build.Box("hole", 8, -4);
        g.groundHole.GetComponent<Collider2D>().isTrigger = true;

        AntController ant = g.antController = Build.Add<AntController>("ant", 0, -4);
        ant.gameObject.AddComponent<BoxCollider2D>();
        ant.mainScript = g;
        // m_MaxSpeed on this component is checked after the skates are lost to the wall.
        ant.platformCharacter2D = ant.gameObject.AddComponent<PlatformerCharacter2D>();
        ant.displayPotion = Build.Obj("potionIcon");
        ant.displaySkate = Build.Obj("skateIcon");
        ant.displayPotion.SetActive(false);
        ant.displaySkate.SetActive(false);
        ant.displayPotionRenderer = ant.displayPotion.AddComponent<SpriteRenderer>();
        ant.displayRollerSkateRenderer = ant.displaySkate.AddComponent<SpriteRenderer>();
        return g;
    }

    static ObjectSequence Shown(AntGettingFood g, bool good)
    {
        // Child 0 is letter "a", the correct one; First throws if no visible circle matches.
        return g.letters.First(l => l.gameObject.activeInHierarchy && (l.CurrentChildIndex == 0) == good);
    }

    static Collider2D Col(string name)
    {
        // Spawned items are found by their Unity clone names, such as "potion(Clone)".
        return GameObject.Find(name).GetComponent<Collider2D>();
    }

    [Fact]
    public void CrumbsInTheHoleWin()
    {
        Player.Reset();
        Random.InitState(1);
        AntGettingFood g = Scene(3);
        Player.Step();
        Collider2D hole = g.groundHole.GetComponent<Collider2D>();
        Collider2D ant = g.antController.GetComponent<Collider2D>();

        Player.Click(Shown(g, true).gameObject);
        Rigidbody2D crumb = g.breadCrumbs.Single();
        // A correct letter spawns one crumb of mass 5, and once the ant touches the potion the
        // crumb's mass drops to 0.5.
        Assert.Equal(5, crumb.mass);

        Player.Click(g.potions.Single(p => p.activeInHierarchy));
        // "good" comes from the letter and "click" from the potion button.
        Assert.Equal(new[] { "good", "click" }, Player.Played);
        Player.Touch(ant, Col("potion(Clone)"));
        Assert.True(g.antController.displayPotion.activeSelf);
        Assert.Equal(0.5f, crumb.mass);
        Player.Touch(hole, crumb.GetComponent<Collider2D>());

        Player.Run(1);
        Player.Click(g.rollerSkates.Single(p => p.activeInHierarchy));
        // The skates fall against a wall, which takes them: the ant keeps its speed.
        StopAntWallController wall = Build.Box("wall", 9, 0).AddComponent<StopAntWallController>();
        wall.thisBoxCollider2D = wall.GetComponent<BoxCollider2D>();
        Player.Step();
        Player.Touch(wall.thisBoxCollider2D, Col("roller_skates(Clone)"));
        Player.Step();
        Assert.Null(GameObject.Find("roller_skates(Clone)"));
        // The ant's top speed is still 10 after the wall took the skates.
        Assert.Equal(10, g.antController.platformCharacter2D.m_MaxSpeed);
        Player.Click(Shown(g, true).gameObject);
        Player.Touch(hole, g.breadCrumbs[0].GetComponent<Collider2D>());
        Player.Run(1);

        // Harmless: a potion falling into the hole goes, but is not counted as the third crumb.
        Player.Click(Shown(g, true).gameObject);
        Player.Click(g.potions.Single(p => p.activeInHierarchy));
        Player.Touch(hole, Col("potion(Clone)"));
        Player.Step();
        Assert.Null(GameObject.Find("potion(Clone)"));
        // The potion in the hole leaves Result null, so only two crumbs are counted so far.
        Assert.Null(g.Result);
        Player.Touch(hole, g.breadCrumbs[0].GetComponent<Collider2D>());
        Assert.Equal(1, g.Result);
        // Six good sounds in all over the three rounds, and no life is lost.
        Assert.Equal(6, Player.Played.Count(c => c == "good"));
        Assert.Equal(3, g.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void WrongLettersLose()
    {
        Player.Reset();
        Random.InitState(2);
        AntGettingFood g = Scene(2);
        Player.Step();
        Player.Click(Shown(g, false).gameObject);
        // A wrong letter takes the 2 lives down to 1; the wait of 1 lets the next letters show.
        Assert.Equal(1, g.lifeHUD._currentLifes);
        Player.Run(1);
        Player.Click(Shown(g, false).gameObject);
        Assert.Equal(0, g.Result);
        Assert.Equal(new[] { "bad", "bad" }, Player.Played);
        Assert.Empty(Player.Errors);
    }
}
