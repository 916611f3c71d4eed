/*
 * Plays the owl-shooting game through its real components. Each click fires the cannon, owls that
 * are hit fly off, and a six-step counter counts shots down. Clearing every owl in a level moves
 * the game to the next level. Scene wires the manager, cannon, bullet prefab and two level
 * templates, and Level builds one template of owls, each with a two-look ObjectSequence. Fire
 * performs one click, an optional hit and the cooldown. The tests cover winning across both levels
 * and losing lives when the counter empties or replay is pressed.
 */
using System.Linq;
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ShootOwlsTests
{
    /// <summary>The manager, a cannon, a bullet prefab (kept under an inactive "assets" object, as a
    /// prefab sits outside the scene), a 6-digit shot counter and two inactive level templates: two
    /// owls, then one.</summary>
    static ShootOwlsLevelManager Scene(int lives)
    {
        GameObject assets = Build.Obj("assets");
        assets.SetActive(false);
        // The bullet is named bomba; Fire later finds its spawned copy by the name "bomba(Clone)".
        GameObject bullet = Build.Obj("bomba", 0, 0, assets.transform);
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<CircleCollider2D>();
        bullet.AddComponent<BulletController>();

        ShootOwlsLevelManager m = Build.Add<ShootOwlsLevelManager>("manager");
        m.lifeHUD = Build.Lifes(lives);
        m.boomFX = Build.Clip("boom");
        m.goodFX = Build.Clip("good");
        m.badFX = Build.Clip("bad");
        // The counter has the digits 0 to 5 as children. The tests expect index 5 at the start of
        // each level and one less after each shot.
        m.number = Build.Seq("number", 0, 4, "0", "1", "2", "3", "4", "5");
        m.levelDelay = 0.5f;
        m.replayButton = Build.Box("replay", 6, 4);
        m.levels = new[] { Level(2), Level(1) };

        CanonController c = Build.Add<CanonController>("cannon", 0, -4);
        c.mainScript = m;
        // The 0.2 s cooldown is shorter than the 0.25 s that Fire runs, so back-to-back Fire calls
        // each get a shot.
        c.cooldown = 0.2f;
        c.bulletPrefab = bullet;
        c.bulletSpawnPosition = Build.Obj("spawn", 0, -3.5f, c.transform).transform;
        c.launchGridPoint = Build.Obj("aim", 0, -3, c.transform).transform;
        return m;
    }

    static ShootOwls Level(int owls)
    {
        ShootOwls level = Build.Add<ShootOwls>("level");
        level.owlControllers = new OwlController[owls];
        for (int i = 0; i < owls; i++)
        {
            // Owls stand 3 units apart at y = 2: x = -2 for the first owl and x = 1 for the
            // second.
            GameObject owl = Build.Obj("owl", 3 * i - 2, 2, level.transform);
            owl.AddComponent<PolygonCollider2D>();
            ObjectSequence looks = Build.Seq("looks", 3 * i - 2, 2, "brown", "grey");
            looks.transform.parent = owl.transform;
            foreach (GameObject look in looks.children)
            {
                Build.Obj("wingL", 0, 0, look.transform);
                Build.Obj("wingR", 0, 0, look.transform);
            }
            OwlController oc = level.owlControllers[i] = owl.AddComponent<OwlController>();
            oc.mainscript = level;
            oc.thisSpriteSequence = looks;
            oc.flyAwaySpeed = 0.5f;
            // The tests treat this as a 0.5 s flight up to y = 7, which they check as y > 6.9.
            oc.outOfScreenYCoord = 7;
        }
        level.gameObject.SetActive(false);
        return level;
    }

    /// <summary>A click at the point fires the cannon; the bullet hits the owl, if one is given; then the cooldown passes.</summary>
    static void Fire(Vector3 at, OwlController owl = null)
    {
        Player.MouseDown(at);
        Player.Step();
        if (owl != null)
        {
            // The hit is delivered by hand between press and release, while the new bullet exists.
            Player.Touch(owl.GetComponent<Collider2D>(), GameObject.Find("bomba(Clone)").GetComponent<Collider2D>());
        }
        Player.MouseUp();
        Player.Run(0.25f);
    }

    static int Count(string clip)
    {
        return Player.Played.Count(c => c == clip);
    }

    [Fact]
    public void ShotOwlsFlyOffAndTwoLevelsWin()
    {
        Player.Reset();
        Random.InitState(3);
        ShootOwlsLevelManager m = Scene(2);
        Player.Step();
        ShootOwls first = m.currentLevel;
        OwlController[] owls = first.owlControllers;
        // The counter starts at 5.
        Assert.Equal(5u, m.number.CurrentChildIndex);

        // Harmless: something that is not a bullet touches an owl and is ignored.
        Player.Touch(owls[0].GetComponent<Collider2D>(), Build.Box("leaf", 9, 9).GetComponent<Collider2D>());
        Assert.Equal(0, owls[0].beenShoot);

        Fire(owls[0].transform.position, owls[0]);
        // The cannon turned to aim at the click point.
        Transform cannon = GameObject.Find("cannon").transform;
        // The cannon's right axis points at the owl, within a cosine of 0.999.
        Assert.True(Vector3.Dot(cannon.right, (owls[0].transform.position - cannon.position).normalized) > 0.999f);
        Assert.Equal(new[] { "boom" }, Player.Played);
        // One shot takes the counter from 5 to 4, and the hit starts a tween on the owl.
        Assert.Equal(4u, m.number.CurrentChildIndex);
        Assert.True(DOTween.IsTweening(owls[0].transform));
        Fire(owls[1].transform.position, owls[1]);
        // The last hits come 0.25 s apart, less than the 0.5 s flight: each owl reports once out.
        Fire(owls[0].transform.position, owls[0]);
        Fire(owls[1].transform.position, owls[1]);
        // Four shots at the first level take the counter through 5, 4, 3, 2 to 1.
        Assert.Equal(1u, m.number.CurrentChildIndex);
        Player.Run(0.4f);
        Assert.True(owls[0].transform.position.y > 6.9f && owls[1].transform.position.y > 6.9f);
        // Each owl was hit twice but flies off once, and only one good sound plays for the whole
        // cleared level.
        Assert.Equal(1, Count("good"));

        // Another 0.5 s, matching levelDelay, replaces the cleared level with the second template.
        // The level index is 1, the level has one owl, the counter is back at 5 and there is no
        // result yet.
        Player.Run(0.5f);
        Assert.True(first == null);
        Assert.Equal(1, m.currentLevelIndex);
        Assert.Single(m.currentLevel.owlControllers);
        Assert.Equal(5u, m.number.CurrentChildIndex);
        Assert.Null(m.Result);

        OwlController owl = m.currentLevel.owlControllers[0];
        Fire(owl.transform.position, owl);
        Fire(owl.transform.position, owl);
        // Clearing the last level sets Result to 1. Six shots made six booms, there are two goods
        // for two levels and no life was lost.
        Player.Run(1.1f);
        Assert.Equal(1, m.Result);
        Assert.Equal(6, Count("boom"));
        Assert.Equal(2, Count("good"));
        Assert.Equal(0, Count("bad"));
        Assert.Equal(2, m.lifeHUD._currentLifes);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void EmptyCounterAndReplayCostLives()
    {
        Player.Reset();
        Random.InitState(4);
        ShootOwlsLevelManager m = Scene(3);
        Player.Step();
        // Five shots at (4, 0) hit nothing. The fifth empties the counter, costs a life, plays bad
        // and puts the counter back at 5.
        for (int i = 0; i < 5; i++)
        {
            Fire(new Vector3(4, 0, 0));
        }
        Assert.Equal(2, m.lifeHUD._currentLifes);
        Assert.Equal(5u, m.number.CurrentChildIndex);
        Assert.Equal(1, Count("bad"));

        // Pressing replay also costs a life and plays bad.
        Player.Click(m.replayButton);
        Player.Run(0.25f);
        Assert.Equal(1, m.lifeHUD._currentLifes);
        Assert.Equal(2, Count("bad"));

        // On the last life, the shot that empties the counter ends the game.
        for (int i = 0; i < 4; i++)
        {
            Fire(new Vector3(4, 0, 0));
        }
        Assert.Null(m.Result);
        // The fifth shot on the last life takes lives to 0 and sets Result to 0.
        Fire(new Vector3(4, 0, 0));
        Assert.Equal(0, m.lifeHUD._currentLifes);
        Assert.Equal(0, m.Result);
        Assert.Equal(3, Count("bad"));
        Assert.Empty(Player.Errors);
    }
}
