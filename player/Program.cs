// The host example: the part of Unity's player that loads scenes and runs frames. It builds the
// scene at a build index (see Scenes), runs frames of simulated time at 60 per second through the
// stand-in engine, feeds the timed input lines and prints what the screen shows whenever it changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    public static void Main(string[] args)
    {
        Play(args.Length > 0 ? int.Parse(args[0]) : 0, Console.In.ReadToEnd(), Console.WriteLine);
    }

    /// <summary>
    /// Plays from the scene at that build index. Each input line is "seconds left|right|mouse0|
    /// mouse1|touch", "seconds move x y", "seconds click x y" (screen pixels, y up) or "seconds quit",
    /// seconds counting from the start of the run; the run ends at quit, else at the last line.
    /// Prints "seconds what: value" lines.
    /// </summary>
    public static void Play(int level, string input, Action<string> print)
    {
        Queue<string[]> lines = new Queue<string[]>(input.Split('\n')
            .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            .Where(words => words.Length > 0));
        Dictionary<string, string> shown = new Dictionary<string, string>();
        long frame = 0;
        string Now() => (frame / 60.0).ToString("0.00", CultureInfo.InvariantCulture);
        void Show(string what, string value, string blank = "")
        {
            if (value != shown.GetValueOrDefault(what, blank))
                print(Now() + " " + what + ": " + value);
            shown[what] = value;
        }

        Engine.Boot();
        Engine.SceneBuilder = index =>
        {
            shown.Clear();
            print(Now() + " level: " + index);
            Scenes.Build(index);
        };
        Engine.Load(level);
        while (lines.Count > 0)
        {
            frame++;
            while (lines.Count > 0 && Number(lines.Peek()[0]) * 60 <= frame + 1e-6)
            {
                string[] words = lines.Dequeue();
                switch (words[1])
                {
                    case "left": Engine.Press(KeyCode.LeftArrow); break;
                    case "right": Engine.Press(KeyCode.RightArrow); break;
                    case "mouse0": Engine.Press(0); break;
                    case "mouse1": Engine.Press(1); break;
                    case "touch": Engine.Tap(); break;
                    case "move": Engine.Point(Number(words[2]), Number(words[3])); break;
                    case "click": Engine.Point(Number(words[2]), Number(words[3])); Engine.Press(0); break;
                    case "quit": return;
                    default: throw new FormatException("unknown input: " + string.Join(" ", words));
                }
            }
            Engine.Frame(1f / 60);
            foreach (GameObject o in Engine.Objects)
            {
                GUIText text = o.GetComponent<GUIText>();
                GUIElement element = o.GetComponent<GUIElement>();
                AudioSource audio = o.GetComponent<AudioSource>();
                if (text != null)
                    Show(o.name, text.text);
                else if (element != null)
                    Show(o.name + " scale", Number(o.transform.localScale.x) + " " + Number(o.transform.localScale.y));
                if (o.renderer != null)
                    Show(o.name, o.renderer.material.mainTexture.name);
                if (audio != null)
                    Show(o.name + " audio", audio.isPlaying ? "playing " + audio.clip.name : "stopped", "stopped");
            }
            foreach (AudioClip clip in Engine.OneShots)
                print(Now() + " sound: " + clip.name);
            Show("gui", string.Join("; ", Engine.Drawn.Where(d => d.Kind != "texture").Select(d =>
                d.Kind + " " + Number(d.Position.x) + "," + Number(d.Position.y) + " " + Number(d.Position.width) + "x"
                + Number(d.Position.height) + " " + d.Label.Replace("\n", "\\n"))));
            Show("overlay", string.Join(" ", Engine.Drawn.Where(d => d.Kind == "texture").Select(d => d.Alpha.ToString("0.0", CultureInfo.InvariantCulture))));
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static string Number(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);
}
