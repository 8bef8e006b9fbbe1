/*
 * Plays a second chart on the same engine. Two ascending timetables spawn blue and red note
 * prefabs that slide left, and checkhit grades the leftmost note by its x position when the
 * matching button is pressed. Update reads a clock started at scene load, judges, ends the song at
 * endtime, flickers the background and spawns notes. OnGUI shows the result once the song has
 * ended.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EasyEine : MonoBehaviour {
	public AudioClip sound;
	/// <summary>
	/// Must stay ascending, as in the red list, because spawning only ever compares against the
	/// entry at the current index.
	/// </summary>
	private float[] bluenotet = new float[] {6.236144f, 6.998211f, 7.843114f, 8.737711f, 13.21071f, 16.59031f, 20.00305f, 20.96391f, 21.89164f, 22.85251f, 25.93391f, 27.72311f, 29.54544f, 30.50631f, 33.48831f, 34.31664f, 36.90104f, 37.84534f, 40.44631f, 41.35748f, 42.16924f, 43.06384f, 44.93588f, 45.28378f, 46.59254f, 46.95701f, 48.44801f, 49.34261f, 50.30348f, 51.09868f, 51.92701f, 54.82618f, 55.78704f, 57.02954f, 58.45428f, 59.34888f, 60.21035f, 61.18778f, 62.14864f, 63.04324f, 64.79931f, 66.60508f, 67.91384f, 69.23917f, 70.13378f, 70.51481f, 71.84014f, 72.22118f, 73.54651f, 73.94411f, 75.28601f, 76.23032f, 78.79814f, 79.69274f, 83.17175f, 86.60104f, 89.31798f, 91.12374f, 92.83011f, 93.70815f, 94.55305f, 95.31511f, 101.0803f, 101.9418f, 102.7867f, 103.7144f};
	private float[] rednotet = new float[] {9.682011f, 10.56004f, 11.45464f, 12.24984f, 14.93364f, 18.32981f, 24.16128f, 26.84508f, 28.65084f, 31.74881f, 32.64341f, 35.19468f, 36.02301f, 38.67368f, 39.53514f, 43.92531f, 45.71451f, 47.48714f, 52.87132f, 53.81561f, 56.61538f, 57.50998f, 63.88815f, 65.67735f, 67.43341f, 68.80844f, 69.50424f, 70.92898f, 72.71818f, 74.42455f, 77.14148f, 77.93668f, 80.53764f, 81.34941f, 84.91125f, 88.34055f, 90.17944f, 91.95208f, 96.27598f, 97.15401f, 97.99891f, 98.89351f, 99.85438f, 103.2837f};
	public GameObject bluenote;
	public GameObject rednote;
	public float minus;
	private int current;
	private int rcurrent;
	public int speed;
	/// <summary>
	/// Seconds after scene load, including the 5 s lead-in, at which play stops and the result box
	/// opens.
	/// </summary>
	private float endtime = 104.4059f;
	public GameObject backquad;
	/// <summary>
	/// Indices 0 and 1 alternate during play, 2 is the end screen and 3 flashes on a Miss or Bad,
	/// so at least four textures are needed.
	/// </summary>
	public Texture[] backgroundimg;
	private float swaptime = 0.5f;
	private int currentswap = 0;
	public GUIText ScoreTxt;
	public GUIText combotxt;
	public GUIText hittext;
	public GUIText songtext;
	private int combo=0;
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
			// Draws a w by h box centred on screen with the score text, plus a button 100 pixels
			// lower that loads scene build index 1.
			Rect winRect = new Rect((Screen.width - w)/2, (Screen.height - h)/2, w, h);
			GUI.Box(winRect, "CLEAR! \n Score: \n "+ScoreTxt.text, StyleBig);
			if(GUI.Button(new Rect((Screen.width - w)/2, (Screen.height - h)/2+100, 100, 50),"重新挑战",StyleBig))
			{
				Application.LoadLevel(1);
				GUIEnabled=false;
			}
		}
	}
	
	/// <summary>
	/// starttime is taken before the wait, so the chart clock runs 5 s ahead of the audio.
	/// </summary>
	IEnumerator Start () {
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		audio.Play ();
	}
	
	void Update () {
		timetime = Time.time-starttime;
		if(Time.timeScale!=0)
		{
			// The score and combo texts stay frozen while the time scale is 0.
			ScoreTxt.text = ""+score;
			combotxt.text = ""+combo+"COMBO";
		}
		
		if(timetime>hitcleartime)
			{
				hittext.text = "";
			}
		checkhit();
		
		// Once past endtime this runs every frame, reapplying texture 2. A swaptime of 999 means
		// the swap below fires at most once more in the next 999 s.
		if(timetime>endtime)
		{
			backquad.renderer.material.mainTexture = backgroundimg[2];
			swaptime = 999;
			
			audio.Stop();
			GUIEnabled = true;
		}
		
		// Toggles textures 0 and 1 every swaptime seconds. This also replaces the index 3 flash
		// from a Miss or Bad within about half a second.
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
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					Time.timeScale=1;
				}
			}
		}
		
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
				Destroy(closest.gameObject);
				AudioSource.PlayClipAtPoint(sound, transform.position);
				combo++;
				if(closest.name=="bluenote(Clone)")
				{
					// Perfect is -6.5<=x<-5.5 for 100 and keeps the combo. Good is either side of
					// it for 50 and resets the combo. Bad is x>=-5.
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
				combo=0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1.0f;
				break;
			}
		}
	}
}
