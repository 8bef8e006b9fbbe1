/*
 * Plays a second chart on the same two-lane machinery. Start records a clock origin, then starts
 * the audio five seconds on. Every Update reads elapsed time from that origin, releases blue and
 * red notes from their own ascending time lists, passes input to checkhit for grading, updates the
 * score and combo labels and alternates the backdrop. Notes move left by their Rigidbody2D and are
 * found again each frame only by the "Player" tag, so every note prefab must carry it. Past
 * endtime the music stops and OnGUI offers a panel that loads scene 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable()]
public class RhythmGameAlt : MonoBehaviour
{
    public AudioClip sound;

    /// <summary>
    /// Blue spawn times in seconds since Start; Update only checks the entry at current, so the
    /// order must be ascending.
    /// </summary>
    private float[] bluenotet;

    /// <summary>
    /// Red spawn times, read in order through rcurrent.
    /// </summary>
    private float[] rednotet;

    public GameObject bluenote;

    public GameObject rednote;

    /// <summary>
    /// Lead subtracted from each listed time, so a note appears that many seconds early; at speed 4
    /// the trip from x = 10 to x = -6 takes 4 seconds.
    /// </summary>
    public float minus;

    /// <summary>
    /// Next blue index; equal to bluenotet.Length once the lane is exhausted.
    /// </summary>
    private int current;

    private int rcurrent;

    /// <summary>
    /// Leftward speed, in units per second, applied to each new note.
    /// </summary>
    public int speed;

    /// <summary>
    /// Elapsed time at which the round ends and the panel is shown.
    /// </summary>
    private float endtime;

    public GameObject backquad;

    /// <summary>
    /// Slots 0 and 1 alternate, slot 2 is the end backdrop and slot 3 flashes on a Miss or Bad, so
    /// at least four textures are required.
    /// </summary>
    public Texture[] backgroundimg;

    /// <summary>
    /// Interval in seconds between backdrop flips; set to 999 when the song ends.
    /// </summary>
    private float swaptime;

    /// <summary>
    /// 0 or 1, naming the backdrop texture currently on screen.
    /// </summary>
    private int currentswap;

    public GUIText ScoreTxt;

    public GUIText combotxt;

    public GUIText hittext;

    public GUIText songtext;

    /// <summary>
    /// Run of Perfect presses since the last break.
    /// </summary>
    private int combo;

    /// <summary>
    /// Elapsed time after which the judgement text is blanked.
    /// </summary>
    private float hitcleartime;

    /// <summary>
    /// Elapsed seconds since Start, refreshed at the start of every Update.
    /// </summary>
    private float timetime;

    /// <summary>
    /// Note the current press is graded against; nulled when checkhit begins.
    /// </summary>
    private GameObject closest;

    private int score;

    /// <summary>
    /// Set each frame after endtime; OnGUI draws the panel only while it holds.
    /// </summary>
    private bool GUIEnabled;

    private float starttime;

    /// <summary>
    /// Elapsed time of the next backdrop flip; its default of 0 makes the first frame flip.
    /// </summary>
    private float nextswap;

    public GUIStyle StyleBig;

    public int PanelWidth;

    public int PanelHeight;

    /// <summary>
    /// Supplies defaults; Unity overwrites the public serialized PanelWidth and PanelHeight with
    /// scene values on load, while the private charts and endtime are fixed here.
    /// </summary>
    public RhythmGameAlt()
    {
        this.bluenotet = new float[] {6.37171f, 6.752743f, 7.001243f, 7.282876f, 7.49931f, 7.714677f, 7.863778f, 8.145411f, 8.360778f, 8.576144f, 8.708677f, 9.006877f, 9.238811f, 9.404477f, 9.537011f, 10.05058f, 10.29908f, 10.68011f, 11.06114f, 11.24338f, 11.72381f, 11.97231f, 12.53558f, 12.73438f, 12.91668f, 13.21481f, 13.54614f, 13.76151f, 14.02658f, 14.37448f, 14.60641f, 14.87148f, 15.23594f, 15.46788f, 15.88205f, 16.31278f, 16.51158f, 17.14111f, 17.32334f, 17.96944f, 18.25108f, 18.59898f, 19.02971f, 19.22851f, 19.42731f, 19.65924f, 19.92431f, 20.30534f, 20.52071f, 20.76921f, 21.11711f, 21.31591f, 21.61414f, 21.94544f, 22.17738f, 22.60811f, 23.02228f, 23.20451f, 23.38674f, 23.66838f, 23.86718f, 24.26478f, 24.67894f, 24.86118f, 25.50728f, 25.70608f, 26.31904f, 26.61725f, 26.81604f, 26.98171f, 27.24678f, 27.49528f, 27.84318f, 28.05855f, 28.32361f, 28.65494f, 29.25134f, 29.66551f, 29.99684f, 30.32818f, 30.51041f, 30.70921f, 31.15651f, 31.78605f, 32.18364f, 32.61438f, 33.02858f, 33.54211f, 33.95628f, 34.35388f, 34.80118f, 35.08281f, 35.19878f, 35.39758f, 35.61295f, 35.99398f, 36.42471f, 36.87201f, 37.30275f, 37.70034f, 38.13108f, 38.54525f, 39.00911f, 39.42328f, 39.83744f, 40.23504f, 40.61608f, 41.04681f, 41.49411f, 41.89171f, 42.28931f, 42.72004f, 43.16734f, 43.36614f, 43.97911f, 44.16134f, 44.80745f, 45.02281f, 45.15535f, 45.63578f, 46.08308f, 46.72918f, 47.09364f, 47.52438f, 47.97168f, 48.18704f, 48.84971f, 49.67804f, 50.09221f, 50.50638f, 50.92054f, 51.53352f, 51.91454f, 52.41154f, 53.50494f, 53.88609f, 54.28358f, 54.73088f, 55.62548f, 56.32128f, 56.56978f, 57.26558f, 57.43124f, 57.72944f, 58.09391f, 58.30928f, 58.87254f, 59.88311f, 60.54578f, 61.20844f, 61.39068f, 61.60604f, 62.23558f, 62.46751f, 63.08048f, 63.29585f, 63.97508f, 64.19044f, 64.57148f, 64.98564f, 65.18444f, 65.83054f, 66.02934f, 66.65887f, 66.99021f, 67.38781f, 67.75227f, 67.96764f, 68.13331f, 68.36524f, 68.99477f, 69.21014f, 69.49178f, 69.85625f, 70.05505f, 70.7012f, 71.24784f, 71.67857f, 71.91051f, 72.10931f, 72.32468f, 72.55661f, 72.97078f, 73.38494f, 73.71628f, 74.41208f, 74.82624f, 75.04163f, 75.32324f, 75.67114f, 75.88651f, 76.18471f, 76.53261f, 76.74798f, 77.02961f, 77.34438f, 77.59288f, 77.97391f, 78.42121f, 78.63657f, 79.29925f, 79.48148f, 80.14414f, 80.44234f, 80.77368f, 81.15471f, 81.35351f, 81.56888f, 81.78424f, 82.43034f, 82.62914f, 83.24211f, 83.44091f, 84.08701f, 84.30238f, 84.71655f, 85.11414f, 85.36265f, 85.56145f, 85.74368f, 85.95905f, 86.15784f, 86.38978f, 86.58858f, 88.47718f, 88.84164f, 89.35521f, 89.63684f, 90.16698f, 90.46518f, 91.21068f, 91.64141f, 92.95018f, 93.36434f, 95.36891f};
        this.rednotet = new float[] {9.818646f, 10.24938f, 10.61384f, 11.52501f, 11.92262f, 12.30364f, 13.14854f, 13.99344f, 14.83834f, 15.73294f, 16.09741f, 16.71038f, 16.92575f, 17.57184f, 17.77064f, 18.54928f, 18.73151f, 19.89118f, 20.71951f, 21.56441f, 22.37618f, 22.79034f, 23.30391f, 24.04941f, 24.46358f, 25.07654f, 25.30848f, 25.92144f, 26.12024f, 26.70008f, 27.46214f, 28.25739f, 29.01941f, 29.43358f, 30.19564f, 30.92461f, 31.35531f, 33.29361f, 33.72435f, 34.17167f, 34.55268f, 35.82831f, 36.20934f, 36.60695f, 37.05424f, 37.48498f, 37.89914f, 38.36301f, 38.76061f, 39.19135f, 39.62208f, 40.40071f, 40.83144f, 41.24561f, 42.07394f, 42.52125f, 42.88571f, 43.56495f, 43.76374f, 44.39328f, 44.59208f, 45.40384f, 45.86771f, 46.46411f, 46.82858f, 47.19304f, 47.75631f, 48.51838f, 48.98224f, 49.89341f, 50.30758f, 50.60578f, 51.28501f, 52.16304f, 53.25644f, 53.58778f, 53.98538f, 54.53208f, 54.92968f, 55.31071f, 55.60891f, 57.00051f, 57.31528f, 57.71288f, 58.83941f, 59.00508f, 60.23101f, 60.99308f, 61.83798f, 61.97051f, 62.66631f, 62.81541f, 63.54435f, 63.67688f, 64.37268f, 64.78684f, 65.38325f, 65.61518f, 66.24471f, 66.46008f, 67.30498f, 67.47064f, 68.58061f, 68.72971f, 69.40894f, 69.82311f, 70.25385f, 70.40295f, 70.65144f, 71.01591f, 71.46321f, 72.77198f, 73.18614f, 74.01448f, 74.62744f, 75.27354f, 76.13501f, 76.96334f, 77.79168f, 78.22241f, 78.83538f, 79.05074f, 79.71341f, 79.89565f, 80.74055f, 80.90621f, 81.98305f, 82.11558f, 82.82794f, 82.97704f, 83.65628f, 83.80537f, 84.51775f, 84.93191f, 86.82051f, 87.03588f, 87.23468f, 87.43348f, 87.66541f, 87.86421f, 88.07957f, 88.26181f, 88.77538f, 89.12328f, 89.57058f, 89.98474f, 90.38236f, 90.81308f, 91.44261f, 91.85678f, 92.27094f, 92.53601f, 93.14898f, 93.57971f, 94.30865f, 94.70625f, 94.90504f, 95.12041f, 95.43518f};
        this.endtime = 97.6503f;
        this.swaptime = 0.5f;
        this.PanelWidth = 300;
        this.PanelHeight = 150;
    }

    public virtual void OnGUI()
    {
        if (this.GUIEnabled)
        {
            // Centres the panel; with a 1080-pixel-tall screen and PanelHeight 150 its top is at y
            // = 465.
            Rect position = new Rect((Screen.width - this.PanelWidth) / 2, (Screen.height - this.PanelHeight) / 2, this.PanelWidth, this.PanelHeight);
            GUI.Box(position, "CLEAR! \n Score: \n " + this.ScoreTxt.text, this.StyleBig);
            // Placed on the panel's left edge, 100 pixels below its top; pressing it loads scene
            // build index 1.
            if (GUI.Button(new Rect((Screen.width - this.PanelWidth) / 2, ((Screen.height - this.PanelHeight) / 2) + 100, 100, 50), "重新挑战", this.StyleBig))
            {
                Application.LoadLevel(1);
                this.GUIEnabled = false;
            }
        }
    }

    /// <summary>
    /// As an IEnumerator, Start runs as a coroutine; starttime is read before the five-second wait,
    /// so the chart times count that delay too.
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
        // Labels update only while timeScale is nonzero.
        if (Time.timeScale != 0)
        {
            this.ScoreTxt.text = string.Empty + this.score;
            this.combotxt.text = string.Empty + this.combo + "COMBO";
        }
        // hitcleartime moves on a graded press or a Miss, which gives each judgement one second on
        // screen.
        if (this.timetime > this.hitcleartime)
        {
            this.hittext.text = string.Empty;
        }
        // Grading happens before this frame's spawns, so a new note is first considered next
        // frame.
        this.checkhit();
        // Repeats on each frame past endtime, reassigning the end texture and calling Stop until
        // the scene is left.
        if (this.timetime > this.endtime)
        {
            this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[2];
            this.swaptime = 999;
            this.GetComponent<AudioSource>().Stop();
            this.GUIEnabled = true;
        }
        // A flip falling in the same frame can briefly replace the end texture; the following
        // frame restores it.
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
        // Any left press or fresh touch restores timeScale to 1.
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
        // At most one note per lane spawns in a frame; a second time that falls within the same
        // frame waits one frame. Example: with minus 2 the first blue note appears once timetime
        // passes 4.37171.
        if (this.current < this.bluenotet.Length && this.timetime > (this.bluenotet[this.current] - this.minus))
        {
            this.current++;
            // Both lanes spawn at (10, 3.5) with identity rotation; only the prefab differs.
            GameObject note = (GameObject) UnityEngine.Object.Instantiate(this.bluenote, new Vector3(10, 3.5f, 0), new Quaternion(0, 0, 0, 1));
            // Set once; the Rigidbody2D keeps the note moving.
            note.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-this.speed, 0);
        }
        // Same spawning rule for the red lane, through rcurrent.
        if (this.rcurrent < this.rednotet.Length && this.timetime > (this.rednotet[this.rcurrent] - this.minus))
        {
            this.rcurrent++;
            GameObject note = (GameObject) UnityEngine.Object.Instantiate(this.rednote, new Vector3(10, 3.5f, 0), new Quaternion(0, 0, 0, 1));
            note.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-this.speed, 0);
        }
    }

    /// <summary>
    /// Looks at every object tagged "Player", taking the one nearest the line as closest. Notes past
    /// x = -7 count as missed. A Miss or a graded hit breaks out, so no more than one is handled per
    /// call.
    /// </summary>
    public virtual void checkhit()
    {
        this.closest = null;
        GameObject[] notes = GameObject.FindGameObjectsWithTag("Player");
        // After sorting by ascending x, notes[0] has the least x of all, so it alone can fail the
        // -7 check and it always becomes closest.
        System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
        for (int i = 0; i < notes.Length; i++)
        {
            GameObject note = notes[i];
            // Only one overdue note is cleared per frame; others past -7 wait for later frames.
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
            // Left input grades the blue lane and is checked first, so a frame with both inputs
            // grades only the left. With no tagged notes the loop is skipped and input has no
            // effect.
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                // Destroy is deferred to the end of the frame, so closest's name and position stay
                // readable below.
                UnityEngine.Object.Destroy(this.closest.gameObject);
                AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                // Raised before grading; every outcome but Perfect resets it to 0.
                this.combo++;
                // Instantiate names each copy after its prefab with "(Clone)" appended, so this
                // needs the prefab to be named bluenote.
                if (this.closest.name == "bluenote(Clone)")
                {
                    // By x: -5 and above is Bad, -5.5 up to -5 is Good, -6.5 up to -5.5 is
                    // Perfect, -7 up to -6.5 is Good. Example: x = -5.8 adds 100 and keeps the
                    // combo, while x = -6.8 adds 50 and resets it.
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
                // The front note is red, so a left press removes it as a Miss and adds nothing.
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
            // Right input mirrors the left branch for copies of rednote.
            if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                UnityEngine.Object.Destroy(this.closest.gameObject);
                this.combo++;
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
                // The front note is blue, so a right press removes it as a Miss and adds nothing.
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.GetComponent<Renderer>().material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
        }
    }
}
