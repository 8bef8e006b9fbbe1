/*
 * Plays one timed rhythm chart. Two lists of beat times spawn blue and red note prefabs that slide
 * left at a fixed speed, and a hit check each frame grades the leftmost note against the player's
 * input. Update measures elapsed time from Start, refreshes the score and combo labels, and calls
 * checkhit. It then either ends the song or alternates the background and spawns any notes that
 * are due. Update and checkhit share the score, combo, hit label, label clear time and background
 * texture. After the end time, OnGUI shows the score with a button that loads scene 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EasySnowHalation : MonoBehaviour
{
	public AudioClip sound;
	/// <summary>
	/// Seconds from Start at which blue notes are due. They must stay in ascending order because
	/// Update only compares the next unspawned entry.
	/// </summary>
	private float[] bluenotet = new float[] {5.724341f, 6.884007f, 8.192774f, 9.617507f, 11.04224f, 12.43384f, 13.87692f, 15.20226f, 17.88606f, 18.41619f, 20.71896f, 22.88919f, 23.05486f, 23.20396f, 23.99916f, 24.79436f, 25.29136f, 25.45702f, 28.37276f, 28.52186f, 29.08512f, 29.69809f, 30.37732f, 31.12282f, 31.81862f, 32.48129f, 33.19366f, 33.85632f, 34.56869f, 35.11539f, 35.92715f, 37.38502f, 37.76606f, 38.72692f, 39.05825f, 40.16824f, 41.57639f, 42.96799f, 44.27676f, 45.73463f, 46.04939f, 47.04339f, 47.54039f, 48.79946f, 49.47869f, 50.15792f, 50.32359f, 51.53296f, 52.17905f, 52.34472f, 53.12336f, 53.93512f, 54.29959f, 55.35986f, 55.85686f, 56.76802f, 57.49696f, 58.19276f, 58.88856f, 62.38412f, 63.03022f, 65.13419f, 65.87969f, 67.93395f, 68.53036f, 70.58463f, 71.37982f, 73.46722f, 74.11332f, 76.20072f, 78.10589f, 79.28212f, 79.97792f, 82.11502f, 82.82739f, 84.55032f, 85.46149f, 86.22356f, 86.80339f, 88.01276f, 88.34409f, 89.43749f, 90.13329f, 90.4812f, 91.40892f, 91.74026f, 92.85022f, 93.18156f, 94.22526f, 94.92106f, 95.64999f, 95.94819f, 96.99189f, 97.32322f, 98.36692f, 98.71482f, 99.77509f, 100.123f};
	private float[] rednotet = new float[] {16.59385f, 18.26709f, 19.31079f, 21.06686f, 21.21596f, 22.75666f, 23.86662f, 24.44646f, 25.85462f, 26.20252f, 27.61069f, 27.74322f, 29.39989f, 30.04599f, 30.75836f, 31.42102f, 32.14996f, 32.84576f, 33.54156f, 34.1877f, 34.99942f, 35.52956f, 36.63952f, 38.06425f, 38.41216f, 39.43929f, 39.75406f, 40.86402f, 42.30532f, 43.61409f, 44.97256f, 46.67892f, 47.37472f, 48.50126f, 49.09766f, 49.79346f, 51.25132f, 51.86429f, 52.75889f, 53.48782f, 54.64749f, 54.99539f, 55.70776f, 56.38699f, 59.61749f, 60.32986f, 60.94282f, 61.70489f, 63.77572f, 64.43839f, 66.54237f, 67.18847f, 69.27586f, 69.88882f, 72.07562f, 72.73829f, 74.84225f, 75.47179f, 77.64202f, 78.50349f, 80.73999f, 81.35296f, 83.53976f, 84.20242f, 85.24612f, 85.77625f, 86.42236f, 87.35009f, 87.71455f, 88.74169f, 89.70255f, 90.79596f, 91.11073f, 92.13786f, 92.48576f, 93.51289f, 93.87736f, 94.58972f, 95.25239f, 96.29609f, 96.62743f, 97.62142f, 97.98589f, 99.12899f, 99.42719f, 100.2887f, 100.7691f};
	/// <summary>
	/// Elapsed seconds after which the song is finished; it lies past the last entry of both
	/// arrays.
	/// </summary>
	private float endtime = 101.1f;
	public GameObject bluenote;
	public GameObject rednote;
	/// <summary>
	/// Lead time subtracted from each beat time so a note spawned at x = 10 reaches the hit zone on
	/// the beat. For example, at speed 4 a note takes 4 seconds to travel from 10 to -6, the middle
	/// of the Perfect window.
	/// </summary>
	public float minus;
	/// <summary>
	/// Indexes of the next blue and red beat times still to spawn.
	/// </summary>
	private int current = 0;
	private int rcurrent = 0;
	public int speed;
	public GameObject backquad;
	/// <summary>
	/// Index 0 and 1 alternate as the backdrop, 2 is the finished screen and 3 flashes on a miss or
	/// bad hit, so at least four textures are required.
	/// </summary>
	public Texture[] backgroundimg;
	private float swaptime = 0.5f;
	private int currentswap = 0;
	public GUIText ScoreTxt;
	public GUIText combotxt;
	public GUIText hittext;
	public GUIText songtext;
	private int combo = 0;
	/// <summary>
	/// Elapsed time after which the hit label is blanked; every judgement sets it one second ahead.
	/// </summary>
	private float hitcleartime = 0;
	private float timetime = 0;
	private GameObject closest;
	private int score = 0;
	private bool GUIEnabled = false;
	private float starttime = 0;
	private float nextswap = 0.0f;
	public GUIStyle StyleBig;
	public int Width = 300;
	public int Height = 150;

	public void OnGUI () {
		if (GUIEnabled == true) {
			// Centers the panel; the retry button sits 100 pixels below its top edge.
			Rect rect = new Rect((Screen.width - Width) / 2, (Screen.height - Height) / 2, Width, Height);
			GUI.Box(rect, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
			if (GUI.Button(new Rect((Screen.width - Width) / 2, (Screen.height - Height) / 2 + 100, 100, 50), "重新挑战", StyleBig)) {
				Application.LoadLevel(1);
				GUIEnabled = false;
			}
		}
	}

	/// <summary>
	/// Beat times are counted from this reference, taken at once, while the audio only starts five
	/// seconds later.
	/// </summary>
	public IEnumerator Start () {
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		audio.Play();
	}

	public void Update () {
		timetime = Time.time - starttime;
		// Labels refresh only while time scale is non-zero.
		if (Time.timeScale != 0) {
			ScoreTxt.text = "" + score;
			combotxt.text = "" + combo + "COMBO";
		}
		if (timetime > hitcleartime) {
			hittext.text = "";
		}
		// Judging runs before the end check, so it keeps running every frame after the song ends.
		checkhit ();
		// Past the end, the early return stops background swapping and note spawning.
		if (timetime > endtime) {
			backquad.renderer.material.mainTexture = backgroundimg[2];
			swaptime = 999;
			audio.Stop();
			GUIEnabled = true;
			return;
		}
		// Toggles between textures 0 and 1 every half second, which also replaces the flash
		// texture 3 at the next toggle.
		if (timetime > nextswap) {
			nextswap = timetime + swaptime;
			if (currentswap == 0) {
				currentswap = 1;
			} else {
				currentswap = 0;
			}
			backquad.renderer.material.mainTexture = backgroundimg[currentswap];
		}
		// A left click, left arrow or new touch sets time scale back to 1.
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown (KeyCode.LeftArrow)) {
			Time.timeScale = 1;
		}
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				Time.timeScale = 1;
			}
		}
		// At most one note of each colour spawns per frame, so if two beat times have both passed,
		// the second spawns on the next frame.
		if (current < bluenotet.Length && timetime > bluenotet[current] - minus) {
			current = current + 1;
			// Notes enter at x = 10, y = 3.5 with no rotation and move left at speed units per
			// second through their Rigidbody2D.
			GameObject go = Instantiate (bluenote, new Vector3 (10, 3.5f, 0), new Quaternion (0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;
			go.gameObject.rigidbody2D.velocity = new Vector2 (-speed, 0);
		}
		if (rcurrent < rednotet.Length && timetime > rednotet[rcurrent] - minus) {
			rcurrent = rcurrent + 1;
			GameObject go2 = Instantiate (rednote, new Vector3 (10, 3.5f, 0), new Quaternion (0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;
			go2.gameObject.rigidbody2D.velocity = new Vector2 (-speed, 0);
		}
	}

	/// <summary>
	/// Judges at most one note per frame. Notes tagged Player are sorted by ascending x. The first
	/// note at or past x = -7 is destroyed as a Miss and ends the pass. Otherwise the first note
	/// becomes closest. A left input (mouse 0 or left arrow) expects a blue note, and a right input
	/// (mouse 1 or right arrow) expects a red one.
	/// </summary>
	public void checkhit () {
		closest = null;
		// Sorted by x, so closest is the note nearest the hit line.
		GameObject[] notes = GameObject.FindGameObjectsWithTag ("Player");
		System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		foreach (GameObject go in notes) {
			if (go.transform.position.x <= -7) {
				combo = 0;
				Destroy(go.gameObject);
				hittext.text = "Miss";
				hitcleartime = timetime + 1;
				backquad.renderer.material.mainTexture = backgroundimg[3];
				break;
			}
			if (closest == null) {
				closest = go.gameObject;
			}

			if (Input.GetMouseButtonDown(0) || Input.GetKeyDown (KeyCode.LeftArrow)) {
				Destroy(closest.gameObject);
				AudioSource.PlayClipAtPoint(sound, transform.position);
				combo = combo + 1;
				// Unity names instances after the prefab plus (Clone), so the prefab must be named
				// bluenote. Windows by x are: below -6.5 Good for 50, below -5.5 Perfect for 100,
				// below -5 Good for 50, and further right Bad for nothing. For example, x = -6.0
				// gives Perfect, and only Perfect keeps the combo raised above.
				if (closest.name == "bluenote(Clone)") {
					if (closest.transform.position.x < -6.5f) {
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					} else if (closest.transform.position.x < -5.5f) {
						score = score + 100;
						hittext.text = "Perfect";
					} else if (closest.transform.position.x < -5) {
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					} else {
						hittext.text = "Bad";
						backquad.renderer.material.mainTexture = backgroundimg[3];
						combo = 0;
					}
					hitcleartime = timetime + 1;
					break;
				}
				// Wrong colour for the input: the note is still destroyed and scored as a Miss.
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1;
				break;
			}

			// Mirrors the left branch for red notes, and is reached only when no left input
			// arrived this frame, since that branch always breaks.
			if (Input.GetMouseButtonDown(1) || Input.GetKeyDown (KeyCode.RightArrow)) {
				AudioSource.PlayClipAtPoint(sound, transform.position);
				Destroy(closest.gameObject);
				combo = combo + 1;
				if (closest.name == "rednote(Clone)") {
					if (closest.transform.position.x < -6.5f) {
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					} else if (closest.transform.position.x < -5.5f) {
						score = score + 100;
						hittext.text = "Perfect";
					} else if (closest.transform.position.x < -5) {
						score = score + 50;
						hittext.text = "Good";
						combo = 0;
					} else {
						hittext.text = "Bad";
						backquad.renderer.material.mainTexture = backgroundimg[3];
						combo = 0;
					}
					hitcleartime = timetime + 1;
					break;
				}
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1;
				break;
			}
		}
	}
}
