/*
 * Builds a small word-picking game scene entirely in code, plays it through the Player host calls,
 * then exercises candy elements the way a board would, printing each result to the console. Obj,
 * Clip, Seq and Circles are factories that Main uses to assemble the scene objects. Tap clicks one
 * circle and reports only the sounds added by that click, plus the circle's current sprite. Main
 * runs two sections, each starting from Player.Reset(): first the word game, checked at the end
 * through game.Result, the active scene and Player.Errors, then the candy generator and copies of
 * the candies placed on a board.
 */
using System;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part, as Unity's player and the crush-candy kit's board would play it: builds
/// A_PickALettersInSilabes's scene in code, plays it through the host API, then calls the Aiurel
/// candies. The games' own Debug.Log lines are printed as they come.
/// </summary>
class Program
{
    /// <summary>
    /// The position is set in world space after parenting, so the object lands at (x, y) whatever
    /// its parent's position is.
    /// </summary>
    static GameObject Obj(string name, float x, float y, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static AudioClip Clip(string name)
    {
        // 500 samples at 1000 Hz, mono, so each clip lasts half a second.
        return AudioClip.Create(name, 500, 1, 1000, false);
    }

    static ObjectSequence Seq(string name, params string[] children)
    {
        GameObject go = Obj(name, 0, 0, null);
        for (int i = 0; i < children.Length; i++)
            Obj(children[i], 0, 0, go.transform).SetActive(i == 0);
        return go.AddComponent<ObjectSequence>();
    }

    /// <summary>One word's circles, children of its word child, 2 units apart from x.</summary>
    static MultiDimensionalGameObjectArray Circles(Transform wordChild, float x, params bool[] good)
    {
        MultiDimensionalGameObjectArray row = new MultiDimensionalGameObjectArray(good.Length);
        for (int i = 0; i < good.Length; i++)
        {
            // Circle i sits at x + 2i in world space: CASA's circles at 0, 2 and 4, and MAR's
            // single circle at 6.
            row[i] = Obj("circle" + i, x + 2 * i, 0, wordChild);
            row[i].AddComponent<BoxCollider2D>();
            row[i].AddComponent<SpriteRenderer>();
            // isGood is what Main later reads to decide which circles to tap.
            row[i].AddComponent<CircleController>().isGood = good[i];
        }
        return row;
    }

    static void Tap(GameObject circle)
    {
        // Remembers how many sounds were heard before the click, so the printed list holds just
        // the ones this click added.
        int heard = Player.Played.Count;
        SpriteRenderer sRenderer = circle.GetComponent<SpriteRenderer>();
        Console.WriteLine("tap " + circle.transform.parent.name + "/" + circle.name);
        Player.Click(circle);
        Console.WriteLine("  heard [" + string.Join(", ", Player.Played.GetRange(heard, Player.Played.Count - heard)) +
            "], sprite " + (sRenderer.sprite != null ? sRenderer.sprite.name : "none"));
    }

    static void Main()
    {
        Player.Reset();
        // Fixes the random seed so any random choices come out the same on every run.
        UnityEngine.Random.InitState(1);
        Console.WriteLine("== A_PickALettersInSilabes: CASA and MAR, toAsk 2");
        ObjectSequence word = Seq("word", "CASA", "MAR");
        // CASA gets three circles, the first two good and the third bad. MAR gets one good circle,
        // starting at x = 6 so it does not overlap CASA's circles.
        MultiDimensionalGameObjectArray casa = Circles(word.transform.GetChild(0), 0, true, true, false);
        MultiDimensionalGameObjectArray mar = Circles(word.transform.GetChild(1), 6, true);
        GameObject prefabs = Obj("prefabs", 0, 0, null);
        // The holder is inactive, so the effect object under it stays inactive in the scene.
        prefabs.SetActive(false);
        GameObject effect = Obj("goodEffect", 0, 0, prefabs.transform);
        effect.AddComponent<ParticleSystem>();
        A_PickALettersInSilabes game = Obj("game", 0, 0, null).AddComponent<A_PickALettersInSilabes>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.cerintaFX = Clip("instruction");
        // One spoken clip per word, in the same order as the word sequence's children and as
        // wordCircles.
        game.speechFX = new[] { Clip("say CASA"), Clip("say MAR") };
        game.goodEffectPrefab = effect.AddComponent<ParticleSystemCleaner>();
        game.blueCircleSprite = new Sprite { name = "blue" };
        game.picture = Seq("picture", "casa", "mar");
        game.word = word;
        game.wordCircles = new[] { casa, mar };
        game.reListenButton = Obj("reListen", -5, -5, null);
        game.reListenButton.AddComponent<BoxCollider2D>();
        game.toAsk = 2;

        // After one Step the printout reports what was heard so far and which word child is
        // current.
        Player.Step();
        Console.WriteLine("start: heard [" + string.Join(", ", Player.Played) + "], word shown " + word.CurrentChild.name);
        Player.Run(11f);
        Console.WriteLine("after 11 s: heard [" + string.Join(", ", Player.Played) + "]");
        // Whichever word is current now is played first, and the other one second. When CASA comes
        // up, its bad third circle is tapped before the good ones, so a wrong tap is printed
        // alongside the right ones.
        MultiDimensionalGameObjectArray first = word.CurrentChild.name == "CASA" ? casa : mar;
        MultiDimensionalGameObjectArray second = first == casa ? mar : casa;
        if (first == casa)
            Tap(casa[2]);
        // elements keeps the creation order, so the good circles are tapped from left to right.
        foreach (GameObject circle in first.elements)
            if (circle.GetComponent<CircleController>().isGood)
                Tap(circle);
        Player.Run(1.5f);
        Console.WriteLine("next word shown " + word.CurrentChild.name + ", last heard " + Player.Played[Player.Played.Count - 1]);
        if (second == casa)
            Tap(casa[2]);
        foreach (GameObject circle in second.elements)
            if (circle.GetComponent<CircleController>().isGood)
                Tap(circle);
        // Result holds the value of the first die() call and is null if die() was never called;
        // the active scene name shows what die() loaded.
        Console.WriteLine("die(" + game.Result + "), scene loaded next: " + SceneManager.GetActiveScene().name + ", errors: " + Player.Errors.Count);

        // Resets the host before the second section, whose error count is printed at its end.
        Player.Reset();
        Console.WriteLine();
        Console.WriteLine("== Aiurel candies, called as the kit's board would");
        CrushCandyElement[] candiePrefabs = new CrushCandyElement[3];
        GameObject candyAssets = Obj("candies", 0, 0, null);
        // Because the holder is inactive, the prefab candies under it never appear or update on
        // their own.
        candyAssets.SetActive(false);
        for (int i = 0; i < candiePrefabs.Length; i++)
        {
            // Types start at 4, so the three prefabs are candy4, candy5 and candy6, with types 4,
            // 5 and 6.
            GameObject candy = Obj("candy" + (4 + i), 0, 0, candyAssets.transform);
            candy.AddComponent<SpriteRenderer>();
            AiurelCrushElement element = candy.AddComponent<AiurelCrushElement>();
            element.type = 4 + i;
            element.explosionObject = Obj("explosion", 0, 0, candy.transform);
            // The explosion child and its Animator start switched off, so the Explode printout can
            // show whether they were turned on.
            element.explosionObject.SetActive(false);
            element.explosionAnimation = element.explosionObject.AddComponent<Animator>();
            element.explosionAnimation.enabled = false;
            candiePrefabs[i] = element;
        }
        AiurelCandyGenerator generator = new AiurelCandyGenerator();
        generator.candiePrefabs = candiePrefabs;
        // Called by hand before the first getElement, since the generator is made with new.
        generator.Awake();
        CrushCandyElement prefab = generator.getElement();
        Console.WriteLine("getElement: " + prefab.name + " (type " + prefab.type + "), given " + generator.given);
        // Four more draws make five getElement calls in all before given is printed again.
        for (int i = 0; i < 4; i++)
            generator.getElement();
        Console.WriteLine("4 more getElement calls: given " + generator.given);

        Transform board = Obj("board", 1, 1, null).transform;
        CrushCandyElement[] onBoard = new CrushCandyElement[candiePrefabs.Length];
        for (int i = 0; i < candiePrefabs.Length; i++)
            onBoard[i] = UnityEngine.Object.Instantiate(candiePrefabs[i], new Vector3(i, 2, 0), Quaternion.identity, board);
        Player.Step();
        // The cast holds because Instantiate returns the clone's component, which has the same
        // AiurelCrushElement type.
        AiurelCrushElement first4 = (AiurelCrushElement)onBoard[0];
        first4.Selected();
        Player.Run(0.3f);
        Console.WriteLine("Selected: shaking at " + first4.transform.position + ", rotation z " + first4.transform.eulerAngles.z);
        first4.UnSelected();
        Console.WriteLine("UnSelected: back at " + first4.transform.position + ", rotation z " + first4.transform.eulerAngles.z);
        first4.Explode();
        Console.WriteLine("Explode: sprite shown " + first4.GetComponent<SpriteRenderer>().enabled + ", matchable " + first4.matchable +
            ", blocking " + first4.isBlocking + ", explosion shown " + first4.explosionObject.activeSelf + ", animation on " + first4.explosionAnimation.enabled);
        Console.WriteLine("BottomedOut type 4: " + onBoard[0].BottomedOut());
        Console.WriteLine("BottomedOut type 5: " + onBoard[1].BottomedOut() + ", parent " + (onBoard[1].transform.parent == null ? "none" : "board"));
        // Position and scale are read after 1 s, then destruction after another 1.1 s, 2.1 s in
        // total; a destroyed Unity object compares equal to null.
        Player.Run(1f);
        Console.WriteLine("after 1 s: type 5 at " + onBoard[1].transform.position + ", scale " + onBoard[1].transform.localScale.x);
        Player.Run(1.1f);
        Console.WriteLine("after 2.1 s: type 5 destroyed " + (onBoard[1] == null) + ", errors: " + Player.Errors.Count);
    }
}
