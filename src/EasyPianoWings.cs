/*
 * Runs a third chart through the same loop. Start stamps the clock and delays the song by five
 * seconds. Update judges via checkhit, then spawns each note once its listed time minus minus has
 * passed. OnGUI shows the score and a reload button after endtime. This chart lists fewer red than
 * blue entries, and here endtime is public.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EasyPianoWings : MonoBehaviour {
	public AudioClip sound;
	/// <summary>
	/// Ascending spawn times for blue notes. The red list below is read independently through
	/// rcurrent.
	/// </summary>
	private float[] bluenotet = new float[] {6.857008f, 10.10407f, 12.22461f, 14.54394f, 15.90241f, 19.05102f, 20.27695f, 21.33817f, 24.90188f, 29.44204f, 30.51887f, 32.75537f, 33.8819f, 37.1621f, 38.27207f, 39.3986f, 42.71194f, 42.74513f, 43.85504f, 44.98157f, 46.09153f, 47.20155f, 48.27834f, 49.35517f, 50.5811f, 51.65794f, 52.73477f, 53.89444f, 55.1038f, 56.2966f, 57.30717f, 58.40057f, 60.55424f, 61.69733f, 62.89014f, 65.0116f, 66.08843f, 67.1487f, 68.25867f, 69.50117f, 70.54487f, 71.6217f, 76.0947f, 77.51943f, 78.53091f, 79.55805f, 80.61832f, 82.77198f, 83.78255f, 86.01905f, 87.1465f, 90.49297f, 91.50353f, 92.59693f, 93.64063f, 96.07594f, 98.11363f, 100.2526f, 101.346f, 102.4901f, 104.6437f, 105.6874f, 106.8305f, 108.8682f, 111.0716f, 113.2749f, 114.2524f, 115.4286f, 116.4061f, 117.5657f, 118.6094f, 119.6531f, 121.8565f, 123.977f, 125.0538f, 126.0975f, 127.2912f, 128.4012f, 129.3466f, 130.3572f, 133.5555f, 134.6323f, 136.6369f, 137.6972f, 139.8352f, 141.9392f, 143.0823f};
	private float[] rednotet = new float[] {23.70814f, 28.2658f, 36.019f, 41.5854f, 59.49397f, 63.91727f, 72.71511f, 73.82507f, 81.67858f, 94.9991f, 99.12514f, 103.6663f, 107.8245f, 109.9451f, 112.1319f, 120.7465f, 122.8836f, 131.4174f, 132.4952f, 135.6429f, 138.7243f, 140.8628f, 144.1757f};
	public GameObject bluenote;
	public GameObject rednote;
	public float minus;
	private int current;
	private int rcurrent;
	public int speed;
	/// <summary>
	/// Public, so a value set in the Inspector replaces 145.4513.
	/// </summary>
	public float endtime = 145.4513f;
	public GameObject backquad;
	public Texture[] backgroundimg;
	private float swaptime = 0.5f;
	private int currentswap = 0;
	public GUIText ScoreTxt;
	public GUIText combotxt;
	public GUIText hittext;
	public GUIText songtext;
	/// <summary>
	/// Counts consecutive Perfect hits. Every other judgement, including an expired note, sets it
	/// back to 0.
	/// </summary>
	private int combo=0;
	/// <summary>
	/// Value of timetime after which hittext is blanked. Each judgement sets it one second ahead.
	/// </summary>
	private float hitcleartime;
	private float timetime;
	private GameObject closest;
	private int score;
	private bool GUIEnabled = false;

	private float starttime;
	private float nextswap;
	
	public GUIStyle StyleBig;
	public int w = 300;
	public int h = 150;

	
	void OnGUI() {
		if(GUIEnabled)
		{
			Rect winRect = new Rect((Screen.width - w)/2, (Screen.height - h)/2, w, h);
			GUI.Box(winRect, "CLEAR! \n Score: \n "+ScoreTxt.text, StyleBig);
			if(GUI.Button(new Rect((Screen.width - w)/2, (Screen.height - h)/2+100, 100, 50),"重新挑战",StyleBig))
			{
				Application.LoadLevel(1);
				GUIEnabled=false;
			}
		}
	}
	
	IEnumerator Start () {
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		audio.Play ();
	}
	
	void Update () {
		timetime = Time.time-starttime;
		if(Time.timeScale!=0)
		{
			ScoreTxt.text = ""+score;
			combotxt.text = ""+combo+"COMBO";
		}
		
		if(timetime>hitcleartime)
			{
				hittext.text = "";
			}
		// Judging runs before spawning, so a note spawned this frame is first examined on the next
		// frame.
		checkhit();
		
		if(timetime>endtime)
		{
			backquad.renderer.material.mainTexture = backgroundimg[2];
			swaptime = 999;
			
			audio.Stop();
			GUIEnabled = true;
		}
		
		if(timetime>nextswap)
		{
			nextswap = timetime+swaptime;
			if(currentswap == 0){currentswap = 1;}else{currentswap = 0;}
			backquad.renderer.material.mainTexture = backgroundimg[currentswap];
		}
		
		if(Input.GetMouseButtonDown (0) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Time.timeScale=1;
		}
		if(Input.touchCount > 0)
		{
			for(int i=0; i < Input.touchCount; i++)
			{
				// Any touch that began this frame sets the time scale to 1, as a left click or
				// left arrow does.
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					Time.timeScale=1;
				}
			}
		}
		
		// Spawns at x=10, y=3.5 moving left at speed units per second, one blue note per frame at
		// most.
		if(current < bluenotet.Length && timetime>bluenotet[current]-minus) // Load Next Note;
		{
			current++;
			GameObject go = (GameObject)Instantiate(bluenote,new Vector3(10,3.5f,0), new Quaternion(0,0,0,1));
			go.gameObject.rigidbody2D.velocity = new Vector2(-speed,0);
		}
		if(rcurrent < rednotet.Length && timetime>rednotet[rcurrent]-minus) // Load Next Note;
		{
			rcurrent++;
			GameObject go2 = (GameObject)Instantiate(rednote,new Vector3(10,3.5f,0), new Quaternion(0,0,0,1));
			go2.gameObject.rigidbody2D.velocity = new Vector2(-speed,0);
		}
	}
	
	void checkhit()
	{
		closest = null;
		// Sorting by x puts the note that has travelled farthest first. The loop relies on this to
		// expire or judge only that note.
		GameObject[] notes = GameObject.FindGameObjectsWithTag("Player");
		System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		foreach(GameObject checknote in notes)
		{
			if(checknote.transform.position.x<=-7) // too late
			{
				combo = 0;
				Destroy(checknote.gameObject);
				hittext.text = "Miss";
				hitcleartime = timetime + 1.0f;
				backquad.renderer.material.mainTexture = backgroundimg[3];
				break;
			}
			
			if(closest==null) // if we don't have a closest
			{
				closest = checknote.gameObject;
			}
			
			if(Input.GetMouseButtonDown (0) || Input.GetKeyDown(KeyCode.LeftArrow))
			{
				// Destroy is deferred to the end of the frame, so closest's name and position are
				// still read below.
				Destroy(closest.gameObject);
				AudioSource.PlayClipAtPoint(sound, transform.position);
				combo++;
				if(closest.name=="bluenote(Clone)")
				{
					if(closest.transform.position.x<-6.5f){score+=50;hittext.text = "Good"; combo=0;}
					else if(closest.transform.position.x<-5.5f){score+=100; hittext.text = "Perfect";}
					else if(closest.transform.position.x<-5){score+=50; hittext.text = "Good";combo=0;}
					else
					{
						hittext.text = "Bad";
						backquad.renderer.material.mainTexture = backgroundimg[3];
						combo=0;
					}
					hitcleartime = timetime + 1.0f;
					break;
				}
				// A left press on any note not named as a blue clone counts as a Miss with no
				// score.
				combo=0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1.0f;
				break;
			
			}
			if(Input.GetMouseButtonDown (1) || Input.GetKeyDown(KeyCode.RightArrow))
			{
				AudioSource.PlayClipAtPoint(sound, transform.position);
				Destroy(closest.gameObject);
				combo++;
				if(closest.name=="rednote(Clone)")
				{
					if(closest.transform.position.x<-6.5f){score+=50;hittext.text = "Good"; combo=0;}
					else if(closest.transform.position.x<-5.5f){score+=100; hittext.text = "Perfect";}
					else if(closest.transform.position.x<-5){score+=50; hittext.text = "Good";combo=0;}
					else
					{
						hittext.text = "Bad";
						backquad.renderer.material.mainTexture = backgroundimg[3];
						combo=0;
					}
					hitcleartime = timetime + 1.0f;
					break;
				}
				// A right press on a note that is not a red clone is a Miss.
				combo=0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1.0f;
				break;
			}
		}
	}
}
