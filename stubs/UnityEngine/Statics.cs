// A stand-in for the Unity engine, not Unity itself: the static services that the game's scripts
// call (screen, clock, input, GUI, saved settings, level loading).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Time
    {
        /// <summary>Seconds of scaled time: it stands still while timeScale is 0.</summary>
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>Seconds of unscaled time since the engine booted.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    /// <summary>A press is true for the one frame in which it happens.</summary>
    public static class Input
    {
        internal static readonly bool[] buttonsDown = new bool[3];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> began = new List<Touch>();

        /// <summary>The pointer in screen pixels, y up from the bottom.</summary>
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => began.Count;
        public static Touch GetTouch(int index) => began[index];
        public static Touch[] touches => began.ToArray();

        internal static void EndFrame()
        {
            Array.Clear(buttonsDown);
            keysDown.Clear();
            began.Clear();
        }
    }

    public static class GUI
    {
        public static Color backgroundColor { get; set; } = new Color(1, 1, 1, 1);
        public static Color color { get; set; } = new Color(1, 1, 1, 1);

        public static void Box(Rect position, string text, GUIStyle style) => Draw("box", position, text);
        public static bool Button(Rect position, string text, GUIStyle style) => Pressed(position, text);
        public static bool Button(Rect position, Texture image) => Pressed(position, image.name);
        public static void DrawTexture(Rect position, Texture image) => Draw("texture", position, image.name);

        private static void Draw(string kind, Rect position, string label) =>
            Engine.Drawn.Add(new Drawing(kind, position, label, color.a));

        /// <summary>True on the frame that a left click lands inside the rectangle.</summary>
        private static bool Pressed(Rect position, string label)
        {
            Draw("button", position, label);
            // GUI y runs down from the top of the screen; mouse y runs up from the bottom.
            Vector3 mouse = Input.mousePosition;
            return Input.GetMouseButtonDown(0) && position.Contains(mouse.x, Screen.height - mouse.y);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => ints[key] = value;
        /// <summary>0 for a key never set.</summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
    }

    public static class Application
    {
        /// <summary>The scene at that build index replaces this one at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
    }
}
