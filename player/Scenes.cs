// The build list: each scene built in code as its scene file would hold it, with the objects, their
// components and inspector values. Textures and clips are blank placeholders named after what they
// stand for.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The order fixes each song's position in every array built from it: names, covers, clips, the
    /// chart build indices and the levels.
    /// </summary>
    static readonly string[] Songs = { "AttackTitan", "CrossingField", "Eine", "PianoWings", "SummerSea", "SnowHalation", "RhythmGame" };
    // Build indices 2 to 16; 2 to 15 are each song's easy and hard chart, in the order of Songs.
    static readonly Type[] Charts =
    {
        typeof(EasyAttackTitan), typeof(RhythmGame2), typeof(EasyCrossingField), typeof(HardCrossingField),
        typeof(EasyEine), typeof(HardEine), typeof(EasyPianoWings), typeof(HardPianoWings),
        typeof(SongScript), typeof(HardSummerSea), typeof(EasySnowHalation), typeof(HardSnowHalation),
        typeof(RhythmGame), typeof(RhythmGameAlt), typeof(EasySummerSea),
    };

    /// <summary>Indices 0 and 1 open the song selection, 2 to 16 the charts.</summary>
    public static void Build(int index)
    {
        // The MainCamera tag lets Camera.main find this object, so the fadeIn and fadeOut messages
        // reach its CameraFader. GUILayer supplies the hit test for the screen's GUI elements.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<GUILayer>();
        camera.AddComponent<CameraFader>().overlay = Texture("blank");
        // Any index below 2, negative included, builds the selection.
        if (index < 2)
            Selection();
        else
            Chart(index, camera);
    }

    static void Selection()
    {
        GameObject main = new GameObject("main");
        AudioSource audio = main.AddComponent<AudioSource>();
        SongSelection selection = main.AddComponent<SongSelection>();
        selection.songname = Songs;
        selection.songgraph = Songs.Select(song => Texture(song + " cover")).ToArray();
        selection.music = Songs.Select(Clip).ToArray();
        // Song i opens easy chart 2+2i and hard chart 3+2i. For example, CrossingField at i=1 maps
        // to builds 4 and 5.
        selection.easyid = new[] { 2, 4, 6, 8, 10, 12, 14 };
        selection.hardid = new[] { 3, 5, 7, 9, 11, 13, 15 };
        selection.EasyLevels = new[] { 3, 4, 4, 3, 2, 3, 5 };
        selection.hardlv = new[] { 7, 8, 9, 8, 6, 7, 9 };
        selection.iconleft = Texture("iconleft");
        selection.iconright = Texture("iconright");
        selection.easy = Texture("easy");
        selection.hard = Texture("hard");
        // The starting clip, cover and texts all show song 0, so they agree before any arrow is
        // pressed.
        audio.clip = selection.music[0];
        selection.quad = new GameObject("quad");
        // The Rigidbody2D lets the engine move the quad by its velocity each frame.
        selection.quad.AddComponent<Rigidbody2D>();
        selection.quad.AddComponent<Renderer>().material = new Material { mainTexture = selection.songgraph[0] };
        selection.songtext = Text("songtext", Songs[0], 0.5f, 0.85f);
        selection.easytext = Text("easytext", "" + selection.EasyLevels[0], 0.35f, 0.32f);
        selection.hardtext = Text("hardtext", "" + selection.hardlv[0], 0.65f, 0.32f);
        // At x 0.35, y 0.2 and scale 0.15x0.1, the easy button covers 288x108 pixels centred on
        // (672, 216). The hard button at 0.65 is centred on x 1248.
        Button("easy", main, true, 0.35f);
        Button("hard", main, false, 0.65f);
    }

    static void Chart(int index, GameObject camera)
    {
        camera.AddComponent<fadeincam>();
        // Builds 2 to 15 pair up per song, so (index-2)/2 picks the song. For example, 10 gives 4,
        // which is SummerSea. Build 16 is named directly because (16-2)/2 would be 7, past the end
        // of Songs.
        string song = index == 16 ? "SummerSea" : Songs[(index - 2) / 2];
        GameObject main = new GameObject("main");
        main.AddComponent<AudioSource>().clip = Clip(song);
        // Build 16 takes Charts[14]. An index past 16 has no entry there.
        Component chart = main.AddComponent(Charts[index - 2]);
        GameObject backquad = new GameObject("backquad");
        Texture[] backgrounds = Enumerable.Range(0, 4).Select(i => Texture("back" + i)).ToArray();
        backquad.AddComponent<Renderer>().material = new Material { mainTexture = backgrounds[0] };
        // Because Set skips names a chart lacks, every chart type can share this one list of
        // inspector values.
        Set(chart, "backquad", backquad);
        Set(chart, "backgroundimg", backgrounds);
        Set(chart, "sound", Clip("hit"));
        Set(chart, "bluenote", Note("bluenote"));
        Set(chart, "rednote", Note("rednote"));
        Set(chart, "speed", 10);
        Set(chart, "minus", 1.6f);
        Set(chart, "StyleBig", new GUIStyle());
        Set(chart, "ScoreTxt", Text("ScoreTxt", "", 0.1f, 0.9f));
        Set(chart, "combotxt", Text("combotxt", "", 0.1f, 0.8f));
        Set(chart, "hittext", Text("hittext", "", 0.5f, 0.6f));
        Set(chart, "songtext", Text("songtext", song, 0.5f, 0.95f));
    }

    /// <summary>Sets an inspector value: a public field, where the chart has one of that name.</summary>
    static void Set(Component script, string field, object value) => script.GetType().GetField(field)?.SetValue(script, value);

    static GameObject Note(string name)
    {
        // The note starts outside the scene as a prefab. Instantiate copies its tag and
        // Rigidbody2D into each clone and adds the clone to the scene.
        GameObject note = Engine.Prefab(name);
        note.tag = "Player";
        note.AddComponent<Rigidbody2D>();
        return note;
    }

    static GUIText Text(string name, string text, float x, float y)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        // A zero scale gives the text an empty rectangle, so GUILayer.HitTest never returns it.
        // The texts are created before the buttons, so without this they could be found ahead of
        // them.
        o.transform.localScale = new Vector3(0, 0, 1);
        GUIText guiText = o.AddComponent<GUIText>();
        guiText.text = text;
        return guiText;
    }

    static void Button(string name, GameObject main, bool easy, float x)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, 0.2f, 0);
        o.transform.localScale = new Vector3(0.15f, 0.1f, 1);
        o.AddComponent<GUIElement>();
        button script = o.AddComponent<button>();
        // mainobj gives the button script the object that holds SongSelection and the music
        // source.
        script.mainobj = main;
        script.easy = easy;
    }

    /// <summary>
    /// Placeholders hold only a name, which is what the host prints for textures and clips.
    /// </summary>
    static Texture2D Texture(string name) => new Texture2D { name = name };

    static AudioClip Clip(string name) => new AudioClip { name = name };
}
