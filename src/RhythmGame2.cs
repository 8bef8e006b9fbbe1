/*
 * Runs one song of a two-lane rhythm game through Unity's per-frame callbacks. Start records a
 * clock origin and starts the audio five seconds later. Each Update measures time from that
 * origin, spawns blue and red note prefabs from two ascending timetables, grades presses through
 * checkhit, refreshes the score and combo texts, and flips the background between two textures.
 * Spawned notes move left under their own Rigidbody2D velocity, and checkhit finds them again each
 * frame only by the "Player" tag, destroying them on a press or once they pass x = -7. After
 * endtime the audio stops and OnGUI shows a result panel whose button loads scene 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable()]
public class RhythmGame2 : MonoBehaviour
{
    public AudioClip sound;

    /// <summary>
    /// Blue-note spawn times in seconds on the timetime clock; they must stay ascending because
    /// Update only ever compares the entry at current.
    /// </summary>
    private float[] bluenotet;

    /// <summary>
    /// Red-note counterpart of bluenotet, walked through rcurrent.
    /// </summary>
    private float[] rednotet;

    public GameObject bluenote;

    public GameObject rednote;

    /// <summary>
    /// Subtracted from every chart time, so each note spawns minus seconds before its listed time;
    /// for scale, at speed 5 a note needs 3.2 seconds to go from its spawn x of 10 to x = -6.
    /// </summary>
    public float minus;

    /// <summary>
    /// Index of the next blue time still to spawn; once it reaches bluenotet.Length no more blue
    /// notes appear.
    /// </summary>
    private int current;

    private int rcurrent;

    /// <summary>
    /// Units per second of leftward velocity given to each spawned note.
    /// </summary>
    public int speed;

    /// <summary>
    /// Point on the timetime clock after which the song is treated as finished and the result panel
    /// opens.
    /// </summary>
    private float endtime;

    public GameObject backquad;

    /// <summary>
    /// Index 0 and 1 alternate as the backdrop, 2 is shown after endtime and 3 flashes on a Miss or
    /// Bad, so the array needs at least four entries.
    /// </summary>
    public Texture[] backgroundimg;

    /// <summary>
    /// Seconds between backdrop flips; raised to 999 at the end so no further flip comes in
    /// practice.
    /// </summary>
    private float swaptime;

    /// <summary>
    /// Which of backgroundimg[0] and backgroundimg[1] is showing.
    /// </summary>
    private int currentswap;

    public GUIText ScoreTxt;

    public GUIText combotxt;

    public GUIText hittext;

    public GUIText songtext;

    /// <summary>
    /// Count of consecutive Perfect presses since the last reset.
    /// </summary>
    private int combo;

    /// <summary>
    /// Point on the timetime clock after which hittext is blanked.
    /// </summary>
    private float hitcleartime;

    /// <summary>
    /// Seconds since Start ran, recomputed at the top of every Update.
    /// </summary>
    private float timetime;

    /// <summary>
    /// Note a press is graded against; cleared to null at the start of each checkhit call.
    /// </summary>
    private GameObject closest;

    private int score;

    /// <summary>
    /// Switches the result panel on in OnGUI; Update sets it on every frame past endtime.
    /// </summary>
    private bool GUIEnabled;

    private float starttime;

    /// <summary>
    /// timetime of the next backdrop flip; starting at 0 makes the first Update flip at once.
    /// </summary>
    private float nextswap;

    public GUIStyle StyleBig;

    public int PanelWidth;

    public int PanelHeight;

    /// <summary>
    /// Sets defaults; PanelWidth and PanelHeight are public and serialized, so values saved with
    /// the scene replace these when Unity loads the component, while the private timetables and
    /// endtime always come from here.
    /// </summary>
    public RhythmGame2()
    {
        this.bluenotet = new float[] {6.069637f, 6.45145f, 6.820187f, 7.137687f, 7.502153f, 7.783787f, 8.197953f, 8.595554f, 8.926887f, 9.341053f, 9.705521f, 10.10312f, 10.36819f, 10.71609f, 11.22965f, 11.62725f, 12.05799f, 12.43902f, 12.80349f, 13.11825f, 13.48272f, 13.94659f, 14.34419f, 14.75835f, 15.15595f, 15.53699f, 15.91802f, 16.23578f, 16.60132f, 16.99891f, 17.49592f, 17.82725f, 18.16097f, 18.47574f, 18.82364f, 19.32064f, 19.77014f, 20.01864f, 20.28883f, 20.8024f, 21.26627f, 21.58103f, 21.9455f, 22.27683f, 22.61765f, 22.93242f, 23.26375f, 23.69688f, 24.08088f, 24.46192f, 24.80982f, 25.14115f, 25.5084f, 26.18765f, 26.53553f, 26.88343f, 27.21919f, 27.55052f, 27.89842f, 28.54452f, 28.84272f, 29.19406f, 29.5254f, 29.8733f, 30.2212f, 30.58566f, 31.52996f, 31.8613f, 32.2092f, 32.5571f, 32.905f, 33.23633f, 33.5866f, 33.91793f, 34.183f, 34.51434f, 34.84567f, 35.16099f, 35.50889f, 35.87336f, 36.22126f, 37.02239f, 37.35372f, 37.70162f, 38.03296f, 38.39238f, 38.75684f, 39.15444f, 39.46921f, 39.79273f, 40.12407f, 40.48853f, 40.8033f, 41.13775f, 41.88326f, 42.14832f, 42.33056f, 42.62875f, 42.94352f, 43.25829f, 43.82156f, 43.97065f, 44.30482f, 44.79753f, 44.9466f, 45.27794f, 45.4436f, 46.07314f, 46.22224f, 46.52077f, 46.76928f, 47.29941f, 47.59761f, 47.89581f, 48.45908f, 48.65788f, 49.00578f, 49.48621f, 50.09917f, 50.23171f, 50.94408f, 51.30854f, 51.62331f, 52.07357f, 52.70311f, 52.85273f, 53.49883f, 53.6645f, 54.34472f, 54.60978f, 54.77545f, 55.38842f, 55.55408f, 56.18362f, 56.36585f, 56.94568f, 57.72432f, 57.87342f, 58.487f, 58.63609f, 59.39816f, 59.59696f, 60.39216f, 60.52471f, 60.8229f, 61.31989f, 61.76721f, 62.26419f, 62.98486f, 63.13396f, 63.59782f, 63.81797f, 63.96708f, 64.71258f, 65.19301f, 65.62374f, 65.77284f, 66.22014f, 66.5349f, 66.66744f, 67.46264f, 68.27441f, 68.42351f, 68.83768f, 69.16901f, 69.30154f, 70.09711f, 70.27934f, 70.61067f, 71.28991f, 71.47214f, 71.88631f, 72.23421f, 72.76726f, 73.26425f, 73.73044f, 74.3931f, 74.71111f, 75.29093f, 75.77137f, 76.4009f, 77.03043f, 77.9416f, 78.0907f, 78.76994f, 79.39947f, 80.13619f, 80.28529f, 80.71828f, 81.13245f, 81.71229f, 82.44122f, 82.98792f, 83.12045f, 83.74998f, 83.89909f, 84.44579f, 84.61145f, 85.12502f, 85.27922f, 85.92532f, 86.07442f, 86.83649f, 87.43288f, 88.27779f, 88.39375f, 89.02623f, 89.15876f, 89.75517f, 89.92083f, 90.40126f, 91.17989f, 91.66033f, 92.1242f, 92.78687f, 93.2176f, 93.39983f, 93.78086f, 93.92996f, 94.37928f, 94.59465f, 94.79345f, 95.05852f};
        this.rednotet = new float[] {6.25265f, 6.720786f, 6.985859f, 7.402753f, 7.61812f, 8.048855f, 8.496155f, 8.827487f, 9.075987f, 9.473587f, 9.838054f, 10.20252f, 10.51729f, 10.84862f, 11.52785f, 11.97515f, 12.32305f, 12.72065f, 13.06855f, 13.44959f, 14.22822f, 14.65895f, 15.00685f, 15.40445f, 15.73579f, 16.08668f, 16.89952f, 17.34682f, 17.69472f, 18.01188f, 18.32664f, 18.64141f, 19.68731f, 19.90267f, 20.13461f, 20.48763f, 20.93493f, 21.41537f, 21.76327f, 22.11117f, 22.4425f, 22.78332f, 23.09808f, 23.56435f, 23.89568f, 24.27968f, 24.64415f, 24.97548f, 25.32616f, 25.88943f, 26.3533f, 26.71776f, 27.0491f, 27.38485f, 27.71619f, 28.04752f, 29.01183f, 29.35973f, 29.70763f, 30.03897f, 30.40343f, 30.7679f, 31.2152f, 31.67906f, 32.04353f, 32.39143f, 32.73933f, 33.07066f, 33.402f, 34.34867f, 34.68f, 35.01133f, 35.35979f, 35.69113f, 36.03902f, 36.57509f, 36.85672f, 37.18806f, 37.53596f, 37.88385f, 38.21519f, 38.59118f, 39.64363f, 39.97496f, 40.32286f, 40.67076f, 40.98553f, 41.33656f, 42.47965f, 42.81099f, 43.12575f, 43.45709f, 44.17147f, 44.50362f, 45.12883f, 45.6921f, 46.37168f, 47.03434f, 47.48164f, 47.79641f, 48.16088f, 48.88981f, 49.30397f, 49.66844f, 49.95008f, 50.43051f, 50.71214f, 51.15944f, 51.44107f, 51.79194f, 52.40491f, 52.53744f, 53.20063f, 53.33317f, 53.99583f, 54.16248f, 55.04052f, 55.17305f, 55.85228f, 55.98482f, 56.66405f, 56.79659f, 57.27702f, 58.03908f, 58.17223f, 58.80176f, 59.18279f, 59.31533f, 59.91173f, 60.67379f, 61.18736f, 61.6181f, 61.966f, 62.62039f, 63.31619f, 63.46529f, 64.11617f, 64.48064f, 64.92794f, 65.93864f, 66.08761f, 66.86624f, 67.19758f, 67.34667f, 67.76084f, 68.58917f, 68.72171f, 69.46721f, 69.7989f, 69.96457f, 70.97519f, 71.12424f, 71.75377f, 72.05197f, 72.63472f, 73.13172f, 73.44881f, 74.0452f, 74.55877f, 74.89333f, 75.4566f, 75.97017f, 76.7488f, 77.65997f, 77.75937f, 78.45517f, 79.0847f, 79.67233f, 80.40126f, 80.88395f, 81.43066f, 82.01048f, 83.31925f, 83.45178f, 84.11446f, 84.84338f, 85.61055f, 86.38918f, 86.65425f, 87.13469f, 87.79736f, 88.57599f, 88.72508f, 89.341f, 89.67233f, 90.11963f, 90.74916f, 90.99767f, 91.36213f, 91.7763f, 92.43896f, 94.22816f, 94.47868f, 94.67748f, 94.87628f, 95.00881f, 95.643f};
        this.endtime = 98.53371f;
        this.swaptime = 0.5f;
        this.PanelWidth = 300;
        this.PanelHeight = 150;
    }

    public virtual void OnGUI()
    {
        if (this.GUIEnabled)
        {
            // Centres the panel; on a 1920-pixel-wide screen with PanelWidth 300 it starts at x =
            // 810.
            Rect position = new Rect((Screen.width - this.PanelWidth) / 2, (Screen.height - this.PanelHeight) / 2, this.PanelWidth, this.PanelHeight);
            GUI.Box(position, "CLEAR! \n Score: \n " + this.ScoreTxt.text, this.StyleBig);
            // The button shares the panel's left edge and sits 100 pixels below its top; a click
            // loads the scene with build index 1.
            if (GUI.Button(new Rect((Screen.width - this.PanelWidth) / 2, ((Screen.height - this.PanelHeight) / 2) + 100, 100, 50), "重新挑战", this.StyleBig))
            {
                Application.LoadLevel(1);
                this.GUIEnabled = false;
            }
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; starttime is taken before the wait, so the
    /// chart times include the five seconds that pass before the audio begins.
    /// </summary>
    public virtual IEnumerator Start()
    {
        this.starttime = Time.time;
        yield return new WaitForSeconds(5);
        this.GetComponent<AudioSource>().Play();
    }

    public virtual void Update()
    {
        this.timetime = Time.time - this.starttime;
        // Score and combo text refresh only while the game clock is running.
        if (Time.timeScale != 0)
        {
            this.ScoreTxt.text = string.Empty + this.score;
            this.combotxt.text = string.Empty + this.combo + "COMBO";
        }
        // Clears the judgement one second after the last graded hit or Miss.
        if (this.timetime > this.hitcleartime)
        {
            this.hittext.text = string.Empty;
        }
        // checkhit runs before the spawning below, so a note created this frame is first judged on
        // the next frame.
        this.checkhit();
        // Nothing stops this block from repeating, so on every frame past endtime the end texture,
        // Stop and the panel flag are applied again until the scene changes.
        if (this.timetime > this.endtime)
        {
            this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[2];
            this.swaptime = 999;
            this.GetComponent<AudioSource>().Stop();
            this.GUIEnabled = true;
        }
        // A flip landing in the same frame as the end block can cover the end texture, which the
        // next frame sets back.
        if (this.timetime > this.nextswap)
        {
            this.nextswap = this.timetime + this.swaptime;
            if (this.currentswap == 0)
            {
                this.currentswap = 1;
            }
            else
            {
                this.currentswap = 0;
            }
            this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[this.currentswap];
        }
        // A left press or a new touch puts timeScale back to 1, undoing anything that set it to 0.
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Time.timeScale = 1;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                Time.timeScale = 1;
            }
        }
        // At most one blue note spawns per frame; if two chart times fall inside one frame, the
        // second spawns on the next. Example: with minus 3 the first blue note appears once
        // timetime exceeds 3.069637.
        if (this.current < this.bluenotet.Length && this.timetime > (this.bluenotet[this.current] - this.minus))
        {
            this.current++;
            // Both lanes enter at (10, 3.5) with no rotation; only the prefab differs.
            GameObject note = (GameObject) UnityEngine.Object.Instantiate(this.bluenote, new Vector3(10, 3.5f, 0), new Quaternion(0, 0, 0, 1));
            // Velocity is set once here and the Rigidbody2D carries the note from then on.
            note.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-this.speed, 0);
        }
        // Same rule for red notes, driven by rcurrent.
        if (this.rcurrent < this.rednotet.Length && this.timetime > (this.rednotet[this.rcurrent] - this.minus))
        {
            this.rcurrent++;
            GameObject note = (GameObject) UnityEngine.Object.Instantiate(this.rednote, new Vector3(10, 3.5f, 0), new Quaternion(0, 0, 0, 1));
            note.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-this.speed, 0);
        }
    }

    /// <summary>
    /// Judges this frame's presses against objects tagged "Player", so every note prefab needs that
    /// tag. Sorted by x, the note nearest the line becomes closest. A Miss or a graded hit ends the
    /// loop, so only one of those happens per call.
    /// </summary>
    public virtual void checkhit()
    {
        this.closest = null;
        GameObject[] notes = GameObject.FindGameObjectsWithTag("Player");
        // Ascending x puts the note furthest left first. Every later note has a larger x, so only
        // notes[0] can fail the -7 test, and closest always ends up as notes[0].
        System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
        for (int i = 0; i < notes.Length; i++)
        {
            GameObject note = notes[i];
            // Only one missed note is removed per frame; any other note already past -7 is caught
            // on later frames.
            if (note.transform.position.x <= -7)
            {
                this.combo = 0;
                UnityEngine.Object.Destroy(note.gameObject);
                this.hittext.text = "Miss";
                this.hitcleartime = this.timetime + 1;
                this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[3];
                break;
            }
            if (this.closest == null)
            {
                this.closest = note.gameObject;
            }
            // Left input judges the blue lane. It is tested before the right input, so pressing
            // both in one frame grades only the left. With no notes the loop never runs and
            // presses do nothing.
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                // Destroy takes effect at the end of the frame, so the name and position of
                // closest are still readable below.
                UnityEngine.Object.Destroy(this.closest.gameObject);
                AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                // The combo is raised first, and only Perfect keeps the raise; each other outcome
                // below sets it back to 0.
                this.combo++;
                // Instantiate names a copy after its prefab plus "(Clone)", so this matches only
                // copies of a prefab named bluenote.
                if (this.closest.name == "bluenote(Clone)")
                {
                    // Windows by x: at or right of -5 is Bad, -5.5 up to -5 is Good, -6.5 up to
                    // -5.5 is Perfect, and -7 up to -6.5 is Good. Example: x = -6 adds 100 and
                    // keeps the combo, while x = -5.2 adds 50 and resets it.
                    if (this.closest.transform.position.x >= -6.5f)
                    {
                        if (this.closest.transform.position.x >= -5.5f)
                        {
                            if (this.closest.transform.position.x >= -5)
                            {
                                this.hittext.text = "Bad";
                                this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[3];
                                this.combo = 0;
                            }
                            else
                            {
                                this.score += 50;
                                this.hittext.text = "Good";
                                this.combo = 0;
                            }
                        }
                        else
                        {
                            this.score += 100;
                            this.hittext.text = "Perfect";
                        }
                    }
                    else
                    {
                        this.score += 50;
                        this.hittext.text = "Good";
                        this.combo = 0;
                    }
                    this.hitcleartime = this.timetime + 1;
                    break;
                }
                // Reached when the nearest note is red: it is still destroyed, but counts as a
                // Miss with no points.
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
            // Right input mirrors the left branch for rednote copies, with the same windows and
            // scores.
            if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                UnityEngine.Object.Destroy(this.closest.gameObject);
                this.combo++;
                // The name must match the rednote prefab copy; a blue note at the front falls
                // through to the Miss below.
                if (this.closest.name == "rednote(Clone)")
                {
                    if (this.closest.transform.position.x >= -6.5f)
                    {
                        if (this.closest.transform.position.x >= -5.5f)
                        {
                            if (this.closest.transform.position.x >= -5)
                            {
                                this.hittext.text = "Bad";
                                this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[3];
                                this.combo = 0;
                            }
                            else
                            {
                                this.score += 50;
                                this.hittext.text = "Good";
                                this.combo = 0;
                            }
                        }
                        else
                        {
                            this.score += 100;
                            this.hittext.text = "Perfect";
                        }
                    }
                    else
                    {
                        this.score += 50;
                        this.hittext.text = "Good";
                        this.combo = 0;
                    }
                    this.hitcleartime = this.timetime + 1;
                    break;
                }
                // Wrong lane for the right input: the red press consumed a blue note.
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
        }
    }
}
