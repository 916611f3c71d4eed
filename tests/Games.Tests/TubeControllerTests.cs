using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class TubeControllerTests
{
    static ObjectSequence Ball(int colour, float x = 0, float y = 0)
    {
        ObjectSequence ball = Build.Seq("ball", x, y, "red", "blue");
        ball.setCurrentChildIndex(colour);
        return ball;
    }

    [Fact]
    public void TubeStacksPopsAndTellsFullEmptyAndColour()
    {
        Player.Reset();
        Random.InitState(1);
        // Three slots, top (0) to bottom (2); two red balls stack into the bottom two.
        TubeController tube = Build.Add<TubeController>("tube");
        tube.topPosition = Build.Obj("top", 0, 4, tube.transform).transform;
        tube.positions = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            tube.positions[i] = Build.Obj("slot" + i, 0, 2 - i, tube.transform).transform;
        }
        ObjectSequence low = Ball(0), high = Ball(0);
        tube.balls = new[] { high, low };
        Player.Step();
        Assert.Equal(new[] { tube.positions[1], tube.positions[2] }, new[] { high.transform.parent, low.transform.parent });
        Assert.Equal(new Vector3(0, 1, 0), high.transform.position);
        Assert.False(tube.IsFull());
        Assert.False(tube.IsEmpty());
        Assert.Equal(0, tube.GetFirstBallSequenceIndex());

        // A blue ball popped in on top keeps its place; the tube is full but mixed.
        ObjectSequence blue = Ball(1, 5, 5);
        tube.PopIn(blue.transform, tube.GetFirstFreePosition());
        Assert.Equal(tube.positions[0], blue.transform.parent);
        Assert.Equal(new Vector3(5, 5, 0), blue.transform.position);
        Assert.True(tube.IsFull());
        Assert.Equal(1, tube.GetFirstBallSequenceIndex());
        Assert.False(tube.IsTubeFullAndSameColor());

        // Out comes the top ball; painted red and put back, the tube is full of one colour.
        Assert.Same(blue, tube.PopOut());
        Assert.Null(blue.transform.parent);
        Assert.False(tube.IsFull());
        Assert.False(tube.IsTubeFullAndSameColor());
        blue.setCurrentChildIndex(0);
        tube.PopIn(blue.transform, 0);
        Assert.True(tube.IsTubeFullAndSameColor());

        // Emptied top first, the tube is empty and has nothing more to give.
        Assert.Equal(new[] { blue, high, low }, new[] { tube.PopOut(), tube.PopOut(), tube.PopOut() });
        Assert.True(tube.IsEmpty());
        Assert.Null(tube.PopOut());
        Assert.Equal(-1, tube.GetFirstBallSequenceIndex());
        Assert.Empty(Player.Errors);
    }
}
