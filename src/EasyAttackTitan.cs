/*
 * Plays one chart of a two-colour rhythm game. Each frame, Update measures seconds since Start and
 * spawns blue or red note objects from two spawn-time tables, each of which then slides left. It
 * then calls checkhit, which judges this frame's input against the leftmost note by its x
 * position. Score, combo and a one-second judgement label go into GUIText fields. The background
 * quad alternates between two textures and changes to others on a miss or at the end. After
 * endtime the music stops and OnGUI draws a result box whose button loads scene 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EasyAttackTitan : MonoBehaviour {

public AudioClip sound;
/// <summary>
/// Seconds after Start at which each blue note is due; current only moves forward through this
/// array, so the spawn logic expects ascending times.
/// </summary>
private float[] bluenotet = new float[] {6.003383f, 6.153082f, 6.523163f, 6.804796f, 6.953896f, 7.649695f, 8.163262f, 8.941896f, 9.455463f, 10.09112f, 10.73722f, 11.61525f, 12.13125f, 12.77735f, 13.42345f, 14.28491f, 14.76975f, 15.39928f, 16.04538f, 16.92342f, 17.40385f, 18.01682f, 18.74575f, 19.97168f, 20.56808f, 20.86628f, 21.01538f, 21.36328f, 21.74432f, 22.04252f, 22.42355f, 22.70518f, 25.96882f, 26.23388f, 26.38298f, 26.71432f, 27.02908f, 27.34385f, 27.65862f, 27.97338f, 31.15418f, 31.46895f, 31.60153f, 32.33042f, 32.69488f, 33.34098f, 34.20245f, 34.67546f, 35.32341f, 35.98607f, 36.84754f, 37.34454f, 38.02377f, 38.66987f, 39.18344f, 39.68044f, 40.35967f, 41.00592f, 41.83411f, 42.46364f, 42.62931f, 42.81154f, 42.96929f, 43.13496f, 43.30062f, 43.49942f, 45.18922f, 46.498f, 47.75977f, 48.47214f, 48.78691f, 49.35017f, 50.42701f, 51.83517f, 52.44814f, 53.34274f, 54.38644f, 55.06567f, 56.04311f, 56.77466f, 57.28823f, 57.75974f, 58.33959f, 58.95254f, 59.7146f, 60.41227f, 60.95897f, 61.64118f, 62.32041f, 63.09904f, 63.59605f, 64.27821f, 64.57641f, 65.00714f, 65.70296f, 65.86861f, 66.23307f, 66.70017f, 67.26344f, 67.62791f, 68.34027f, 68.83727f, 69.58277f, 70.25046f, 70.97939f, 71.90859f, 72.60439f, 73.23392f, 73.89659f, 74.51379f, 75.02735f, 75.51498f, 76.21464f, 76.86074f, 78.03696f, 78.53397f, 79.19663f, 79.82616f, 80.38943f, 80.86987f, 81.53253f, 82.16207f, 83.388f, 83.9039f, 84.50031f, 85.12984f, 85.61027f, 86.12384f, 86.78651f, 87.4326f, 88.32922f, 88.79309f, 89.40606f, 90.01903f, 91.19526f, 91.67799f, 92.72169f};
/// <summary>
/// Red-note counterpart of bluenotet, walked by rcurrent.
/// </summary>
private float[] rednotet = new float[] {6.322065f, 7.13613f, 7.450896f, 7.83193f, 8.593996f, 9.107563f, 9.803363f, 10.40589f, 11.30049f, 11.79749f, 12.44602f, 13.09211f, 14.00328f, 14.45058f, 15.06795f, 15.74718f, 16.60865f, 17.08908f, 17.71864f, 18.38128f, 19.29245f, 23.20218f, 23.55008f, 23.69918f, 24.04708f, 24.39498f, 24.72632f, 25.04108f, 25.35585f, 28.53665f, 28.85142f, 28.98395f, 29.34842f, 29.69632f, 30.04422f, 30.37555f, 30.72346f, 31.99908f, 33.02621f, 33.88768f, 34.33498f, 35.00864f, 35.65474f, 36.53277f, 37.04634f, 37.709f, 38.35511f, 39.49821f, 40.01177f, 40.67444f, 41.35367f, 44.50999f, 45.85189f, 46.97842f, 47.37603f, 48.10767f, 49.06854f, 49.66494f, 50.09568f, 50.79147f, 51.18907f, 52.99484f, 53.69064f, 54.68464f, 55.64557f, 56.32736f, 57.00659f, 58.14077f, 58.63777f, 59.48267f, 59.99624f, 60.74361f, 61.26014f, 61.97251f, 63.41381f, 63.91081f, 64.07648f, 64.75864f, 65.28877f, 66.03427f, 66.53451f, 66.91554f, 67.44567f, 67.92611f, 68.67161f, 69.23487f, 69.95226f, 70.43269f, 71.32729f, 72.12395f, 72.78662f, 73.59839f, 74.21136f, 75.34212f, 75.86674f, 76.54597f, 77.19207f, 77.73877f, 78.20264f, 78.8653f, 79.49483f, 80.68764f, 81.21777f, 81.8473f, 82.55967f, 83.0898f, 83.5868f, 84.21867f, 84.83163f, 85.95817f, 86.43861f, 87.11784f, 87.7991f, 88.61086f, 89.09129f, 89.68769f, 90.33379f, 90.84736f, 91.34436f, 91.8271f};
public GameObject bluenote;

public GameObject rednote;
/// <summary>
/// Lead time in seconds: a note is spawned this long before its table time, so it has time to
/// travel to the judging area.
/// </summary>
public float minus;
int current = 0;
int rcurrent = 0;
/// <summary>
/// Leftward speed, in units per second, given to each spawned note's Rigidbody2D.
/// </summary>
public int speed;
/// <summary>
/// Seconds after Start at which the music stops and the result box appears.
/// </summary>
float endtime = 98.53371f;
public GameObject backquad;
/// <summary>
/// Indices 0 and 1 alternate as the pulsing background, 2 is shown at the end and 3 on Miss or Bad,
/// so at least four textures are needed.
/// </summary>
public Texture[] backgroundimg;
/// <summary>
/// Seconds between background flips; set to 999 at the end.
/// </summary>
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
public int w = 300;
public int h = 150;
private float nextswap = 0;

public void OnGUI(){
        if(GUIEnabled){
		// The box is centred on screen. The button shares its left edge and starts 100 pixels
		// below the box top, so with h = 150 its 50-pixel height fills the bottom of the box
		// exactly.
		Rect boxRect = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);
		GUI.Box(boxRect, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
		if (GUI.Button(new Rect((Screen.width - w) / 2, (Screen.height - h) / 2 + 100, 100, 50), "重新挑战", StyleBig))
		{
			Application.LoadLevel(1);
			GUIEnabled = false;
		}
	}
}

	public IEnumerator Start ()
	{
		// The clock starts here, five seconds before the music starts, so table times count from
		// this moment rather than from the start of the audio.
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		audio.Play ();
	}

	public void Update ()
	{
		timetime = Time.time-starttime;
		// The labels are refreshed only while the time scale is non-zero.
		if(Time.timeScale!=0){
		ScoreTxt.text = ""+score;
		combotxt.text = ""+combo + "COMBO";}
		if(timetime > hitcleartime)
		hittext.text = "";
		// Judging runs before spawning, so a note spawned in this frame is first judged in the
		// next frame.
		checkhit();
		// This block runs on every frame after endtime, so texture 2 is put back even if the swap
		// below replaces it on the first such frame.
		if(timetime > endtime){
			backquad.renderer.material.mainTexture = backgroundimg[2];
			swaptime = 999;
			audio.Stop();
			GUIEnabled = true;
		}
		// Flips between textures 0 and 1 every swaptime seconds; after the end, a swaptime of 999
		// pushes the next flip that far away.
		if(timetime > nextswap){
			nextswap = timetime + swaptime;
			if(currentswap == 0)
				currentswap = 1;
			else
				currentswap =0;
			backquad.renderer.material.mainTexture = backgroundimg[currentswap];
		}
		if (Input.GetMouseButtonDown (0)||Input.GetKeyDown (KeyCode.LeftArrow))
		{
			Time.timeScale = 1;
		}
		for (var i =0; i < Input.touchCount; ++i) {
			if (Input.GetTouch(i).phase == TouchPhase.Began) {
				Time.timeScale = 1;
				
			}
		}
		// At most one note of each colour spawns per frame. For example, with minus = 3 the first
		// blue note appears once timetime passes 6.003383 − 3 = 3.003383.
		if(current < bluenotet.Length && timetime > bluenotet[current] - minus){
			current = current + 1;
			// Notes start at x = 10 with no rotation. With speed 5, a note needs (10 − (−5.5)) / 5
			// = 3.1 s to reach the right edge of the Perfect zone.
			var newObject = (GameObject)Instantiate(bluenote, new Vector3(10, 3.5f, 0), new Quaternion(0,0,0,1));
			newObject.gameObject.rigidbody2D.velocity = new Vector2(-speed, 0);

		}
		if(rcurrent < rednotet.Length && timetime > rednotet[rcurrent] - minus){
			rcurrent = rcurrent + 1;
			var secondObject = (GameObject)Instantiate(rednote, new Vector3(10, 3.5f, 0), new Quaternion(0,0,0,1));
			secondObject.gameObject.rigidbody2D.velocity = new Vector2(-speed, 0);
		} 
	}
	/// <summary>
	/// Only objects tagged Player are considered, sorted by ascending x. Since later notes lie
	/// further right, only the first (leftmost) note is ever judged or expired.
	/// </summary>
	public void checkhit ()
	{
		closest = null;
		GameObject[] notes = GameObject.FindGameObjectsWithTag("Player");
		System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		foreach (GameObject tempObject in notes) {
			// A note at x ≤ -7 has passed the judging area and is removed as a Miss without any
			// input; the break limits this to one note per frame.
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
			// Left input expects blue. The note is destroyed and the combo raised before the
			// colour test, so a red note is still removed but counts as a Miss with the combo
			// reset.
			if (Input.GetMouseButtonDown (0)||Input.GetKeyDown (KeyCode.LeftArrow))
			{
					Destroy(closest.gameObject);
					AudioSource.PlayClipAtPoint (sound, transform.position);
					combo = combo + 1;
				if(closest.name=="bluenote(Clone)")
				{
					// Windows: x < -6.5 Good (50), -6.5 ≤ x < -5.5 Perfect (100), -5.5 ≤ x < -5
					// Good (50), x ≥ -5 Bad (0). Only Perfect keeps the combo increment; for
					// example, x = -5.2 gives Good and a combo of 0.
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
			// Right input is the red mirror of the branch above. It is reached only when left
			// input was absent, because that branch always breaks.
			if (Input.GetMouseButtonDown (1) || Input.GetKeyDown (KeyCode.RightArrow))
			{
				AudioSource.PlayClipAtPoint (sound, transform.position);
					Destroy(closest.gameObject);		
					combo = combo + 1;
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
