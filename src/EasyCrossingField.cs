/*
 * Runs one chart of a two-button rhythm game. Blue and red note prefabs spawn from two fixed
 * timetables and slide left across the screen, and each is graded by its x position when the
 * matching button is pressed. Start stamps the scene clock and starts the song five seconds later,
 * so every listed time counts from scene load. Each Update refreshes the texts, calls checkhit to
 * grade or expire the leftmost note, then handles the song end, the background flicker and
 * spawning.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EasyCrossingField : MonoBehaviour {
	public AudioClip sound;
	/// <summary>
	/// Blue spawn times in seconds since scene load, walked by the index current. They must stay
	/// ascending: an entry smaller than the one before it spawns on the very next frame. E.g.
	/// 5.892424 lands about 0.89 s into the audio, because of the 5 s delay in Start.
	/// </summary>
	private float[] bluenotet = new float[] {5.892424f, 7.184623f, 8.476824f, 10.03409f, 10.39856f, 10.74646f, 11.09436f, 11.32629f, 11.87299f, 12.53566f, 13.21493f, 14.70589f, 14.85499f, 15.45139f, 15.61706f, 16.51166f, 17.29029f, 17.91982f, 18.61562f, 19.31142f, 20.02379f, 20.60362f, 21.26629f, 22.26029f, 22.80699f, 23.12176f, 23.70159f, 24.18202f, 24.64589f, 24.91096f, 25.93809f, 26.25286f, 27.36282f, 27.52849f, 28.55562f, 29.26799f, 29.94722f, 30.12946f, 31.20629f, 31.62046f, 32.68072f, 33.72442f, 34.60246f, 35.38109f, 35.64616f, 36.72299f, 37.03776f, 38.03176f, 39.35709f, 42.07402f, 43.58159f, 44.26082f, 45.40392f, 46.06659f, 46.62986f, 47.32566f, 49.33022f, 50.10886f, 50.82122f, 50.98689f, 51.16912f, 55.52616f, 56.18882f, 56.76866f, 57.53072f, 58.02773f, 58.67382f, 59.33649f, 59.86662f, 60.38019f, 60.76122f, 61.50673f, 61.88776f, 62.91489f, 63.84262f, 64.73722f, 64.90289f, 65.48273f, 66.02943f, 66.79149f, 67.50385f, 68.26592f, 69.02799f, 69.65752f, 70.30362f, 70.80062f, 71.44672f, 72.54012f, 72.95429f, 73.61696f, 74.56126f, 75.14109f, 75.58839f, 76.88059f, 77.97399f, 78.66979f, 79.15022f, 79.16679f, 79.96199f, 80.45899f, 81.48612f, 81.65179f, 82.97712f, 83.67292f, 84.36872f, 84.86572f, 85.56152f, 86.27389f, 87.05252f, 87.56609f, 88.29502f, 89.04057f};
	private float[] rednotet = new float[] {9.88499f, 10.24946f, 10.56422f, 10.91212f, 13.89412f, 14.22546f, 14.40769f, 21.92896f, 22.45909f, 22.97266f, 23.35369f, 23.85072f, 24.31456f, 25.25886f, 25.60676f, 26.58419f, 27.87639f, 28.20772f, 29.61589f, 30.47736f, 30.84182f, 31.98492f, 32.31626f, 33.21086f, 34.05576f, 35.01662f, 36.04376f, 36.37509f, 37.36909f, 37.66729f, 40.76525f, 43.43249f, 43.89636f, 44.62529f, 45.71869f, 46.21569f, 46.96119f, 48.13742f, 48.83323f, 49.74439f, 51.53359f, 52.17969f, 52.82579f, 53.50502f, 54.16769f, 54.81379f, 55.87406f, 56.45389f, 57.34849f, 58.20996f, 58.87262f, 59.53529f, 60.03229f, 61.68896f, 62.23566f, 63.56099f, 64.24023f, 64.82006f, 65.83062f, 66.46016f, 67.13939f, 68.84576f, 69.40902f, 70.08826f, 70.12139f, 70.60182f, 71.11539f, 72.29163f, 72.73892f, 74.24649f, 74.92572f, 76.26762f, 77.62609f, 78.33846f, 78.81889f, 79.56439f, 80.09452f, 80.97256f, 81.15479f, 81.96656f, 82.13223f, 84.02083f, 84.53439f, 85.24676f, 85.89286f, 86.67149f, 87.20162f, 87.93056f, 88.64292f};
	public GameObject bluenote;
	public GameObject rednote;
	private int current;
	private int rcurrent;
	public int speed;
	/// <summary>
	/// Lead time subtracted from each listed time, so a note spawns that many seconds early. E.g.
	/// speed 5 carries a note from x=10 to x=-5 in 3 s, so minus 3 puts it there at its listed
	/// time, provided nothing else changes its velocity.
	/// </summary>
	public float minus;
	private float endtime = 93.9451f;
	public GameObject backquad;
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
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					Time.timeScale=1;
				}
			}
		}
		
		// At most one blue note spawns per frame. Close pairs such as 79.15022 and 79.16679 come
		// out on consecutive frames.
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
	
	/// <summary>
	/// Sorts every object tagged Player by ascending x, so the first is the note farthest left. If
	/// it is at x&lt;=-7 it is destroyed as a Miss. Otherwise it becomes closest and a press judges
	/// it. With no press the loop continues, but later notes lie farther right, so only the
	/// leftmost note is judged or expired each frame.
	/// </summary>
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
				// Destroy takes effect at the end of the frame, so closest's name and position are
				// still readable below. The name test expects the name Unity gives a clone of a
				// prefab called bluenote.
				Destroy(closest.gameObject);
				AudioSource.PlayClipAtPoint(sound, transform.position);
				combo++;
				if(closest.name=="bluenote(Clone)")
				{
					// Windows by x: above -7 up to -6.5 is Good for 50, -6.5 to -5.5 is Perfect
					// for 100, -5.5 to -5 is Good for 50, and -5 or more is Bad for nothing. Only
					// Perfect keeps the combo++ above. E.g. x=-6.0 gives 100 and combo+1, while
					// x=-5.2 gives 50 and combo 0.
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
