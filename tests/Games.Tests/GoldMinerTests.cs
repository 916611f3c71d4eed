/*
 * Plays GoldMiner with key presses and trigger contacts and checks sounds, lives, levels and
 * result. Scene builds an inactive item template with normal and hooked sprites and five letters,
 * a hook on a pivot with rope limits and swing angles, a badger at (-8, -3), and the game's limits
 * and counters. Shoot presses Space, makes the hook and then the badger touch the item, and waits
 * 1.5 s for the haul to resolve. Count counts a sound by name in Player.Played.
 */
using System.Linq;
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class GoldMinerTests
{
    /// <summary>The hook swings on a pivot at the origin; items (letters "good0", "good1", three bad)
    /// are placed below it, within reach; the badger waits at the left.</summary>
    static GoldMiner Scene(int toAsk, int lives, float bursucTimer)
    {
        GameObject assets = Build.Obj("assets");
        // An inactive parent keeps the template item from running; the game creates its own items
        // from goodItems.
        assets.SetActive(false);
        GameObject root = Build.Obj("marioneta", 0, 0, assets.transform);
        GameObject normal = Build.Box("normal", 0, 0, root.transform);
        GameObject hooked = Build.Box("hooked", 0, 0, root.transform);
        hooked.SetActive(false);
        // Two letters are named "good0" and "good1" and three are named "b2" to "b4"; the number
        // of good items on screen depends on which letter each item shows.
        ObjectSequence letters = Build.Seq("letters", 0, 0, "good0", "good1", "b2", "b3", "b4");
        letters.transform.parent = root.transform;
        GoldMinerItem item = root.AddComponent<GoldMinerItem>();
        item.sprites = root.AddComponent<ObjectSequence>();
        item.sprites.children = new[] { normal, hooked };
        item.letters = letters;
        item.speedModif = 1;

        GameObject pivot = Build.Box("pivot");
        pivot.GetComponent<Collider2D>().isTrigger = true;
        GameObject rope = Build.Obj("rope", 0, 0, pivot.transform);
        rope.transform.localScale = new Vector3(1, 1.2f, 1);
        GameObject ropeEnd = Build.Obj("ropeEnd", 0, -1, rope.transform);
        GameObject hookGo = Build.Obj("hook", 0, -1.2f, pivot.transform);
        GoldMinerHook hook = pivot.AddComponent<GoldMinerHook>();
        hook.rope = rope.transform;
        hook.ropeEnd = ropeEnd.transform;
        hook.hook = hookGo.transform;
        hook.hookTarget = Build.Obj("target", 0, -1.2f, hookGo.transform).transform;
        hook.minHookDistance = 1;
        hook.maxHookDistance = 6;
        hook.relativeRopeGrowSpeed = 10;
        hook.minRotation = 300;
        // The swing limits, 300 and 60 degrees, lie on either side of 0.
        hook.maxRotation = 60;
        hook.relativeRopeRotationSpeed = 30;

        GoldMiner m = Build.Add<GoldMiner>("game");
        m.lifeHUD = Build.Lifes(lives);
        m.goodFX = Build.Clip("good");
        m.hookDownFX = Build.Clip("down");
        m.hookUpFX = Build.Clip("up");
        m.badFX = Build.Clip("bad");
        m.circleRotateAnimation = Build.Add<DOTweenAnimation>("circle");
        m.circleRotateAnimation.animationType = DOTweenAnimationType.Rotate;
        m.circleRotateAnimation.endValueV3 = new Vector3(0, 0, -360);
        // In DOTween, loops = -1 repeats the rotation forever.
        m.circleRotateAnimation.loops = -1;
        m.bursuc = Build.Box("bursuc", -8, -3);
        // The badger is a kinematic trigger, so its contacts come from the tests and not from
        // physics pushes.
        m.bursuc.GetComponent<Collider2D>().isTrigger = true;
        m.bursuc.AddComponent<Rigidbody2D>().isKinematic = true;
        m.hook = hook;
        m.blackScreen = Build.Add<SpriteRenderer>("black");
        m.goodItems = new[] { item };
        m.upperLimit = Build.Obj("upper", 5, -1).transform;
        m.lowerLimit = Build.Obj("lower", -5, -5).transform;
        m.badZone = Build.Box("rocks", 0, 10).GetComponent<Collider2D>();
        m.goodEffectPrefab = Build.Effect();
        m.itemsToGenPerLevel = 5;
        m.toAsk = toAsk;
        // The badger interval: the loss test with 3 s sees it already running at 4 s.
        m.bursucTimer = bursucTimer;
        m.bursucRunSpeed = 20;
        m.bursucRunXCoord = 8;
        return m;
    }

    /// <summary>Space shoots the hook; the item, if any, is caught on the way down; then it comes back and resolves.</summary>
    static void Shoot(GoldMiner m, GoldMinerItem item)
    {
        Player.Key(KeyCode.Space);
        Player.Step();
        if (item != null)
        {
            // The hook catches the sprite currently shown by the item, not the item root.
            Player.Touch(m.hook.GetComponent<Collider2D>(), item.sprites.CurrentChild.GetComponent<Collider2D>());
            // The badger passing the item on the hook leaves it there.
            Player.Touch(m.bursuc.GetComponent<Collider2D>(), item.sprites.CurrentChild.GetComponent<Collider2D>());
        }
        // 1.5 s lets the hook come back up and resolve the catch before the next shot.
        Player.Run(1.5f);
    }

    static int Count(string clip)
    {
        return Player.Played.Count(c => c == clip);
    }

    [Fact]
    public void GoodItemsHauledInWinTwoLevels()
    {
        Player.Reset();
        Random.InitState(8);  // draws a level with fewer than two good items: it is drawn again
        GoldMiner m = Scene(2, 3, 100);
        // 1.5 s lets the first level fill with all five items and allow clicks.
        Player.Run(1.5f);
        Assert.True(m.canClick);
        Assert.Equal(5, m.itemsOnScreen.Count);

        // Harmless: a shot that catches nothing comes back empty and the hook swings again.
        Shoot(m, null);
        // The empty shot plays "down" only: no "up", no "good".
        Assert.Equal(new[] { "down" }, Player.Played);
        Assert.True(m.hook.isRotating && m.canClick);

        for (int level = 1; level <= 2; level++)
        {
            // asked counts the level being played, from 1.
            Assert.Equal(level, m.asked);
            GoldMinerItem[] goods = m.itemsOnScreen.Where(i => i.good).ToArray();
            Assert.True(goods.Length >= 2);
            foreach (GoldMinerItem good in goods)
            {
                Shoot(m, good);
                Assert.True(good == null);
            }
            Player.Run(1.5f);
        }
        Assert.Equal(1, m.Result);
        // Each successful haul plays "down", "up" and "good"; the extra "down" comes from the
        // empty shot.
        Assert.Equal(Count("down") - 1, Count("up"));
        Assert.Equal(Count("up"), Count("good"));
        Assert.Equal(0, Count("bad"));
        Assert.Equal(3, m.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BadgerAndBadItemTakeTheLives()
    {
        Player.Reset();
        Random.InitState(6);
        GoldMiner m = Scene(1, 2, 3);
        Player.Run(4);
        // After 4 s with a 3 s interval the badger has left its start at x = -8.
        Assert.True(m.bursuc.transform.position.x > -8);
        // The badger running over the hook's collider ignores it.
        Player.Touch(m.bursuc.GetComponent<Collider2D>(), m.hook.hook.gameObject.AddComponent<BoxCollider2D>());
        GoldMinerItem stolen = m.itemsOnScreen.First(i => i.good);
        Player.Touch(m.bursuc.GetComponent<Collider2D>(), stolen.sprites.CurrentChild.GetComponent<Collider2D>());
        // Taking a good item costs one life and plays "bad"; touching the hook cost nothing.
        Assert.Equal(new[] { "bad" }, Player.Played);
        Assert.Equal(1, m.lifeHUD._currentLifes);
        // A further 2.2 s passes the next 3 s mark, so the badger is back near its start.
        Player.Run(2.2f);
        // The run took the 3 s interval: the badger went back to its start, and the next run just began.
        Assert.True(m.bursuc.transform.position.x < -7);
        Assert.True(stolen == null);
        Assert.DoesNotContain(stolen, m.itemsOnScreen);
        Assert.Null(m.Result);

        Shoot(m, m.itemsOnScreen.First(i => !i.good));
        // The bad item takes the last life, which ends the game as lost.
        Assert.Equal(0, m.lifeHUD._currentLifes);
        Assert.Equal(0, m.Result);
        Assert.Equal(2, Count("bad"));
        Assert.Empty(Player.Errors);
    }
}
