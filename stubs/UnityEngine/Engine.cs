// Stand-in for the Unity engine: the frame that the host calls, input, resources and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly 0.02 s and runs FixedUpdate once; in Unity the frame time
        /// varies, and FixedUpdate may run zero or several times in a frame.
        /// </summary>
        public const float deltaTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        // One frame of 0.02 s: Start, FixedUpdate, physics and triggers, Update, coroutines.
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (started.Add(behaviour))
                    Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                Send(behaviour, "FixedUpdate");
            foreach (Rigidbody body in Active<Rigidbody>())
                body.transform.position += body.velocity * deltaTime;
            Triggers();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                Send(behaviour, "Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.gameObject.activeInHierarchy && (routine.wait -= deltaTime) < 1e-4f)
                    Step(routine);
            }
            Input.EndFrame();
        }

        // Empties the world for the next scene.
        public static void Reset()
        {
            objects.Clear();
            started.Clear();
            routines.Clear();
            touching.Clear();
            Input.Reset();
        }

        internal static IEnumerable<T> Active<T>()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (T component in gameObject.components.OfType<T>().ToArray())
                        yield return component;
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
                routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
            else
                routines.Remove(routine);
        }

        // Pairs of overlapping boxes, one a trigger and one on a Rigidbody or under one.
        static void Triggers()
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            BoxCollider[] boxes = Active<BoxCollider>().ToArray();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Every layer pairs with every other here; Unity also filters pairs through
                    // the layer collision matrix.
                    if ((a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && Physics.Overlap(a, b))
                        now.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in now)
                Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Tell(a, b, "OnTriggerExit");
            }
            touching = now;
        }

        static bool HasBody(Collider collider)
        {
            for (Transform t = collider.transform; t is not null; t = t.parent)
            {
                if (t.GetComponent<Rigidbody>() is not null)
                    return true;
            }
            return false;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            // Only scripts on the two colliders' own objects get the message; Unity also sends it
            // to the object of the attached Rigidbody.
            foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(behaviour, message, b);
            foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(behaviour, message, a);
        }

        // Unity calls its messages by name, private ones too.
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (behaviour.gameObject.activeInHierarchy)
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public enum KeyCode
    {
        Space = 32,
        D = 100,
        Q = 113,
        S = 115,
        Z = 122
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// An axis keeps its value until it is set again, and a name that was never set gives 0; in
        /// Unity, mouse axes fall to 0 once the mouse stops, and an undefined axis throws.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        // The host's calls, as a player presses keys and moves the mouse.
        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
                down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key))
                up.Add(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            axes.Clear();
            EndFrame();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Resources
    {
        static Dictionary<string, Material> loaded = new Dictionary<string, Material>();

        // The material at Resources/<path>.mat in the output folder, once for each path.
        public static Object Load(string path)
        {
            if (!loaded.ContainsKey(path) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat")))
                loaded[path] = new Material { name = Path.GetFileName(path) };
            return loaded.GetValueOrDefault(path);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
