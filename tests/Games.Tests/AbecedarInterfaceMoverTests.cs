using EduUtils.Events;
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
        mover.transitionSpeed = 1f;
        Player.Step();
        int clicks = 0;
        button.GetComponent<MouseEventSystem>().MouseEvent += (go, type) => clicks += type == MouseEventType.CLICK ? 1 : 0;

        Player.Click(button);
        Player.Run(0.5f);
        Assert.True(mover.IsAnimating);
        // A click on the button while it is still moving is ignored.
        Player.Click(button);
        Assert.Equal(2, clicks);
        Player.Run(0.5f);
        Assert.False(mover.IsAnimating);
        Assert.Equal(10f, cam.position.x, 3);
        Assert.Equal(new Vector3(5, -3, 0), button.transform.position);
        Assert.Equal(-1f, button.transform.localScale.x, 3);
        Assert.Equal(AbecedarInterfaceMover.InterfaceState.RIGHT, mover.CurrentState);

        Player.Click(button);
        Player.Run(1f);
        Assert.Equal(0f, cam.position.x, 3);
        Assert.Equal(new Vector3(-5, -3, 0), button.transform.position);
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.Equal(3, clicks);
        Assert.Empty(Player.Errors);
    }
}
