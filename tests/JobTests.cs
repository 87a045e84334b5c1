/*
 * Drives the gameplay scripts frame by frame, holding and releasing keys and setting mouse axes
 * through Input, then asserts on positions, velocities, materials and the scripts' static fields.
 * Most tests start from a new Scene and use its helpers to add boxes, run frames and jump; the
 * others call Engine.Reset and build just the objects they need. The engine and the scripts keep
 * static state, Jump's flags and the held keys among it, so each test has to set up its own world.
 * xUnit runs the tests of one class one at a time, so no two of them touch that state together.
 */
using System;
using System.Collections.Generic;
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
        // The run has to go along +z with x within 1e-4 of zero, and speed must have risen past 5.
        Assert.True(ran.z > 1 && Mathf.Abs(ran.x) < 1e-4f, ran.ToString());
        Assert.True(GroundMovements.speed > 5.5f);

        Input.Release(KeyCode.Z);
        Scene.Frames(1);
        // One frame after release, the body has stopped dead and speed is back to exactly 5.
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
        // The expected z of 9.5 is Near's front face, its centre 10 less half its size 1, so Near
        // is the hit chosen over Far, which lies behind it, and over Between at z -2.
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
        // Respawning leaves the deer at rest, with no jump, aim or possession state left over.
        Assert.Equal(Vector3.zero, scene.body.velocity);
        Assert.False(Jump.isJumping || Jump.isJumpPreview || Jump.isPossessing);
    }

    [Fact]
    public void ObstacleAroundAPossessedObjectSparesTheDeerUntilHalfASecondAfterItLeaves()
    {
        Scene scene = new Scene();
        // The log spans z 5 to 11 and the thorns z 8 to 11, so the thorns wrap the log's far part.
        GameObject log = Scene.Box("Log", new Vector3(0, 1.5f, 8), new Vector3(1, 2, 6), 6);
        GameObject thorns = Scene.Box("Thorns", new Vector3(0, 1.5f, 9.5f), new Vector3(3, 3, 3), 7, true);
        log.AddComponent<InsideObstacle>().Obstacle = thorns;
        Scene.AimAndJump(40);
        Assert.True(Jump.isPossessing);
        Scene.Near(log.transform.position, scene.deer.transform.position);

        // Killed in the log by something else, the deer lets go of the log and of the thorns' grace.
        GameObject hawk = Scene.Box("Hawk", log.transform.position, new Vector3(1, 1, 1), 7, true);
        Scene.Frames(1);
        Assert.Null(Jump.possessed);
        Assert.Null(Jump.startingObjObstacle);
        // The hawk is switched off before the next jump so that it cannot strike again.
        hawk.SetActive(false);
        Scene.Frames(2);
        Scene.AimAndJump(40);
        Assert.True(Jump.isPossessing);

        Scene.AimAndJump(30);
        // Past z 11.5, the deer is beyond the thorns' far face at 11; 30 frames are 0.6 s at 0.02
        // s each.
        Assert.True(scene.deer.transform.position.z > 11.5f);
        // Moving the thorns onto the deer after that must kill it within one frame.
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
        // (6, 2, 6) is the spikes' centre, so the boar's box, with the deer inside, wholly
        // contains them.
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
        // After 300 frames, 6 s, the hedgehog at x 10 must have its back within 5 degrees of -x,
        // and ten more frames may not move it by more than 1e-6.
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
        // Euler(0, 90, 0) turns +x onto -z, so the offset (2, 0, 0) becomes (0, 0, -2), and the
        // follower sits at (1, 0, 0) plus that.
        Scene.Near(new Vector3(1, 0, -2), follower.transform.position);
    }

    [Fact]
    public void TiltedDeerAtRestAboveTheGroundComesUpright()
    {
        Scene scene = new Scene();
        scene.deer.transform.position = new Vector3(0, 3, 0);
        scene.deer.transform.rotation = Quaternion.Euler(0, 0, 40);
        Scene.Frames(60);
        // A dot above 0.9999 leaves the up axis within about 0.8 degrees of vertical after 60
        // frames, 1.2 s.
        Assert.True(Vector3.Dot(scene.deer.transform.up, Vector3.up) > 0.9999f);
    }

    [Fact]
    public void JumpFliesAlongTheAimFacingItsFlightUntilItTouchesAPlatform()
    {
        Scene scene = new Scene();
        Scene.Box("Ledge", new Vector3(0, 2, 10), new Vector3(4, 1, 1), 3);
        Scene.AimAndJump(1);
        Vector3 aim = new Vector3(0, 1.4f, 9.5f).normalized;
        // One frame after the jump, the velocity is the aim scaled to length 10, which is 0.2 a
        // frame.
        Scene.Near(aim * 5 * 2, scene.body.velocity);
        Scene.Frames(30);
        Assert.True(Jump.isJumping);
        Scene.Near(aim, scene.deer.transform.forward);
        // The ledge's face lies about 9.6 away along (0, 1.4, 9.5); at 0.2 a frame, 30 frames
        // cover 6 and leave the deer in flight, while 60 would cover 12, past it.
        Scene.Frames(30);
        Assert.False(Jump.isJumping);
        Assert.Equal(Vector3.zero, scene.body.velocity);
    }

    [Fact]
    public void PossessedObjectCarriesTheDeerUntilItJumpsOut()
    {
        Scene scene = new Scene();
        GameObject cart = Scene.Box("Cart", new Vector3(0, 2, 6), new Vector3(1, 2, 1), 6);
        Scene.AimAndJump(40);
        Assert.Equal(cart, Jump.possessed);
        Assert.False(scene.meshes.activeInHierarchy);
        cart.transform.position = new Vector3(3, 2, 8);
        Scene.Frames(1);
        // The deer is expected at the cart's exact position one frame after the cart moves.
        Assert.Equal(cart.transform.position, scene.deer.transform.position);

        Scene.AimAndJump(5);
        Assert.False(Jump.isPossessing);
        Assert.True(scene.meshes.activeInHierarchy);
        // Jumping out shows the meshes again and leaves the deer past z 8.5, the cart's far face.
        Assert.True(scene.deer.transform.position.z > 8.5f);
    }

    [Fact]
    public void KillZoneRespawnsTheDeerUntilItHasPassedTheLinkedTrigger()
    {
        Scene scene = new Scene();
        GameObject zone = Scene.Box("Zone", new Vector3(0, 2, 6), new Vector3(4, 2, 1), 0, true);
        GameObject gate = Scene.Box("Gate", new Vector3(0, 0.5f, -4), new Vector3(4, 1, 1), 0, true);
        gate.AddComponent<DeactivateKillOnContact>().killOnContact = zone.AddComponent<KillOnContact>();
        Scene.AimAndJump(30);
        // The zone spans z 5.5 to 6.5 and y 1 to 3, across the jump ahead, and hitting it respawns
        // the deer at rest.
        Scene.Near(Scene.spawn, scene.deer.transform.position);
        Assert.Equal(Vector3.zero, scene.body.velocity);

        Input.Hold(KeyCode.S);
        Scene.Frames(40);
        Input.Release(KeyCode.S);
        Scene.AimAndJump(60);
        // Past z 6.5, the deer has cleared the zone, so after 40 frames of S the zone no longer
        // kills.
        Assert.True(scene.deer.transform.position.z > 6.5f);
    }

    [Theory]
    [InlineData(true, new[] { 0, 1, 2, 0 })]
    [InlineData(false, new[] { 0, 1, 2, 1, 0 })]
    public void BirdPatrolsItsPointsLoopingOrBackAndForth(bool isCircle, int[] order)
    {
        Engine.Reset();
        Vector3[] points = { new Vector3(0, 5, 0), new Vector3(4, 5, 0), new Vector3(4, 5, 4) };
        GameObject bird = new GameObject("Bird");
        bird.transform.position = points[0];
        bird.AddComponent<Rigidbody>();
        Bird patrol = bird.AddComponent<Bird>();
        patrol.isCircle = isCircle;
        // The points are read at Start, so the bird's children serve.
        patrol.transforms = new List<Transform> { Scene.Child("A", bird, points[1] - points[0]).transform, Scene.Child("B", bird, points[2] - points[0]).transform };
        List<int> reached = new List<int>();
        for (int frame = 0; frame < 100; frame++)
        {
            Engine.Frame();
            // A point counts as reached within 0.3, and only a change of point is recorded, so
            // lingering at one point counts once; the bird starts at point 0.
            int near = Array.FindIndex(points, point => Vector3.Distance(point, bird.transform.position) < 0.3f);
            if (near >= 0 && (reached.Count == 0 || reached[^1] != near))
                reached.Add(near);
        }
        // Only the first entries are compared, since 100 frames, 2 s, may run on past the expected
        // order.
        Assert.Equal(order, reached.GetRange(0, order.Length));
    }

    [Fact]
    public void MouseTurnsTheCameraPivotWithinThePitchLimits()
    {
        Scene scene = new Scene();
        Input.SetAxis("Mouse X", 2);
        Scene.Frames(3);
        // (0.5, 0, 0.866) is +z turned 30 degrees toward +x, the sine and cosine of 30.
        Scene.Near(new Vector3(0.5f, 0, 0.866f), scene.pivot.transform.forward);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", -100);
        Scene.Frames(1);
        // A y of -0.99985 is about 89 degrees down, so the pitch stops there, and the level part
        // (0.0087, 0.0151) still heads 30 degrees, as 0.0087 / 0.0151 is tan 30.
        Scene.Near(new Vector3(0.0087f, -0.99985f, 0.0151f), scene.pivot.transform.forward);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void PlatformsBetweenCameraAndDeerTurnTransparentUntilOutOfTheWay()
    {
        new Scene();
        Material opaque = (Material)Resources.Load("Materials/Opaque/Platform");
        GameObject wall = Scene.Box("Wall", new Vector3(0, 1.2f, -2), new Vector3(4, 4, 0.5f), 3);
        GameObject aside = Scene.Box("Aside", new Vector3(6, 1.2f, -2), new Vector3(4, 4, 0.5f), 3);
        wall.AddComponent<MeshRenderer>().material = opaque;
        aside.AddComponent<MeshRenderer>().material = opaque;
        Scene.Frames(1);
        // Materials compare by reference, which holds because Resources.Load hands back one cached
        // material per path; Aside spans x 4 to 8.
        Assert.Equal(Resources.Load("Materials/Transparent/Platform"), wall.GetComponent<MeshRenderer>().material);
        Assert.Equal(opaque, aside.GetComponent<MeshRenderer>().material);

        wall.transform.position = new Vector3(-6, 1.2f, -2);
        Scene.Frames(1);
        // Once moved to span x -8 to -4, the wall gets its opaque material back.
        Assert.Equal(opaque, wall.GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void MoveForwardCarriesTheCameraItsDistanceOver50Frames()
    {
        Engine.Reset();
        GameObject camera = new GameObject("Camera");
        camera.transform.rotation = Quaternion.Euler(0, 90, 0);
        CameraMovements movements = camera.AddComponent<CameraMovements>();
        movements.StartCoroutine(movements.MoveForward(10));
        Scene.Frames(48);
        // Euler(0, 90, 0) points forward along +x; StartCoroutine runs the first step at once and
        // then one more each frame, so 48 frames make 49 steps, and 9.8 is 49 of 50 even steps of
        // 0.2.
        Scene.Near(new Vector3(9.8f, 0, 0), camera.transform.position);
        Scene.Frames(2);
        Scene.Near(new Vector3(10, 0, 0), camera.transform.position);
    }

    // The rules that running rests on.

    [Fact]
    public void SpeedStaysWithin5And15AndTurningCostsAnEighteenthADegree()
    {
        new Scene();
        Input.Hold(KeyCode.Z);
        Scene.Frames(340);
        Assert.InRange(GroundMovements.speed, 15, 15.031f);
        Input.Release(KeyCode.Z);
        Scene.Frames(1);
        Assert.Equal(5, GroundMovements.speed);

        // 36 degrees of camera turn cost 2, from the 5 that speed is raised to each frame, once
        // the deer's next Update sees the turned camera.
        Input.SetAxis("Mouse X", 7.2f);
        Scene.Frames(1);
        Input.SetAxis("Mouse X", 0);
        Scene.Frames(1);
        Assert.Equal(3, GroundMovements.speed, 3);
        Scene.Frames(1);
        // Speed still reads 3, to three decimals, one frame later.
        Assert.Equal(3, GroundMovements.speed, 3);
    }

    [Fact]
    public void StrafingTurnsAQuarterAboutTheGroundNormal()
    {
        Scene scene = new Scene();
        Quaternion slope = Quaternion.Euler(0, 0, 20);
        Vector3 normal = slope * Vector3.up, right = slope * new Vector3(1, 0, 0);
        scene.platform.transform.rotation = slope;
        scene.deer.transform.rotation = slope;
        // The deer stands 5.6 along the slope's normal from (0, -5, 0), with the same 20 degree
        // roll as the platform.
        scene.deer.transform.position = new Vector3(0, -5, 0) + normal * 5.6f;
        Input.Hold(KeyCode.D);
        Scene.Frames(1);
        // D strafes at 5 along the slope's right with 0.5 into the slope along its normal; Q gives
        // the mirror, -5 along right with the same 0.5 inward.
        Scene.Near(right * 5 - normal * 0.5f, scene.body.velocity);
        Input.Release(KeyCode.D);
        Input.Hold(KeyCode.Q);
        Scene.Frames(1);
        Scene.Near(-right * 5 - normal * 0.5f, scene.body.velocity);
    }
}
