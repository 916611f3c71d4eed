/*
 * Checks that a click on the button makes AbecedarInterfaceMover pan the camera between the two
 * stateXPositions, move the button between the two moverPositions and flip it through
 * localScale.x, and that clicks during a pan are ignored.
 */
using UnityEngine;
using Xunit;

public class AbecedarInterfaceMoverTests
{
    [Fact]
    public void ClickPansToTheRightAndBackIgnoringClicksWhileMoving()
    {
        Player.Reset();
        Random.InitState(1);
        Transform cam = Camera.main.transform;
        GameObject button = Build.Box("moveButton", -5, -3);
        AbecedarInterfaceMover mover = Build.Add<AbecedarInterfaceMover>("mover");
        mover.moveButton = button.transform;
        mover.mainCamera = cam;
        mover.moverPositions = new[] { new Vector3(-5, -3, 0), new Vector3(5, -3, 0) };
        mover.stateXPositions = new[] { 0f, 10f };
        // At speed 1, the test expects the pan from x 0 to x 10 to be partway after 0.5 and
        // finished after 1.0, to 3 decimals.
        mover.transitionSpeed = 1f;
        Player.Step();

        Player.Click(button);
        Player.Run(0.5f);
        float mid = cam.position.x;
        Assert.True(mid > 0 && mid < 10);
        // A click on the button while it is still moving is ignored: the camera goes on to the right.
        Player.Click(button);
        Assert.True(cam.position.x >= mid);
        Player.Run(0.5f);
        Assert.Equal(10f, cam.position.x, 3);
        Assert.Equal(new Vector3(5, -3, 0), button.transform.position);
        Assert.Equal(-1f, button.transform.localScale.x, 3);

        Player.Click(button);
        Player.Run(1f);
        Assert.Equal(0f, cam.position.x, 3);
        Assert.Equal(new Vector3(-5, -3, 0), button.transform.position);
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.Empty(Player.Errors);
    }
}
