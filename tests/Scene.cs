using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A level built on the stand-in engine as a Unity scene holds it: a layer-3 platform, the deer
// with its ground checks and meshes, and the camera on a pivot that follows the deer.
class Scene
{
    public GameObject platform, deer, meshes, pivot, camera;
    public Rigidbody body;
    public static readonly Vector3 spawn = new Vector3(0, 0.6f, 0);

    public Scene(float x = 0)
    {
        Engine.Reset();
        // Unity sets the scripts' statics afresh for each play.
        GroundCheck.isGrounded = Jump.isJumping = Jump.isJumpPreview = Jump.isPossessing = false;
        Jump.possessed = Jump.startingObjObstacle = null;
        GroundMovements.speed = 0;

        platform = Box("Platform", new Vector3(x, -5, 0), new Vector3(400, 10, 400), 3);
        deer = Box("Deer", spawn + new Vector3(x, 0, 0), new Vector3(1, 1, 1), 0, true);
        body = deer.AddComponent<Rigidbody>();
        meshes = Child("Meshes", deer, Vector3.zero);
        Box("Feet", new Vector3(x, 0.05f, 0), new Vector3(0.5f, 0.2f, 0.5f), 0, true, deer).AddComponent<GroundCheck>();
        pivot = new GameObject("Pivot");
        pivot.transform.position = deer.transform.position;
        pivot.AddComponent<FollowObject>().obj = deer;
        camera = Child("Camera", pivot, new Vector3(0, 1.4f, -5));
        camera.AddComponent<CameraRotation>();
        camera.AddComponent<JumpPreview>();
        camera.AddComponent<CameraCulling>();
        camera.AddComponent<CameraMovements>();
        Jump jump = deer.AddComponent<Jump>();
        jump.deerMeshs = meshes;
        jump.cameraObj = camera;
        deer.AddComponent<Player>();
        GroundMovements run = deer.AddComponent<GroundMovements>();
        run.cameraTransform = camera.transform;
        run.GroundChecks = new[] { Child("Front", deer, new Vector3(0, 0, 0.5f)).transform,
            Child("Left", deer, new Vector3(-0.5f, 0, 0)).transform, Child("Right", deer, new Vector3(0.5f, 0, 0)).transform };
        // The level's first frame starts the scripts and sets the deer on the ground.
        Frames(1);
    }

    public static GameObject Box(string name, Vector3 position, Vector3 size, int layer, bool trigger = false, GameObject parent = null)
    {
        GameObject box = new GameObject(name) { layer = layer };
        box.transform.position = position;
        if (parent)
            box.transform.parent = parent.transform;
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return box;
    }

    public static GameObject Child(string name, GameObject parent, Vector3 offset)
    {
        GameObject child = new GameObject(name);
        child.transform.position = parent.transform.position + offset;
        child.transform.parent = parent.transform;
        return child;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    // Holds Space until the aim is taken, releases it, and lets the deer fly.
    public static void AimAndJump(int frames)
    {
        Input.Hold(KeyCode.Space);
        Frames(2);
        Input.Release(KeyCode.Space);
        Frames(frames);
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
    }
}
