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

    [Fact]
    public void AimsAtTheNearestHitBeyondTheDeerOrElseAheadOfTheCamera()
    {
        Scene scene = new Scene(20);
        Input.Hold(KeyCode.Space);
        Scene.Frames(2);
        Scene.Near(new Vector3(0, 1.4f, 95).normalized, JumpPreview.jumpDirection);

        Scene.Box("Between", new Vector3(20, 2, -2), new Vector3(1, 1, 1), 3);
        Scene.Box("Near", new Vector3(20, 2, 10), new Vector3(1, 1, 1), 3);
        Scene.Box("Far", new Vector3(20, 2, 15), new Vector3(1, 1, 1), 3);
        Vector3 held = scene.deer.transform.position;
        Scene.Frames(3);
        Scene.Near(new Vector3(0, 1.4f, 9.5f).normalized, JumpPreview.jumpDirection);
        Assert.Equal(Vector3.zero, scene.body.velocity);
        Assert.Equal(held, scene.deer.transform.position);
    }

    [Fact]
    public void DeathInFlightRespawnsTheDeerAtRest()
    {
        Scene scene = new Scene();
        Scene.Box("Spikes", new Vector3(0, 2, 6), new Vector3(2, 2, 1), 7, true);
        Scene.AimAndJump(40);
        Scene.Near(Scene.spawn, scene.deer.transform.position);
        Assert.Equal(Vector3.zero, scene.body.velocity);
        Assert.False(Jump.isJumping || Jump.isJumpPreview || Jump.isPossessing);
    }

    [Fact]
    public void ObstacleAroundAPossessedObjectSparesTheDeerUntilHalfASecondAfterItLeaves()
    {
        Scene scene = new Scene();
        GameObject log = Scene.Box("Log", new Vector3(0, 1.5f, 8), new Vector3(1, 2, 6), 6);
        GameObject thorns = Scene.Box("Thorns", new Vector3(0, 1.5f, 9.5f), new Vector3(3, 3, 3), 7, true);
        log.AddComponent<InsideObstacle>().Obstacle = thorns;
        Scene.AimAndJump(40);
        Assert.True(Jump.isPossessing);
        Scene.Near(log.transform.position, scene.deer.transform.position);

        Scene.AimAndJump(30);
        Assert.True(scene.deer.transform.position.z > 11.5f);
        thorns.transform.position = scene.deer.transform.position;
        Scene.Frames(1);
        Scene.Near(Scene.spawn, scene.deer.transform.position);
    }

    [Fact]
    public void EnemyHidesWhenTheDeerLeavesItWhilePossessingIt()
    {
        Scene scene = new Scene();
        GameObject boar = Scene.Box("Boar", new Vector3(0, 2, 6), new Vector3(1, 2, 1), 6, true);
        boar.AddComponent<Enemy>();
        GameObject fox = Scene.Box("Fox", new Vector3(0, 2, 12), new Vector3(1, 2, 1), 6, true);
        fox.AddComponent<Enemy>();
        Scene.Box("Spikes", new Vector3(6, 2, 6), new Vector3(1, 1, 1), 7, true);
        Scene.AimAndJump(40);
        Assert.True(Jump.isPossessing);
        Assert.False(scene.meshes.activeInHierarchy);

        // Ridden into the spikes: the deer dies, shows again and leaves the boar.
        boar.transform.position = new Vector3(6, 2, 6);
        Scene.Frames(3);
        Scene.Near(Scene.spawn, scene.deer.transform.position);
        Assert.True(scene.meshes.activeInHierarchy);
        Assert.False(boar.activeInHierarchy);

        // Jumping out clears the possessed object, so the fox stays.
        Scene.AimAndJump(70);
        Assert.Equal(fox, Jump.possessed);
        Scene.AimAndJump(20);
        Assert.False(Jump.isPossessing);
        Assert.True(fox.activeInHierarchy);
    }

    [Fact]
    public void HedgehogTurnsItsBackToTheDeerAndHolds()
    {
        new Scene();
        GameObject hedgehog = new GameObject("Hedgehog");
        hedgehog.transform.position = new Vector3(10, 0.6f, 0);
        hedgehog.AddComponent<Hedgehog>();
        Scene.Frames(300);
        Vector3 back = -hedgehog.transform.forward;
        Assert.InRange(Vector3.SignedAngle(new Vector3(-1, 0, 0), back, Vector3.up), -5, 5);
        Scene.Frames(10);
        Scene.Near(back, -hedgehog.transform.forward, 1e-6f);
    }

    [Fact]
    public void FollowerKeepsItsOffsetInTheTargetsAxes()
    {
        Engine.Reset();
        GameObject target = new GameObject("Target");
        GameObject follower = new GameObject("Follower");
        follower.transform.position = new Vector3(2, 0, 0);
        follower.AddComponent<FollowObject>().obj = target;
        Scene.Frames(1);
        Scene.Near(new Vector3(2, 0, 0), follower.transform.position);

        target.transform.position = new Vector3(1, 0, 0);
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        Scene.Frames(1);
        Scene.Near(new Vector3(1, 0, -2), follower.transform.position);
    }
}
