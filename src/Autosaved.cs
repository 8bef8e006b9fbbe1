/// <summary>
/// Runs a two-lane tap rhythm game in Unity. Two per-song components spawn blue and red notes from
/// fixed timestamp tables and slide them left at a set speed. They judge left-lane and right-lane
/// presses by the x position of the leftmost note. A song-selection component cycles song cards and
/// launches a level, a button component forwards clicks to it, and a camera component triggers a
/// fade-in. The selection screen writes the note speed into PlayerPrefs under "speed", and
/// SongScript reads it back in Start to set both note velocity and spawn lead time. Each song
/// component's Update keeps a clock from Start, calls checkhit for scoring and judgement text,
/// spawns due notes, and once the clock passes endtime lets OnGUI show a result panel whose button
/// loads a fixed scene index.
/// </summary>
[System.Serializable]
public class HardSummerSea : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Clip played at this object's position on every judged press, whatever the judgement turns
    /// out to be.
    /// </summary>
    public UnityEngine.AudioClip sound;
    /// <summary>
    /// Blue note times in seconds on the song clock. Update only compares the clock with the entry
    /// at current, so the list has to be ascending for every note to spawn in order.
    /// </summary>
    private float[] bluenotet;
    /// <summary>
    /// Red note times, read the same way through rcurrent.
    /// </summary>
    private float[] rednotet;
    public UnityEngine.GameObject bluenote;
    public UnityEngine.GameObject rednote;
    /// <summary>
    /// Lead time in seconds: a note spawns this long before its timestamp. With speed 10 and minus
    /// 1.7, a note spawned at x 10 covers the 17 units to x -7 in exactly 1.7 s, so it reaches -7
    /// at its timestamp.
    /// </summary>
    public float minus;
    /// <summary>
    /// Index of the next unspawned blue time. It only grows, so once it equals the array length no
    /// more blue notes appear.
    /// </summary>
    private int current;
    private int rcurrent;
    /// <summary>
    /// Leftward speed in world units per second, given to each spawned note's Rigidbody2D.
    /// </summary>
    public int speed;
    /// <summary>
    /// Song clock value after which the result panel is shown.
    /// </summary>
    private float endtime;
    public UnityEngine.GameObject backquad;
    /// <summary>
    /// Indices used by this class: 0 and 1 alternate as the blinking background, 2 is forced once
    /// the song ends, and 3 is shown on a Miss or Bad until the next blink toggle.
    /// </summary>
    public UnityEngine.Texture[] backgroundimg;
    /// <summary>
    /// Seconds between background toggles. It is raised to 999 at the end so the blink effectively
    /// stops.
    /// </summary>
    private float swaptime;
    private int currentswap;
    public UnityEngine.GUIText ScoreTxt;
    public UnityEngine.GUIText combotxt;
    public UnityEngine.GUIText hittext;
    public UnityEngine.GUIText songtext;
    private int combo;
    /// <summary>
    /// Song clock time after which Update blanks the judgement text.
    /// </summary>
    private float hitcleartime;
    /// <summary>
    /// Seconds since Start, recomputed each Update from Time.time. Time.time is scaled time, so
    /// this clock does not advance while Time.timeScale is 0.
    /// </summary>
    private float timetime;
    /// <summary>
    /// Leftmost live note in the current checkhit pass. It is reset to null at the start of every
    /// pass.
    /// </summary>
    private UnityEngine.GameObject closest;
    private int score;
    /// <summary>
    /// Becomes true once the clock passes endtime. OnGUI draws the result panel only while it is
    /// set.
    /// </summary>
    private bool GUIEnabled;
    private float starttime;
    /// <summary>
    /// Clock time of the next background toggle. It starts at 0, so the first Update toggles at
    /// once.
    /// </summary>
    private float nextswap;
    public UnityEngine.GUIStyle StyleBig;
    public int PanelWidth;
    public int PanelHeight;
    /// <summary>
    /// Unity constructs components itself, so these assignments act as field initialisers. The two
    /// arrays and endtime form this component's chart.
    /// </summary>
    public HardSummerSea()
    {
        this.bluenotet = new float[]{5.854544f, 6.69945f, 7.759711f, 8.919379f, 9.896811f, 10.11218f, 11.20558f, 12.24928f, 13.29298f, 14.51891f, 15.43008f, 15.72828f, 16.60631f, 16.85481f, 17.99791f, 19.05818f, 19.85338f, 20.26754f, 21.34438f, 22.60345f, 24.64114f, 24.97248f, 26.04931f, 27.17584f, 29.13071f, 29.41234f, 30.47261f, 31.56601f, 32.7257f, 33.90191f, 34.91248f, 36.00588f, 36.78451f, 37.11584f, 38.24238f, 38.77251f, 39.36891f, 39.86591f, 40.46231f, 40.97588f, 41.58884f, 42.45031f, 42.74851f, 43.29521f, 43.89161f, 44.45488f, 44.91874f, 45.51519f, 46.06184f, 46.89018f, 47.12211f, 48.23208f, 48.76221f, 49.57398f, 49.90531f, 50.50171f, 51.06498f, 51.62825f, 52.14181f, 52.70508f, 53.11925f, 53.25178f, 53.84818f, 54.47771f, 55.07411f, 55.42201f, 56.28348f, 57.27748f, 58.30461f, 59.44771f, 60.16008f, 60.45828f, 61.33631f, 61.66764f, 61.89958f, 62.23092f, 62.79418f, 63.57281f, 63.85444f, 64.55025f, 64.88158f, 65.97498f, 67.11808f, 68.24461f, 69.28831f, 70.43141f, 71.34258f, 71.55795f, 72.35314f, 72.65136f, 73.41341f, 73.71161f, 74.45711f, 75.89845f, 77.12434f, 78.13491f, 78.44968f, 79.26144f, 79.54308f, 80.22231f, 80.53708f, 81.10034f, 81.61391f, 82.16061f, 82.72388f, 83.86697f, 84.36398f, 84.89411f, 85.95438f, 86.89868f, 87.16374f, 87.89268f, 88.19088f, 89.43338f, 90.27827f, 90.49364f, 91.32198f, 91.58704f, 92.59761f, 93.06148f, 93.62771f, 94.80394f, 95.63227f, 95.96361f, 96.99074f, 98.06757f, 98.56458f, 99.07814f, 99.6414f, 100.2047f, 101.2815f, 102.3749f, 103.4186f, 104.3463f, 104.6611f, 106.2018f, 106.7154f, 107.3283f, 107.875f, 108.9353f, 110.5091f, 110.708f, 111.5694f, 112.1824f, 113.2426f, 113.7396f, 114.2698f, 114.5017f, 115.3632f, 115.943f, 116.5394f, 117.0364f, 117.8979f, 118.1629f, 118.6599f, 119.6871f, 120.2669f, 120.7805f, 121.3106f, 122.1224f, 122.3874f, 122.9507f, 123.4643f, 124.3092f, 124.6074f, 125.1044f, 125.3363f, 125.9161f, 126.4463f, 126.993f, 127.2912f, 128.3846f, 129.3289f, 130.0578f, 130.3063f, 131.1678f, 131.466f, 132.2612f, 132.5428f, 133.0398f, 133.6031f, 134.6633f, 135.6573f, 136.6679f, 138.9872f, 140.0806f, 140.9255f, 141.6876f, 142.9467f, 143.8081f, 146.7736f};
        this.rednotet = new float[]{9.466078f, 10.94051f, 16.00991f, 19.37294f, 23.76311f, 28.30238f, 31.26781f, 33.58714f, 36.53601f, 37.92761f, 39.03758f, 40.21381f, 43.64314f, 44.67024f, 46.67481f, 47.68538f, 49.01071f, 51.39631f, 52.34061f, 53.51685f, 55.93558f, 59.67965f, 61.08781f, 62.47941f, 63.30774f, 64.11951f, 65.19634f, 65.66021f, 66.30631f, 66.81988f, 67.36658f, 67.69791f, 68.74161f, 69.07294f, 69.88471f, 70.08351f, 70.66335f, 70.97811f, 72.08807f, 73.21461f, 74.22517f, 74.75531f, 78.71474f, 79.97381f, 81.31571f, 82.47538f, 83.38654f, 84.57935f, 86.20288f, 87.64418f, 89.68188f, 91.05692f, 92.05091f, 93.27981f, 98.76337f, 99.88991f, 103.7168f, 106.4172f, 108.6868f, 109.4654f, 109.9956f, 111.0724f, 111.8013f, 113.4911f, 115.0815f, 115.6282f, 117.3015f, 118.9084f, 119.422f, 119.919f, 121.5591f, 122.6525f, 123.6962f, 125.6345f, 126.7113f, 130.6045f, 132.0292f, 134.3651f, 134.3817f, 135.1603f, 135.3591f, 136.1543f, 136.3531f, 137.7116f, 138.4571f, 138.7719f, 139.4842f, 139.799f, 141.4557f, 141.9692f, 143.162f, 144.0566f, 144.4211f, 145.4979f};
        // Set about 1.39 s after the last blue time, 146.7736.
        this.endtime = 148.1652f;
        this.swaptime = 0.5f;
        this.PanelWidth = 300;
        this.PanelHeight = 150;
    }
    /// <summary>
    /// Draws the result panel centred on screen, with the retry button at the panel's left edge 100
    /// px below its top. Example: on a 1920x1080 screen the panel sits at (810, 465) and the button
    /// at (810, 565), 100x50.
    /// </summary>
    public virtual void OnGUI()
    {
        if (this.GUIEnabled)
        {
            UnityEngine.Rect position = new UnityEngine.Rect((UnityEngine.Screen.width - this.PanelWidth) / 2, (UnityEngine.Screen.height - this.PanelHeight) / 2, this.PanelWidth, this.PanelHeight);
            // Shows ScoreTxt.text rather than score, so it displays the value Update last wrote.
            // That text only refreshes while timeScale is not 0.
            UnityEngine.GUI.Box(position, "CLEAR! \n Score: \n " + this.ScoreTxt.text, this.StyleBig);
            if (UnityEngine.GUI.Button(new UnityEngine.Rect((UnityEngine.Screen.width - this.PanelWidth) / 2, ((UnityEngine.Screen.height - this.PanelHeight) / 2) + 100, 100, 50), "重新挑战", this.StyleBig))
            {
                // Loads build scene index 1.
                UnityEngine.Application.LoadLevel(1);
                this.GUIEnabled = false;
            }
        }
    }
    /// <summary>
    /// Fixes the clock origin immediately, then starts this object's AudioSource 5 seconds later.
    /// The music therefore begins when the song clock reads about 5, while note times count from
    /// the origin.
    /// </summary>
    public virtual System.Collections.IEnumerator Start()
    {
        this.starttime = UnityEngine.Time.time;
        // WaitForSeconds runs on scaled time, so a timeScale of 0 also holds back the music.
        yield return new UnityEngine.WaitForSeconds(5);
        this.audio.Play();
    }
    /// <summary>
    /// The order within a frame matters: checkhit runs before spawning, so a note spawned this
    /// frame is first found and judged on the next frame.
    /// </summary>
    public virtual void Update()
    {
        this.timetime = UnityEngine.Time.time - this.starttime;
        // While time is frozen, the labels keep their last values.
        if (UnityEngine.Time.timeScale != 0)
        {
            this.ScoreTxt.text = "" + this.score;
            this.combotxt.text = "" + this.combo + "COMBO";
        }
        // Clearing runs before checkhit so that text set this frame survives until at least the
        // next frame. A judged hit or a Miss pushes hitcleartime one second ahead.
        if (this.timetime > this.hitcleartime)
        {
            this.hittext.text = "";
        }
        this.checkhit();
        // This block repeats on every frame after endtime, not just once. Each time it forces
        // texture 2, stops the audio and enables the panel.
        if (this.timetime > this.endtime)
        {
            this.backquad.renderer.material.mainTexture = this.backgroundimg[2];
            // The blink block below may still overwrite texture 2 once in this same frame. It then
            // schedules its next toggle 999 s away, so from the following frame texture 2 stays.
            this.swaptime = 999f;
            this.audio.Stop();
            this.GUIEnabled = true;
        }
        // Toggles currentswap between 0 and 1 every swaptime seconds. With 0.5 the background
        // alternates twice a second, and a Miss or Bad texture lasts at most until the next
        // toggle.
        if (this.timetime > this.nextswap)
        {
            this.nextswap = this.timetime + this.swaptime;
            if (this.currentswap == 0)
                this.currentswap = 1;
            else
                this.currentswap = 0;
            this.backquad.renderer.material.mainTexture = this.backgroundimg[this.currentswap];
        }
        // Any left click, left-arrow press or new touch sets timeScale to 1, so the clock resumes
        // if something had frozen it.
        if (UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftArrow))
        {
            UnityEngine.Time.timeScale = 1;
        }
        for (int c = 0; c < UnityEngine.Input.touchCount; c++)
        {
            if (UnityEngine.Input.GetTouch(c).phase == UnityEngine.TouchPhase.Began)
            {
                UnityEngine.Time.timeScale = 1;
            }
        }
        // Spawns at most one blue note per frame: if two times pass within one frame, the second
        // note spawns on the next frame. Example with minus 1.7: the note for 5.854544 spawns on
        // the first frame the clock exceeds 4.154544.
        if (this.current < this.bluenotet.Length && this.timetime > this.bluenotet[this.current] - this.minus)
        {
            this.current++;
            // Every note starts at (10, 3.5) with no rotation. Only x changes after that, which is
            // all checkhit compares.
            UnityEngine.GameObject blueclone = UnityEngine.Object.Instantiate(this.bluenote, new UnityEngine.Vector3(10, 3.5f, 0), new UnityEngine.Quaternion(0, 0, 0, 1)) as UnityEngine.GameObject;
            // Motion comes from the physics engine through the clone's Rigidbody2D; nothing here
            // moves notes frame by frame.
            blueclone.gameObject.rigidbody2D.velocity = new UnityEngine.Vector2(-speed, 0);
        }
        // The red lane has its own cursor, so a blue and a red note can spawn in the same frame.
        if (this.rcurrent < this.rednotet.Length && this.timetime > this.rednotet[this.rcurrent] - this.minus)
        {
            this.rcurrent++;
            UnityEngine.GameObject redclone = UnityEngine.Object.Instantiate(this.rednote, new UnityEngine.Vector3(10, 3.5f, 0), new UnityEngine.Quaternion(0, 0, 0, 1)) as UnityEngine.GameObject;
            redclone.gameObject.rigidbody2D.velocity = new UnityEngine.Vector2(-speed, 0);
        }
    }
    /// <summary>
    /// Judges at most one note per call. Notes are sorted by x, so the first one is the furthest
    /// left. If it has reached x -7 it is removed as a Miss; otherwise it becomes closest and any
    /// press this frame is judged against it. Later iterations see notes further right, which
    /// cannot pass the -7 test, and they leave closest unchanged.
    /// </summary>
    public virtual void checkhit()
    {
        this.closest = null;
        // Notes of both colours share this tag, and the lane is told apart by object name further
        // down.
        UnityEngine.GameObject[] notes = UnityEngine.GameObject.FindGameObjectsWithTag("Player");
        // Sorts by ascending x, so index 0 is the note nearest the left-side judgement zone.
        System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
        foreach (UnityEngine.GameObject target in notes)
        {
            // Only the first note can pass this test. The break removes at most one overdue note
            // per frame, so a second overdue note waits for the next frame.
            if (target.transform.position.x <= -7)
            {
                this.combo = 0;
                UnityEngine.Object.Destroy(target.gameObject);
                this.hittext.text = "Miss";
                this.hitcleartime = this.timetime + 1;
                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                break;
            }
            // Set only on the first loop pass, so it always holds the leftmost note.
            if (this.closest == null)
                this.closest = target.gameObject;
            // Left click or left arrow acts on the blue lane. These Down checks are true only on
            // the frame the press starts, so holding a key or button does not judge again.
            if (UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftArrow))
            {
                // The note is destroyed and combo is raised before its lane is checked. A red note
                // is taken as a Miss.
                UnityEngine.Object.Destroy(this.closest.gameObject);
                UnityEngine.AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                this.combo++;
                // Only the note nearest the line is judged. The windows by x are: below -6.5
                // Good (50), -6.5 to -5.5 Perfect (100), -5.5 to -5 Good (50), and -5 or further
                // right Bad (0). Combo is raised before this check and reset for everything but
                // Perfect, so only Perfects build combo.
                if (this.closest.name == "bluenote(Clone)")
                {
                    if (this.closest.transform.position.x < -6.5f)
                    {
                        this.score += 50;
                        this.hittext.text = "Good";
                        this.combo = 0;
                    }
                    else
                    {
                        if (this.closest.transform.position.x < -5.5f)
                        {
                            this.score += 100;
                            this.hittext.text = "Perfect";
                        }
                        else
                        {
                            if (this.closest.transform.position.x < -5)
                            {
                                this.score += 50;
                                this.hittext.text = "Good";
                                this.combo = 0;
                            }
                            else
                            {
                                this.hittext.text = "Bad";
                                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                                this.combo = 0;
                            }
                        }
                    }
                    // Every blue-lane judgement, Bad included, keeps its text up for one second of
                    // song clock.
                    this.hitcleartime = this.timetime + 1;
                    break;
                }
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
            // Right click or right arrow acts on the red lane. If both lanes are pressed in the
            // same frame, only the blue branch runs, because it always breaks first.
            if (UnityEngine.Input.GetMouseButtonDown(1) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightArrow))
            {
                UnityEngine.AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                UnityEngine.Object.Destroy(this.closest.gameObject);
                this.combo++;
                // The windows match the blue lane. Example: a red note at x -6.0 scores 100 for a
                // Perfect and keeps the combo raised above; at x -4.2 it scores 0 for a Bad and
                // resets the combo.
                if (this.closest.name == "rednote(Clone)")
                {
                    if (this.closest.transform.position.x < -6.5f)
                    {
                        this.score += 50;
                        this.hittext.text = "Good";
                        this.combo = 0;
                    }
                    else
                    {
                        if (this.closest.transform.position.x < -5.5f)
                        {
                            this.score += 100;
                            this.hittext.text = "Perfect";
                        }
                        else
                        {
                            if (this.closest.transform.position.x < -5)
                            {
                                this.score += 50;
                                this.hittext.text = "Good";
                                this.combo = 0;
                            }
                            else
                            {
                                this.hittext.text = "Bad";
                                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                                this.combo = 0;
                            }
                        }
                    }
                    this.hitcleartime = this.timetime + 1;
                    break;
                }
                // Reached when the nearest note is blue: the right-lane press still destroys it,
                // but it scores nothing.
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
        }
    }
    public virtual void Main()
    {
    }
}
[System.Serializable]
public class SongScript : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip sound;
    private float[] bluenotet;
    private float[] rednotet;
    public UnityEngine.GameObject bluenote;
    public UnityEngine.GameObject rednote;
    /// <summary>
    /// Not set in the inspector here; Start derives it as speed × 0.17. With the speed of 10 that
    /// the selection screen writes, this gives 1.7 s, matching the 17 units from x 10 to x -7 at 10
    /// units per second.
    /// </summary>
    private float minus;
    private int current;
    private int rcurrent;
    public int speed;
    /// <summary>
    /// This field is public, so a value serialized on the component replaces the one the
    /// constructor assigns.
    /// </summary>
    public float endtime;
    public UnityEngine.GameObject backquad;
    public UnityEngine.Texture[] backgroundimg;
    private float swaptime;
    private int currentswap;
    public UnityEngine.GUIText ScoreTxt;
    public UnityEngine.GUIText combotxt;
    public UnityEngine.GUIText hittext;
    public UnityEngine.GUIText songtext;
    private int combo;
    private float hitcleartime;
    private float timetime;
    private UnityEngine.GameObject closest;
    private int score;
    private bool GUIEnabled;
    private float starttime;
    private float nextswap;
    public UnityEngine.GUIStyle StyleBig;
    public int PanelWidth;
    public int PanelHeight;
    /// <summary>
    /// Holds this song's chart. The timing, blink and panel values are the same as in
    /// HardSummerSea.
    /// </summary>
    public SongScript()
    {
        this.bluenotet = new float[]{6.857008f, 10.10407f, 12.22461f, 14.54394f, 15.90241f, 19.05102f, 20.27695f, 21.33817f, 24.90188f, 29.44204f, 30.51887f, 32.75537f, 33.8819f, 37.1621f, 38.27207f, 39.3986f, 42.71194f, 42.74513f, 43.85504f, 44.98157f, 46.09153f, 47.20155f, 48.27834f, 49.35517f, 50.5811f, 51.65794f, 52.73477f, 53.89444f, 55.1038f, 56.2966f, 57.30717f, 58.40057f, 60.55424f, 61.69733f, 62.89014f, 65.0116f, 66.08843f, 67.1487f, 68.25867f, 69.50117f, 70.54487f, 71.6217f, 76.0947f, 77.51943f, 78.53091f, 79.55805f, 80.61832f, 82.77198f, 83.78255f, 86.01905f, 87.1465f, 90.49297f, 91.50353f, 92.59693f, 93.64063f, 96.07594f, 98.11363f, 100.2526f, 101.346f, 102.4901f, 104.6437f, 105.6874f, 106.8305f, 108.8682f, 111.0716f, 113.2749f, 114.2524f, 115.4286f, 116.4061f, 117.5657f, 118.6094f, 119.6531f, 121.8565f, 123.977f, 125.0538f, 126.0975f, 127.2912f, 128.4012f, 129.3466f, 130.3572f, 133.5555f, 134.6323f, 136.6369f, 137.6972f, 139.8352f, 141.9392f, 143.0823f};
        this.rednotet = new float[]{23.70814f, 28.2658f, 36.019f, 41.5854f, 59.49397f, 63.91727f, 72.71511f, 73.82507f, 81.67858f, 94.9991f, 99.12514f, 103.6663f, 107.8245f, 109.9451f, 112.1319f, 120.7465f, 122.8836f, 131.4174f, 132.4952f, 135.6429f, 138.7243f, 140.8628f, 144.1757f};
        this.endtime = 145.4513f;
        this.swaptime = 0.5f;
        this.PanelWidth = 300;
        this.PanelHeight = 150;
    }
    public virtual void OnGUI()
    {
        if (this.GUIEnabled)
        {
            UnityEngine.Rect position = new UnityEngine.Rect((UnityEngine.Screen.width - this.PanelWidth) / 2, (UnityEngine.Screen.height - this.PanelHeight) / 2, this.PanelWidth, this.PanelHeight);
            UnityEngine.GUI.Box(position, "CLEAR! \n Score: \n " + this.ScoreTxt.text, this.StyleBig);
            if (UnityEngine.GUI.Button(new UnityEngine.Rect((UnityEngine.Screen.width - this.PanelWidth) / 2, ((UnityEngine.Screen.height - this.PanelHeight) / 2) + 100, 100, 50), "重新挑战", this.StyleBig))
            {
                // Loads build scene index 0.
                UnityEngine.Application.LoadLevel(0);
                this.GUIEnabled = false;
            }
        }
    }
    /// <summary>
    /// Reads the speed that SongSelection saved before loading this scene. PlayerPrefs.GetInt
    /// returns 0 for a key that was never written, which gives speed 0 and minus 0: notes then
    /// spawn at their timestamps and do not move.
    /// </summary>
    public virtual System.Collections.IEnumerator Start()
    {
        this.speed = UnityEngine.PlayerPrefs.GetInt("speed");
        // Example: a speed of 10 gives a minus of 1.7 s.
        this.minus = this.speed * 0.17f;
        this.starttime = UnityEngine.Time.time;
        yield return new UnityEngine.WaitForSeconds(5);
        this.audio.Play();
    }
    /// <summary>
    /// Runs each frame in the same order as HardSummerSea.Update.
    /// </summary>
    public virtual void Update()
    {
        this.timetime = UnityEngine.Time.time - this.starttime;
        if (UnityEngine.Time.timeScale != 0)
        {
            this.ScoreTxt.text = "" + this.score;
            this.combotxt.text = "" + this.combo + "COMBO";
        }
        // Any text cleared here was set on an earlier frame, because checkhit only runs after this
        // test.
        if (this.timetime > this.hitcleartime)
        {
            this.hittext.text = "";
        }
        this.checkhit();
        if (this.timetime > this.endtime)
        {
            this.backquad.renderer.material.mainTexture = this.backgroundimg[2];
            this.swaptime = 999f;
            this.audio.Stop();
            this.GUIEnabled = true;
        }
        if (this.timetime > this.nextswap)
        {
            this.nextswap = this.timetime + this.swaptime;
            if (this.currentswap == 0)
                this.currentswap = 1;
            else
                this.currentswap = 0;
            this.backquad.renderer.material.mainTexture = this.backgroundimg[this.currentswap];
        }
        // Only the mouse or a touch resumes time here; the left-arrow key is not checked.
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            UnityEngine.Time.timeScale = 1;
        }
        for (int c = 0; c < UnityEngine.Input.touchCount; c++)
        {
            if (UnityEngine.Input.GetTouch(c).phase == UnityEngine.TouchPhase.Began)
            {
                UnityEngine.Time.timeScale = 1;
            }
        }
        // Example with minus 1.7: the first blue time, 6.857008, spawns once the clock passes
        // 5.157008, just after the music starts at about 5.
        if (this.current < this.bluenotet.Length && this.timetime > this.bluenotet[this.current] - this.minus)
        {
            this.current++;
            UnityEngine.GameObject blueclone = UnityEngine.Object.Instantiate(this.bluenote, new UnityEngine.Vector3(10, 3.5f, 0), new UnityEngine.Quaternion(0, 0, 0, 1)) as UnityEngine.GameObject;
            blueclone.gameObject.rigidbody2D.velocity = new UnityEngine.Vector2(-this.speed, 0);
        }
        if (this.rcurrent < this.rednotet.Length && this.timetime > this.rednotet[this.rcurrent] - this.minus)
        {
            this.rcurrent++;
            UnityEngine.GameObject redclone = UnityEngine.Object.Instantiate(this.rednote, new UnityEngine.Vector3(10, 3.5f, 0), new UnityEngine.Quaternion(0, 0, 0, 1)) as UnityEngine.GameObject;
            redclone.gameObject.rigidbody2D.velocity = new UnityEngine.Vector2(-this.speed, 0);
        }
    }
    /// <summary>
    /// Uses the same position windows as HardSummerSea.checkhit but reads mouse buttons only:
    /// button 0 judges the blue lane and button 1 the red lane.
    /// </summary>
    public virtual void checkhit()
    {
        this.closest = null;
        UnityEngine.GameObject[] notes = UnityEngine.GameObject.FindGameObjectsWithTag("Player");
        System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
        foreach (UnityEngine.GameObject target in notes)
        {
            if (target.transform.position.x <= -7)
            {
                this.combo = 0;
                UnityEngine.Object.Destroy(target.gameObject);
                this.hittext.text = "Miss";
                this.hitcleartime = this.timetime + 1;
                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                break;
            }
            if (this.closest == null)
                this.closest = target.gameObject;
            // On a left click, the nearest note is destroyed whatever its colour. A blue note is
            // scored by its x, and any other note falls through to the Miss lines below.
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                UnityEngine.Object.Destroy(this.closest.gameObject);
                UnityEngine.AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                this.combo++;
                // Instantiate names each clone after its prefab with "(Clone)" appended, so this
                // test depends on the prefab name. Example: x -6.8 gives Good and 50 with combo
                // reset, while x -6.0 gives Perfect and 100 with the combo raised.
                if (this.closest.name == "bluenote(Clone)")
                {
                    if (this.closest.transform.position.x < -6.5f)
                    {
                        this.score += 50;
                        this.hittext.text = "Good";
                        this.combo = 0;
                    }
                    else
                    {
                        if (this.closest.transform.position.x < -5.5f)
                        {
                            this.score += 100;
                            this.hittext.text = "Perfect";
                        }
                        else
                        {
                            if (this.closest.transform.position.x < -5)
                            {
                                this.score += 50;
                                this.hittext.text = "Good";
                                this.combo = 0;
                            }
                            else
                            {
                                this.hittext.text = "Bad";
                                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                                this.combo = 0;
                            }
                        }
                    }
                    this.hitcleartime = this.timetime + 1;
                    break;
                }
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
            if (UnityEngine.Input.GetMouseButtonDown(1))
            {
                UnityEngine.AudioSource.PlayClipAtPoint(this.sound, this.transform.position);
                UnityEngine.Object.Destroy(this.closest.gameObject);
                this.combo++;
                // Example: a red note judged at x -5.2 lands in the third window, giving Good, 50
                // points and a combo reset to 0.
                if (this.closest.name == "rednote(Clone)")
                {
                    if (this.closest.transform.position.x < -6.5f)
                    {
                        this.score += 50;
                        this.hittext.text = "Good";
                        this.combo = 0;
                    }
                    else
                    {
                        if (this.closest.transform.position.x < -5.5f)
                        {
                            this.score += 100;
                            this.hittext.text = "Perfect";
                        }
                        else
                        {
                            if (this.closest.transform.position.x < -5)
                            {
                                this.score += 50;
                                this.hittext.text = "Good";
                                this.combo = 0;
                            }
                            else
                            {
                                this.hittext.text = "Bad";
                                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                                this.combo = 0;
                            }
                        }
                    }
                    this.hitcleartime = this.timetime + 1;
                    break;
                }
                this.combo = 0;
                this.hittext.text = "Miss";
                this.backquad.renderer.material.mainTexture = this.backgroundimg[3];
                this.hitcleartime = this.timetime + 1;
                break;
            }
        }
    }
    /// <summary>
    /// When called, this sets timeScale to 0, which freezes Time.time and note physics. The song
    /// clock and spawning then stop until a click or touch in Update sets the scale back to 1.
    /// </summary>
    public virtual void Main()
    {
        UnityEngine.Time.timeScale = 0;
    }
}
/// <summary>
/// Drives a song carousel. The arrow buttons slide a quad sideways; once it passes x ±15 it wraps
/// to the other side showing the neighbouring song, and Update stops it at x 0.
/// </summary>
[System.Serializable]
public class SongSelection : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// These per-song arrays are indexed by current. songgraph's length sets the wrap point, so
    /// every other per-song array needs at least that many entries.
    /// </summary>
    public UnityEngine.AudioClip[] music;
    public UnityEngine.Texture2D iconleft;
    public UnityEngine.Texture2D iconright;
    public UnityEngine.Texture2D easy;
    public UnityEngine.Texture2D hard;
    public UnityEngine.GameObject quad;
    public UnityEngine.GUIText easytext;
    public UnityEngine.GUIText hardtext;
    /// <summary>
    /// True after the right button and false after the left. Update uses it to choose which side of
    /// 0 stops the quad.
    /// </summary>
    private bool direction;
    private int current;
    public UnityEngine.GUIText songtext;
    public string[] songname;
    public UnityEngine.Texture[] songgraph;
    /// <summary>
    /// Build scene indices for Application.LoadLevel, one per song.
    /// </summary>
    public int[] easyid;
    public int[] hardid;
    public int[] EasyLevels;
    public int[] hardlv;
    public SongSelection()
    {
    }
    /// <summary>
    /// Draws two square icon buttons, each 20% of screen height in size, centred vertically at the
    /// left and right screen edges. Example: on a 1080-pixel-high screen each button is 216 px with
    /// its top at 432. A click only sets the velocity and direction; Update does the rest.
    /// </summary>
    public virtual void OnGUI()
    {
        //		prev
        UnityEngine.GUI.backgroundColor = UnityEngine.Color.clear;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(10, (UnityEngine.Screen.height - UnityEngine.Screen.height * 0.2f) / 2, UnityEngine.Screen.height * 0.2f, UnityEngine.Screen.height * 0.2f), this.iconleft))
        {
            // Only x is replaced, so any y velocity is kept.
            UnityEngine.Vector2 vcc = this.quad.rigidbody2D.velocity;
            vcc.x = -70;
            this.quad.rigidbody2D.velocity = vcc;
            this.direction = false;
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - (UnityEngine.Screen.height * 0.2f), (UnityEngine.Screen.height - UnityEngine.Screen.height * 0.2f) / 2, UnityEngine.Screen.height * 0.2f, UnityEngine.Screen.height * 0.2f), this.iconright))
        {
            UnityEngine.Vector2 vcc = this.quad.rigidbody2D.velocity;
            vcc.x = 70;
            this.quad.rigidbody2D.velocity = vcc;
            this.direction = true;
        }
    }
    /// <summary>
    /// SendMessage with default options reports an error if no component on the main camera has a
    /// fadeIn method.
    /// </summary>
    public virtual void Start()
    {
        UnityEngine.Camera.main.SendMessage("fadeIn");
    }
    /// <summary>
    /// Example of a right move: starting from 0 at 70 units/s, the quad passes 15 after about 0.21
    /// s. It reappears at -15 with the next song and stops once it enters the band between -3 and
    /// 0.
    /// </summary>
    public virtual void Update()
    {
        //loop the quad
        //for right
        if (this.quad.transform.position.x > 15)
        {
            this.current++;
            // Stepping past the last song wraps back to the first.
            if (this.current >= this.songgraph.Length)
            {
                this.current = 0;
            }
            this.songtext.text = this.songname[this.current];
            this.quad.renderer.material.mainTexture = this.songgraph[this.current];
            UnityEngine.Vector3 vt = this.quad.transform.position;
            vt.x = -15;
            this.quad.transform.position = vt;
            // Swapping the clip and calling Play restarts the preview from its beginning.
            this.audio.clip = this.music[this.current];
            this.audio.Play();
            this.hardtext.text = "" + this.hardlv[this.current];
            this.easytext.text = "" + this.EasyLevels[this.current];
        }
        //for left	
        if (this.quad.transform.position.x < -15)
        {
            //loop the quad
            this.current--;
            // Stepping back from the first song wraps to the last.
            if (this.current < 0)
            {
                this.current = this.songgraph.Length - 1;
            }
            this.songtext.text = this.songname[this.current];
            this.quad.renderer.material.mainTexture = this.songgraph[this.current];
            UnityEngine.Vector3 vt = this.quad.transform.position;
            vt.x = 15;
            this.quad.transform.position = vt;
            this.audio.clip = this.music[this.current];
            this.audio.Play();
            this.hardtext.text = "" + this.hardlv[this.current];
            this.easytext.text = "" + this.EasyLevels[this.current];
        }
        //stop
        if (this.quad.transform.position.x > -3)
        {
            // Stops the quad only when it is moving right and is within 3 units left of centre, so
            // a quad moving left passes through this band. At exactly 0 neither stop test matches.
            if (this.quad.transform.position.x < 0 && this.direction)
            {
                this.quad.rigidbody2D.velocity = new UnityEngine.Vector3(0, 0);
                UnityEngine.Vector3 vt = this.quad.transform.position;
                vt.x = 0;
                this.quad.transform.position = vt;
            }
        }
        if (this.quad.transform.position.x < 3)
        {
            // Mirror of the right-move stop, for a quad moving left that is within 3 units right
            // of centre.
            if (this.quad.transform.position.x > 0 && !this.direction)
            {
                this.quad.rigidbody2D.velocity = new UnityEngine.Vector3(0, 0);
                UnityEngine.Vector3 vt = this.quad.transform.position;
                vt.x = 0;
                this.quad.transform.position = vt;
            }
        }
    }
    /// <summary>
    /// Writes speed 10 for SongScript.Start to read, asks the camera to fade out, waits 3 s of
    /// scaled time, then loads the hardid scene for the current song.
    /// </summary>
    public virtual System.Collections.IEnumerator hardpressed()
    {
        UnityEngine.PlayerPrefs.SetInt("speed", 10);
        UnityEngine.Camera.main.SendMessage("fadeOut");
        yield return new UnityEngine.WaitForSeconds(3);
        // current is read after the wait, so the song shown when the 3 s end decides which scene
        // loads.
        UnityEngine.Application.LoadLevel(this.hardid[this.current]);
    }
    //if start easy
    public virtual System.Collections.IEnumerator easypressed()
    {
        UnityEngine.PlayerPrefs.SetInt("speed", 10);
        UnityEngine.Camera.main.SendMessage("fadeOut");
        yield return new UnityEngine.WaitForSeconds(3);
        UnityEngine.Application.LoadLevel(this.easyid[this.current]);
    }
    public virtual void Main()
    {
    }
}
/// <summary>
/// Makes a GUI element enlarge while the mouse is over it. On a left click it starts
/// SongSelection's easy or hard launch coroutine on mainobj.
/// </summary>
[System.Serializable]
public class button : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject mainobj;
    /// <summary>
    /// Chooses easypressed when true and hardpressed otherwise.
    /// </summary>
    public bool easy;
    /// <summary>
    /// Set in Main from the main camera; Update calls HitTest on it every frame.
    /// </summary>
    private UnityEngine.GUILayer guilayer;
    /// <summary>
    /// Captured from the transform in Start, which replaces the constructor's value.
    /// </summary>
    private UnityEngine.Vector3 normscale;
    public button()
    {
        this.normscale = new UnityEngine.Vector3(0, 0, 1);
    }
    public virtual void Start()
    {
        this.normscale = this.transform.localScale;
    }
    public virtual void Update()
    {
        //those below just make the button grow tho theyll shrink back to normal
        // Scale is reset every frame and enlarged 10% only while the pointer is over this element,
        // so the button shrinks back once the pointer leaves.
        this.transform.localScale = this.normscale;
        // HitTest returns the GUI element under the mouse, or null when there is none.
        if(this.guilayer.HitTest(UnityEngine.Input.mousePosition) != null)
        { 
            // The match is by GameObject name, so any GUI element with the same name as this one
            // counts as a hit.
            if(this.guilayer.HitTest(UnityEngine.Input.mousePosition).name == this.name)
            { 
                // The scale is reset just above, so the 1.1 factor never compounds across frames.
                this.transform.localScale = new UnityEngine.Vector3(this.normscale.x * 1.1f, this.normscale.y * 1.1f, this.normscale.z * 1.1f);
                if(UnityEngine.Input.GetMouseButtonDown(0))
                {
                    if(this.easy)
                    {
                        // The coroutine runs on this button's MonoBehaviour, not on SongSelection,
                        // so its lifetime is tied to this button object.
                        this.StartCoroutine_Auto((this.mainobj.GetComponent(typeof(SongSelection )) as SongSelection).easypressed());}
                    else
                    {
                        this.StartCoroutine_Auto((this.mainobj.GetComponent(typeof(SongSelection )) as SongSelection).hardpressed());}
                }
            }
        }
    }
    public virtual void Main()
    {
        // An as-cast gives null if the main camera has no GUILayer.
        this.guilayer = UnityEngine.Camera.main.GetComponent(typeof(UnityEngine.GUILayer ))as UnityEngine.GUILayer ;
    }
}
/// <summary>
/// Asks the main camera to run fadeIn when the scene starts. Its Update and Main do nothing.
/// </summary>
[System.Serializable]
public class fadeincam : UnityEngine.MonoBehaviour
{
    public fadeincam()
    {
    }
    public virtual void Start()
    {
        UnityEngine.Camera.main.SendMessage("fadeIn");
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
