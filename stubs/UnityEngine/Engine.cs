// A stand-in for the Unity engine, not Unity itself: the host's side of it. Unity's player loads
// the scenes of its build list and runs their frames; here a host builds each scene in code,
// feeds the input and drives the frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One thing that OnGUI drew: a box, a button or a texture, with its label and GUI.color's alpha.</summary>
    public readonly record struct Drawing(string Kind, Rect Position, string Label, float Alpha);

    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeAt;
            public long frame;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static int pendingLevel = -1;
        private static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static long frame;
        private static double scaledTime, realTime;

        /// <summary>Set by the host: builds the objects of the scene at a build index.</summary>
        public static Action<int> SceneBuilder;
        /// <summary>The scene's objects, oldest first.</summary>
        public static IReadOnlyList<GameObject> Objects => scene;
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<Drawing> Drawn = new List<Drawing>();
        /// <summary>The clips that PlayClipAtPoint played in the last frame.</summary>
        public static readonly List<AudioClip> OneShots = new List<AudioClip>();

        /// <summary>Starts afresh: clocks at 0, timeScale 1, no saved settings, no input, no scene.</summary>
        public static void Boot()
        {
            Clear();
            frame = 0;
            scaledTime = realTime = 0;
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            PlayerPrefs.ints.Clear();
            Input.EndFrame();
            Input.mousePosition = new Vector3(0, 0);
        }

        /// <summary>A prefab: an object that is not in the scene until Instantiate copies it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Replaces the scene by the one at that build index, then runs Main on its scripts.</summary>
        public static void Load(int index)
        {
            Clear();
            SceneBuilder(index);
            foreach (GameObject o in scene.ToArray())
                Awake(o);
        }

        public static void Press(KeyCode key) => Input.keysDown.Add(key);
        public static void Press(int mouseButton) => Input.buttonsDown[mouseButton] = true;
        public static void Tap() => Input.began.Add(new Touch { phase = TouchPhase.Began });
        public static void Point(float x, float y) => Input.mousePosition = new Vector3(x, y);

        /// <summary>
        /// One frame of dt seconds, in Unity's order: Start for new scripts, physics, Update,
        /// coroutines, OnGUI, the destroys of the frame, then a level that LoadLevel asked for.
        /// </summary>
        public static void Frame(float dt)
        {
            frame++;
            float step = dt * Time.timeScale;
            scaledTime += step;
            realTime += dt;
            Time.time = (float) scaledTime;
            Time.realtimeSinceStartup = (float) realTime;
            Drawn.Clear();
            OneShots.Clear();
            while (unstarted.Count > 0)
            {
                MonoBehaviour script = unstarted[0];
                unstarted.RemoveAt(0);
                if (Call(script, "Start", out object result) && result is IEnumerator routine)
                    StartCoroutine(script, routine);
            }
            foreach (GameObject o in scene)
            {
                Rigidbody2D body = o.rigidbody2D;
                if (body != null)
                {
                    o.transform.position.x += body.velocity.x * step;
                    o.transform.position.y += body.velocity.y * step;
                }
            }
            CallAll("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!scene.Contains(r.owner.gameObject) || (r.frame < frame && Time.time >= r.wakeAt && !Step(r)))
                    routines.Remove(r);
            }
            CallAll("OnGUI");
            foreach (Object o in doomed)
            {
                if (o is Component component)
                    component.owner.components.Remove(component);
                else
                    scene.Remove((GameObject) o);
            }
            doomed.Clear();
            Input.EndFrame();
            if (pendingLevel >= 0)
                Load(pendingLevel);
        }

        /// <summary>Runs Main, the top-level code of a UnityScript script, as Awake; Start follows on the next frame.</summary>
        internal static void Awake(GameObject o)
        {
            foreach (MonoBehaviour script in o.Scripts())
            {
                Call(script, "Main", out _);
                unstarted.Add(script);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        /// <summary>Calls a script's method by name, whether public, private or virtual; false if it has none.</summary>
        internal static bool Call(MonoBehaviour script, string method, out object result)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            result = m?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            return m != null;
        }

        private static void CallAll(string method)
        {
            foreach (GameObject o in scene.ToArray())
                foreach (MonoBehaviour script in o.Scripts())
                    Call(script, method, out _);
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        private static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            routine.wakeAt = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routine.frame = frame;
            return true;
        }

        private static void Clear()
        {
            scene.Clear();
            doomed.Clear();
            unstarted.Clear();
            routines.Clear();
            pendingLevel = -1;
            Drawn.Clear();
        }
    }
}
