/*
 * Builds a small level from engine objects and gameplay components, then plays a scripted run of
 * key presses and mouse moves and prints what the scripts leave behind. Make and Solid build every
 * object, Solid adding a box collider; the camera hangs under a pivot that is told to follow the
 * deer. All objects exist before the first Engine.Frame, which runs each behaviour's Start. Press
 * wraps Play, which advances frames and prints status lines, in holding and then releasing one
 * key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The host's part that Unity plays: it builds a short level with the real components, presses keys
// and moves the mouse frame by frame, and prints what the scripts make of it.
Material opaque = (Material)Resources.Load("Materials/Opaque/Platform"), transparent = (Material)Resources.Load("Materials/Transparent/Platform");

// The position is set before the parent, and a new parent keeps the child's world place, so the
// position given is always a world position.
GameObject Make(string name, Vector3 position, int layer = 0, GameObject parent = null)
{
    GameObject made = new GameObject(name) { layer = layer };
    made.transform.position = position;
    if (parent)
        made.transform.parent = parent.transform;
    return made;
}

GameObject Solid(string name, Vector3 position, Vector3 size, int layer, bool trigger = false, GameObject parent = null)
{
    GameObject solid = Make(name, position, layer, parent);
    BoxCollider box = solid.AddComponent<BoxCollider>();
    box.size = size;
    box.isTrigger = trigger;
    return solid;
}

// The 10-high platform is centred at y -5, so its top is at y 0.
Solid("Platform", new Vector3(0, -5, 0), new Vector3(400, 10, 400), 3).AddComponent<MeshRenderer>().material = opaque;

GameObject deer = Solid("Deer", new Vector3(0, 0.6f, 0), new Vector3(1, 1, 1), 0, true);
deer.AddComponent<Rigidbody>();
// The feet span y -0.05 to 0.15, reaching 0.05 into the platform's top; the deer's Rigidbody above
// them gives the pair the body that trigger messages need.
Solid("Feet", new Vector3(0, 0.05f, 0), new Vector3(0.5f, 0.2f, 0.5f), 0, true, deer).AddComponent<GroundCheck>();
GameObject pivot = Make("Pivot", deer.transform.position);
pivot.AddComponent<FollowObject>().obj = deer;
GameObject camera = Make("Camera", new Vector3(0, 2, -5), 0, pivot);
camera.AddComponent<CameraRotation>();
camera.AddComponent<JumpPreview>();
camera.AddComponent<CameraCulling>();
camera.AddComponent<CameraMovements>();
Jump jump = deer.AddComponent<Jump>();
jump.deerMeshs = Make("Meshes", deer.transform.position, 0, deer);
jump.cameraObj = camera;
deer.AddComponent<Player>();
GroundMovements run = deer.AddComponent<GroundMovements>();
run.cameraTransform = camera.transform;
// Each check sits at mid-height on one face of the deer's unit box, 0.5 from its centre.
run.GroundChecks = new[] { Make("Front", new Vector3(0, 0.6f, 0.5f), 0, deer).transform,
    Make("Left", new Vector3(-0.5f, 0.6f, 0), 0, deer).transform, Make("Right", new Vector3(0.5f, 0.6f, 0), 0, deer).transform };
Make("Controls", Vector3.zero).AddComponent<Controls>();

GameObject wall = Solid("Wall", new Vector3(0, 1.2f, -2), new Vector3(3, 2.4f, 0.3f), 3);
wall.AddComponent<MeshRenderer>().material = opaque;

// The log sticks out of the thorns toward the deer, so the deer touches it first.
Quaternion along = Quaternion.Euler(0, 30, 0);
GameObject log = Solid("Log", new Vector3(6, 1.5f, 14), new Vector3(1, 3, 6), 6);
// Along the log's axis, the thorns cover 0 to 3 from the log's centre, while the log itself runs
// from -3 to 3, so only its far half is inside them.
GameObject thorns = Solid("Thorns", log.transform.position + along * new Vector3(0, 0, 1.5f), new Vector3(3, 4, 3), 7, true);
log.transform.rotation = thorns.transform.rotation = along;
log.AddComponent<InsideObstacle>().Obstacle = thorns;

Solid("Boar", new Vector3(-8, 1, 10), new Vector3(1, 2, 2), 6, true).AddComponent<Enemy>();

GameObject bird = Make("Bird", new Vector3(-5, 6, 0));
bird.AddComponent<Rigidbody>();
bird.AddComponent<Bird>().transforms = new List<Transform> { Make("Perch", new Vector3(-5, 6, 8)).transform, Make("Perch", new Vector3(3, 6, 8)).transform };
GameObject hedgehog = Make("Hedgehog", new Vector3(-4, 0.5f, 4));
hedgehog.AddComponent<Hedgehog>();

GameObject zone = Solid("KillZone", new Vector3(12, 1, 25), new Vector3(6, 2, 2), 0, true);
Solid("Gate", new Vector3(-12, 1, 30), new Vector3(2, 2, 2), 0, true).AddComponent<DeactivateKillOnContact>().killOnContact = zone.AddComponent<KillOnContact>();

int frame = 0;

void Play(string step, int frames)
{
    Console.WriteLine(step);
    for (int i = 0; i < frames; i++)
    {
        Engine.Frame();
        // Prints on every tenth frame of the whole run and on the last frame of each step; the
        // 40-frame run that follows frame 1 prints at 10, 20, 30, 40 and 41.
        if (++frame % 10 == 0 || i == frames - 1)
        {
            string flags = (Jump.isJumpPreview ? " preview" : "") + (Jump.isJumping ? " jumping" : "") + (Jump.isPossessing ? " possessing" : "");
            Console.WriteLine($"  frame {frame,3}: deer {deer.transform.position} speed {GroundMovements.speed:F2} [{flags.Trim()}] wall {(wall.GetComponent<MeshRenderer>().material == transparent ? "see-through" : "opaque")}"
                + $" bird {bird.transform.position} hedgehog heading {Vector3.SignedAngle(new Vector3(0, 0, 1), hedgehog.transform.forward, Vector3.up):F1}");
        }
    }
}

void Press(KeyCode key, string step, int frames)
{
    // Holding before the frames lets the first frame see the key go down, and releasing after them
    // lets the next step's first frame see it go up, since every frame clears both sets.
    Input.Hold(key);
    Play(step, frames);
    Input.Release(key);
}

Play("The level loads: the wall between camera and deer turns see-through", 1);
Press(KeyCode.Z, "Run forward with Z", 40);
Play("Z released: the deer stops", 1);
// An axis keeps its value until it is set again, so each axis is put back to 0 after its step.
Input.SetAxis("Mouse X", 2);
Play("Turn the camera 30 degrees with Mouse X", 3);
Input.SetAxis("Mouse X", 0);
Press(KeyCode.Space, "Hold Space to aim at the log", 3);
Play("Release Space: the deer jumps into the log and rides it inside the thorns", 60);
Input.SetAxis("Mouse Y", -4);
Play("Look down with Mouse Y", 1);
Input.SetAxis("Mouse Y", 0);
Press(KeyCode.Space, "Hold Space to aim at the ground", 3);
Play("Release Space: the deer jumps out through the thorns and lands", 60);
Press(KeyCode.Z, "Walk into the kill zone with Z: the deer respawns at its spawn point", 70);
