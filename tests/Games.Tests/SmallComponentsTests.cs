/*
 * Checks four stand-alone components in small scenes: the trampoline's squash and spring-back, a
 * letter sequence that follows another, a circle removed below y = -7, and a pair of portals that
 * pass a bullet between them. Every test ends by asserting that no errors were logged.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

/// <summary>The components no game file uses, each in a scene as it would be.</summary>
public class SmallComponentsTests
{
    [Fact]
    public void TrambulinaCompressesOnACollisionAndSpringsBack()
    {
        Player.Reset();
        Random.InitState(1);
        GameObject tramp = Build.Box("trambulina");
        TrambulinaController tc = tramp.AddComponent<TrambulinaController>();
        // topWood starts at local y 0.2; the tests later expect the arcs back at y scale 1.
        tc.topWood = Build.Obj("topWood", 0, 0.2f, tramp.transform).transform;
        tc.arcs = new[] { Build.Obj("arc0", -0.5f, 0, tramp.transform).transform, Build.Obj("arc1", 0.5f, 0, tramp.transform).transform };
        Player.Step();
        Collider2D ball = Build.Box("ball", 0, 1).GetComponent<Collider2D>();
        // 0.1 s after a touch, topWood is at -0.1 and the arcs are flattened to y scale 0. After
        // another 0.15 s both are back where they started.
        Player.Touch(ball, tramp.GetComponent<Collider2D>());
        Player.Run(0.1f);
        Assert.Equal(-0.1f, tc.topWood.localPosition.y, 3);
        Assert.All(tc.arcs, a => Assert.Equal(0f, a.localScale.y, 3));
        Player.Run(0.15f);
        Assert.Equal(0.2f, tc.topWood.localPosition.y, 3);
        Assert.All(tc.arcs, a => Assert.Equal(1f, a.localScale.y, 3));
        // A second touch compresses the trampoline again, so it can be set off repeatedly.
        Player.Touch(ball, tramp.GetComponent<Collider2D>());
        Player.Run(0.1f);
        Assert.Equal(-0.1f, tc.topWood.localPosition.y, 3);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LetterFollowerFollowsTheOtherSequencesIndex()
    {
        Player.Reset();
        Random.InitState(2);
        LetterFollower follower = Build.Add<LetterFollower>("follower");
        follower.thisSequence = Build.Seq("lower", 0, 0, "a", "b", "c");
        follower.sequenceToFollow = Build.Seq("upper", 0, 2, "A", "B", "C");
        Player.Step();
        // Only the followed sequence is changed. One step later the follower shows the same index,
        // with only "c" active.
        follower.sequenceToFollow.setCurrentChildIndex(2);
        Player.Step();
        Assert.Equal(2u, follower.thisSequence.CurrentChildIndex);
        Assert.Equal(new[] { "c" }, follower.thisSequence.children.Where(c => c.activeSelf).Select(c => c.name));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LetterCircleIsDestroyedBelowMinusSeven()
    {
        Player.Reset();
        Random.InitState(3);
        // At -6.9, just above the limit, the circle survives a step; moved to -7.1, it is
        // destroyed on the next step.
        LetterCircleController circle = Build.Add<LetterCircleController>("circle", 0, -6.9f);
        Player.Step();
        Assert.False(circle == null);
        circle.transform.position = new Vector3(0, -7.1f, 0);
        Player.Step();
        Assert.True(circle == null);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TeleporterMovesABombaToTheOtherPortal()
    {
        Player.Reset();
        Random.InitState(4);
        GameObject portal = Build.Box("portal");
        portal.GetComponent<Collider2D>().isTrigger = true;
        GameObject other = Build.Box("otherPortal", 10, 5);
        other.GetComponent<Collider2D>().isTrigger = true;
        // The other portal is turned 90 degrees, and that turn is applied to the velocity.
        other.transform.eulerAngles = new Vector3(0, 0, 90);
        portal.AddComponent<TeleporterController>().otherPortal = other;
        other.AddComponent<TeleporterController>().otherPortal = portal;
        GameObject rock = Build.Box("rock", 0, 0);
        // The box gets a spawned bullet's name, and its rigidbody moves at (3, 0).
        GameObject bomba = Build.Box("bomba(Clone)", 0, 0);
        Rigidbody2D body = bomba.AddComponent<Rigidbody2D>();
        body.velocity = new Vector2(3, 0);
        Player.Step();
        // Anything that is not a bomba stays where it is.
        Player.Touch(portal.GetComponent<Collider2D>(), rock.GetComponent<Collider2D>());
        Assert.Equal(Vector3.zero, rock.transform.position);
        Player.Touch(portal.GetComponent<Collider2D>(), bomba.GetComponent<Collider2D>());
        // Arriving inside the other portal does not send it back until it has left.
        Player.Touch(other.GetComponent<Collider2D>(), bomba.GetComponent<Collider2D>());
        Assert.Equal(new Vector3(10, 5, 0), bomba.transform.position);
        // The velocity is mirrored, then turned as the other portal is turned.
        Assert.Equal(0f, body.velocity.x, 3);
        // Mirroring (3, 0) gives (-3, 0), and turning that by 90 degrees gives (0, -3).
        Assert.Equal(-3f, body.velocity.y, 3);
        // Leaving the other portal rearms it; the next touch sends the bomba back to the first
        // portal at the origin.
        Player.Leave(other.GetComponent<Collider2D>(), bomba.GetComponent<Collider2D>());
        Player.Touch(other.GetComponent<Collider2D>(), bomba.GetComponent<Collider2D>());
        Assert.Equal(Vector3.zero, bomba.transform.position);
        Assert.Empty(Player.Errors);
    }
}
