using UnityEngine;
using Xunit;

// One short test a job of shared/JOBS.md, each through frames and keys as Unity runs the scripts.
public class JobTests
{
    [Fact]
    public void RunsAlongTheCameraForwardAndStopsOnRelease()
    {
        Scene scene = new Scene();
        Input.Hold(KeyCode.Z);
        Scene.Frames(20);
        Vector3 ran = scene.deer.transform.position;
        Assert.True(ran.z > 1 && Mathf.Abs(ran.x) < 1e-4f, ran.ToString());
        Assert.True(GroundMovements.speed > 5.5f);

        Input.Release(KeyCode.Z);
        Scene.Frames(1);
        Assert.Equal(Vector3.zero, scene.body.velocity);
        Assert.Equal(5, GroundMovements.speed);
    }
}
