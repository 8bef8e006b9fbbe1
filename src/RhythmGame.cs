/*
 * Runs a rhythm chart scene in which timed blue and red note objects fly leftward and are judged
 * by position when the player presses left or right. Start fixes the time origin and begins the
 * music after five seconds. Update spawns notes from two time tables and refreshes the HUD. It
 * also calls checkhit, which judges or expires the leftmost tagged note. Score and combo live in
 * private fields that only checkhit changes. The background texture alternates, signals misses,
 * and marks the end, after which OnGUI shows a result box with a reload button.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RhythmGame : MonoBehaviour {

public AudioClip sound;
/// <summary>
/// Blue spawn times in seconds from Start. Because current is a forward-only index, a smaller value
/// placed after a larger one would wait until the larger one has passed.
/// </summary>
private float[] bluenotet = new float[] {6.4011f, 6.997499f, 7.792699f, 8.223433f, 8.654166f, 9.465933f, 9.9298f, 10.3274f, 10.725f, 11.15573f, 12.00063f, 13.1106f, 13.22657f, 13.83953f, 14.03833f, 14.17087f, 14.701f, 14.88323f, 15.03233f, 15.28083f, 15.49621f, 15.67843f, 15.8938f, 16.05951f, 16.70557f, 17.50077f, 17.89837f, 18.24627f, 18.9752f, 19.40593f, 19.6213f, 19.9692f, 20.35023f, 20.54903f, 20.88037f, 21.162f, 21.3608f, 22.3548f, 22.76897f, 23.82923f, 24.22683f, 24.65757f, 25.05517f, 25.65157f, 26.29769f, 26.64557f, 27.19227f, 27.49047f, 28.0703f, 28.38507f, 28.74953f, 29.13057f, 29.34593f, 29.5116f, 30.14113f, 30.82037f, 31.2014f, 32.36106f, 32.57643f, 33.0403f, 33.45447f, 33.9349f, 34.34907f, 35.16083f, 35.54187f, 35.95604f, 36.83407f, 37.23167f, 37.62926f, 38.49073f, 39.28593f, 40.13083f, 40.3462f, 40.97573f, 41.15797f, 41.82063f, 42.00286f, 42.45016f, 42.91403f, 43.54357f, 44.1234f, 44.53757f, 45.39903f, 45.6144f, 46.67467f, 47.03913f, 47.46987f, 47.9503f, 48.7952f, 48.96087f, 49.65667f, 50.05427f, 50.485f, 50.66723f, 50.982f, 51.5287f, 51.90973f, 52.39017f, 53.18537f, 53.58297f, 53.93087f, 54.49413f, 54.9083f, 55.52127f, 56.3496f, 56.946f, 57.32703f, 57.72463f, 58.27133f, 58.91743f, 59.86173f, 60.15993f, 61.33617f, 61.5681f, 62.23077f, 62.44613f, 63.09223f, 63.27448f, 63.97026f, 64.35144f, 64.76546f, 64.98083f, 65.72633f, 66.5381f, 66.86943f, 67.61493f, 67.84686f, 68.04567f, 68.31073f, 68.9734f, 69.1722f, 69.7686f, 69.9674f, 70.59693f, 70.79574f, 70.99453f, 71.69033f, 72.48553f, 72.88313f, 73.31387f, 73.4961f, 74.10907f, 74.32443f, 74.5398f, 74.75517f, 75.00367f, 75.6332f, 75.86514f, 76.46153f, 76.6769f, 77.28986f, 77.50523f, 77.95253f, 78.38327f, 79.2116f, 79.97366f, 80.305f, 81.06706f, 81.51437f, 81.94511f, 82.3924f, 82.62434f, 82.8894f, 83.25387f, 83.45267f, 83.75087f, 84.29757f, 84.69517f, 85.10933f, 85.30814f, 85.5235f, 85.73887f, 85.98737f, 86.18616f, 86.3684f, 86.58376f, 88.4558f, 88.754f, 89.26756f, 89.56577f, 89.91367f, 90.1456f, 90.42723f, 90.7917f, 91.239f, 91.4378f, 91.6366f, 91.85197f, 92.49807f, 93.09447f, 93.2767f};
/// <summary>
/// Red spawn times, consumed through rcurrent in the same way.
/// </summary>
private float[] rednotet = new float[] {12.82897f, 13.57447f, 14.46907f, 16.3411f, 17.11973f, 18.5776f, 19.20713f, 19.85323f, 20.7644f, 21.57617f, 21.7087f, 21.97377f, 22.57017f, 23.03403f, 23.9949f, 24.42563f, 25.4859f, 25.8835f, 26.96033f, 27.39107f, 27.83837f, 28.28567f, 29.7601f, 30.38963f, 31.01917f, 31.4499f, 34.74667f, 36.40333f, 38.09316f, 38.9049f, 39.73323f, 40.57813f, 41.4396f, 42.26793f, 42.6821f, 43.1294f, 43.90803f, 44.33877f, 44.7695f, 45.1174f, 46.44273f, 46.8072f, 47.12197f, 47.7018f, 48.13253f, 48.48043f, 48.87803f, 49.75607f, 50.30276f, 50.5844f, 51.2802f, 52.15823f, 53.467f, 53.8646f, 54.24563f, 54.6598f, 55.2562f, 55.63723f, 56.5484f, 57.2442f, 57.6418f, 58.05597f, 58.81804f, 59.0334f, 60.50783f, 61.15393f, 61.80003f, 62.69463f, 62.8106f, 63.52296f, 63.67207f, 64.16907f, 64.5501f, 65.34531f, 66.10737f, 67.16763f, 68.5261f, 68.69176f, 69.371f, 69.5201f, 70.18277f, 70.33186f, 71.2099f, 71.42526f, 72.66776f, 73.08194f, 73.72803f, 73.92683f, 75.20247f, 75.35157f, 76.0805f, 76.21304f, 76.8757f, 77.04137f, 77.73717f, 78.1679f, 78.79743f, 79.57607f, 80.61977f, 81.299f, 81.72974f, 82.07764f, 82.79f, 83.65147f, 84.04906f, 84.4798f, 84.8774f, 86.79913f, 87.18017f, 87.42867f, 87.6109f, 87.82626f, 88.04163f, 88.24043f, 89.0522f, 89.51607f, 90.36097f, 92.26614f, 92.89567f, 93.5252f, 94.35354f, 95.13232f, 95.49664f, 95.84454f};
public GameObject bluenote;
public GameObject rednote;
/// <summary>
/// Subtracted from each table time so a note appears early enough to reach the hit zone on the
/// beat.
/// </summary>
public float minus;
int current = 0;
int rcurrent = 0;
public int speed;
/// <summary>
/// Past this many seconds the song ends and the result screen is enabled.
/// </summary>
float endtime = 97.6503f;
public GameObject backquad;
/// <summary>
/// Texture roles: 0 and 1 form the idle flicker, 2 is the end screen, 3 flags a Miss or Bad; fewer
/// than four entries would make those lookups fail.
/// </summary>
public Texture[] backgroundimg;
float swaptime = .5f;
int currentswap = 0;
public GUIText ScoreTxt;
public GUIText combotxt;
public GUIText hittext;
public GUIText songtext;
private int combo = 0;
private float hitcleartime = 0;
private float timetime;
private GameObject closest;
private int score = 0;
private bool GUIEnabled = false;
private float starttime = 0;
public GUIStyle StyleBig;
public int WindowWidth = 300;
public int WindowHeight = 150;
private float nextswap = 0;

public void OnGUI(){
        if(GUIEnabled){
		// WindowWidth and WindowHeight set the result box size. The button is 100×50, anchored at
		// the box's left edge, 100 pixels below its top.
		Rect boxRect = new Rect((Screen.width - WindowWidth) / 2, (Screen.height - WindowHeight) / 2, WindowWidth, WindowHeight);
		GUI.Box(boxRect, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
		if (GUI.Button(new Rect((Screen.width - WindowWidth) / 2, (Screen.height - WindowHeight) / 2 + 100, 100, 50), "重新挑战", StyleBig))
		{
			Application.LoadLevel(1);
			GUIEnabled = false;
		}
	}
}

	public IEnumerator Start ()
	{
		// timetime is measured from this point, which is why every chart time is at least five
		// seconds larger than the delay before audio.Play.
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		audio.Play ();
	}

	public void Update ()
	{
		// Time.time follows the time scale, so the chart clock slows or stops along with it.
		timetime = Time.time-starttime;
		if(Time.timeScale!=0){
		ScoreTxt.text = ""+score;
		combotxt.text = ""+combo + "COMBO";}
		if(timetime > hitcleartime)
		hittext.text = "";
		// Judgement happens first in each frame, using the note positions left by physics.
		checkhit();
		// Repeats every frame once the song is over, so audio.Stop and texture 2 keep being
		// reapplied.
		if(timetime > endtime){
			backquad.renderer.material.mainTexture = backgroundimg[2];
			swaptime = 999;
			audio.Stop();
			GUIEnabled = true;
		}
		// Example: with swaptime 0.5 and the first flip at 0.1 s, the next flip waits until 0.6 s,
		// switching 1 → 0.
		if(timetime > nextswap){
			nextswap = timetime + swaptime;
			if(currentswap == 0)
				currentswap = 1;
			else
				currentswap =0;
			backquad.renderer.material.mainTexture = backgroundimg[currentswap];
		}
		// Any left click, left arrow or new touch sets the time scale to 1, whether or not a note
		// is judged.
		if (Input.GetMouseButtonDown (0)||Input.GetKeyDown (KeyCode.LeftArrow))
		{
			Time.timeScale = 1;
		}
		for (var i =0; i < Input.touchCount; ++i) {
			if (Input.GetTouch(i).phase == TouchPhase.Began) {
				Time.timeScale = 1;
				
			}
		}
		// Each frame at most one blue and one red note can spawn; a backlog of overdue times
		// drains one entry per frame.
		if(current < bluenotet.Length && timetime > bluenotet[current] - minus){
			current = current + 1;
			// New notes appear at (10, 3.5), identity rotation, moving left at speed units per
			// second.
			var newObject = (GameObject)Instantiate(bluenote, new Vector3(10, 3.5f, 0), new Quaternion(0,0,0,1));
			newObject.gameObject.rigidbody2D.velocity = new Vector2(-speed, 0);

		}
		if(rcurrent < rednotet.Length && timetime > rednotet[rcurrent] - minus){
			rcurrent = rcurrent + 1;
			var secondObject = (GameObject)Instantiate(rednote, new Vector3(10, 3.5f, 0), new Quaternion(0,0,0,1));
			secondObject.gameObject.rigidbody2D.velocity = new Vector2(-speed, 0);
		} 
	}
	public void checkhit ()
	{
		closest = null;
		// Notes must carry the Player tag to be seen here at all.
		GameObject[] notes = GameObject.FindGameObjectsWithTag("Player");
		// After sorting, index 0 holds the note with the smallest x, which is the one nearest the
		// judgement line.
		System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		foreach (GameObject tempObject in notes) {
			// Automatic Miss threshold: x = -7.2 is destroyed here, while x = -6.9 stays and can
			// still be hit as Good.
			if(tempObject.transform.position.x <= -7)
			{
				combo = 0;
				Destroy(tempObject.gameObject);
				hittext.text = "Miss";
				hitcleartime = timetime + 1f;
				backquad.renderer.material.mainTexture = backgroundimg[3];
				break;
			} 
			if(closest == null)
				closest = tempObject.gameObject;
			// Left input acts only on a clone named bluenote(Clone); any other note under the
			// cursor is destroyed and counted as a Miss.
			if (Input.GetMouseButtonDown (0)||Input.GetKeyDown (KeyCode.LeftArrow))
			{
					Destroy(closest.gameObject);
					AudioSource.PlayClipAtPoint (sound, transform.position);
					combo = combo + 1;
				if(closest.name=="bluenote(Clone)")
				{
					// Scoring ladder: 50 for -6.5 or less, 100 between -6.5 and -5.5, 50 up to -5,
					// else Bad; every result except Perfect resets the combo.
					if(closest.transform.position.x < -6.5f )
					{
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					}
					else if (closest.transform.position.x  < -5.5f)
					{
						score = score + 100;
						hittext.text = "Perfect";
					}
					else if (closest.transform.position.x  < -5)
					{
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					} else
					{
						hittext.text = "Bad";
						backquad.renderer.material.mainTexture = backgroundimg[3];
						combo = 0;
					}
					hitcleartime = timetime + 1f;
					break;	
				}
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1f;
				break;
			}
			// Right input follows the same rules for rednote(Clone), but plays the click sound
			// before destroying the note.
			if (Input.GetMouseButtonDown (1) || Input.GetKeyDown (KeyCode.RightArrow))
			{
				AudioSource.PlayClipAtPoint (sound, transform.position);
					Destroy(closest.gameObject);		
					combo = combo + 1;
				// The name test relies on Unity naming each instantiated copy after its prefab
				// followed by (Clone).
				if(closest.name=="rednote(Clone)")
				{
					if(closest.transform.position.x < -6.5f)
					{
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					}
					else if (closest.transform.position.x  < -5.5f)
					{
						score = score + 100;
						hittext.text = "Perfect";
					}
					else if (closest.transform.position.x  < -5)
					{
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					}else{
						hittext.text = "Bad";
						backquad.renderer.material.mainTexture = backgroundimg[3];
						combo = 0;
					}
					hitcleartime = timetime + 1f;
					break;
				}
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1f;
				break;
				
			}
		}
	}
}
