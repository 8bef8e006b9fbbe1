/*
 * Runs a rhythm chart in which blue and red notes are spawned from ascending beat-time arrays and
 * travel left toward a hit zone. Each frame, Update takes elapsed time since Start, updates the
 * labels, and lets checkhit grade the leftmost note against the left or right input. It then
 * either ends the song and raises the clear panel, or swaps the background and spawns due notes.
 * Score, combo, the hit label and the background quad's texture are shared between these steps.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EasySummerSea : MonoBehaviour
{
	public AudioClip sound;
	/// <summary>
	/// Blue beat times in seconds from Start. Ascending order is required, and 42.71194 and
	/// 42.74513 lie about 0.03 s apart, so they spawn on consecutive frames.
	/// </summary>
	private float[] bluenotet = new float[] {6.857008f, 10.10407f, 12.22461f, 14.54394f, 15.90241f, 19.05102f, 20.27695f, 21.33817f, 24.90188f, 29.44204f, 30.51887f, 32.75537f, 33.8819f, 37.1621f, 38.27207f, 39.3986f, 42.71194f, 42.74513f, 43.85504f, 44.98157f, 46.09153f, 47.20155f, 48.27834f, 49.35517f, 50.5811f, 51.65794f, 52.73477f, 53.89444f, 55.1038f, 56.2966f, 57.30717f, 58.40057f, 60.55424f, 61.69733f, 62.89014f, 65.0116f, 66.08843f, 67.1487f, 68.25867f, 69.50117f, 70.54487f, 71.6217f, 76.0947f, 77.51943f, 78.53091f, 79.55805f, 80.61832f, 82.77198f, 83.78255f, 86.01905f, 87.1465f, 90.49297f, 91.50353f, 92.59693f, 93.64063f, 96.07594f, 98.11363f, 100.2526f, 101.346f, 102.4901f, 104.6437f, 105.6874f, 106.8305f, 108.8682f, 111.0716f, 113.2749f, 114.2524f, 115.4286f, 116.4061f, 117.5657f, 118.6094f, 119.6531f, 121.8565f, 123.977f, 125.0538f, 126.0975f, 127.2912f, 128.4012f, 129.3466f, 130.3572f, 133.5555f, 134.6323f, 136.6369f, 137.6972f, 139.8352f, 141.9392f, 143.0823f};
	private float[] rednotet = new float[] {23.70814f, 28.2658f, 36.019f, 41.5854f, 59.49397f, 63.91727f, 72.71511f, 73.82507f, 81.67858f, 94.9991f, 99.12514f, 103.6663f, 107.8245f, 109.9451f, 112.1319f, 120.7465f, 122.8836f, 131.4174f, 132.4952f, 135.6429f, 138.7243f, 140.8628f, 144.1757f};
	/// <summary>
	/// Song end in elapsed seconds, after the final red beat at 144.1757.
	/// </summary>
	private float endtime = 145.4513f;
	public GameObject bluenote;
	public GameObject rednote;
	/// <summary>
	/// Seconds subtracted from each beat time so that notes spawned at x = 10 arrive in the scoring
	/// window on time.
	/// </summary>
	public float minus;
	private int current = 0;
	private int rcurrent = 0;
	public int speed;
	public GameObject backquad;
	/// <summary>
	/// Needs at least four textures: 0 and 1 alternate, 2 marks the end and 3 flags a miss or bad
	/// hit.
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
	/// Once elapsed time passes this value, the hit label is cleared.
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
			Rect rect = new Rect((Screen.width - Width) / 2, (Screen.height - Height) / 2, Width, Height);
			// Shows the final score text currently in ScoreTxt.
			GUI.Box(rect, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
			if (GUI.Button(new Rect((Screen.width - Width) / 2, (Screen.height - Height) / 2 + 100, 100, 50), "重新挑战", StyleBig)) {
				Application.LoadLevel(1);
				GUIEnabled = false;
			}
		}
	}

	/// <summary>
	/// The start reference is taken immediately, and the audio begins five seconds after it.
	/// </summary>
	public IEnumerator Start () {
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		audio.Play();
	}

	public void Update () {
		timetime = Time.time - starttime;
		if (Time.timeScale != 0) {
			ScoreTxt.text = "" + score;
			combotxt.text = "" + combo + "COMBO";
		}
		if (timetime > hitcleartime) {
			hittext.text = "";
		}
		// checkhit runs before the end test, so notes remaining after the end can still be judged.
		checkhit ();
		// The early return prevents further swaps and spawns once the song is over.
		if (timetime > endtime) {
			backquad.renderer.material.mainTexture = backgroundimg[2];
			swaptime = 999;
			audio.Stop();
			GUIEnabled = true;
			return;
		}
		// Flips between textures 0 and 1 each half second, overwriting any flash texture.
		if (timetime > nextswap) {
			nextswap = timetime + swaptime;
			if (currentswap == 0) {
				currentswap = 1;
			} else {
				currentswap = 0;
			}
			backquad.renderer.material.mainTexture = backgroundimg[currentswap];
		}
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown (KeyCode.LeftArrow)) {
			Time.timeScale = 1;
		}
		// Any new touch also sets time scale back to 1.
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				Time.timeScale = 1;
			}
		}
		if (current < bluenotet.Length && timetime > bluenotet[current] - minus) {
			current = current + 1;
			GameObject go = Instantiate (bluenote, new Vector3 (10, 3.5f, 0), new Quaternion (0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;
			go.gameObject.rigidbody2D.velocity = new Vector2 (-speed, 0);
		}
		// Only one red note can spawn per frame, even if several beat times have passed.
		if (rcurrent < rednotet.Length && timetime > rednotet[rcurrent] - minus) {
			rcurrent = rcurrent + 1;
			GameObject go2 = Instantiate (rednote, new Vector3 (10, 3.5f, 0), new Quaternion (0.0f, 0.0f, 0.0f, 1.0f)) as GameObject;
			go2.gameObject.rigidbody2D.velocity = new Vector2 (-speed, 0);
		}
	}

	/// <summary>
	/// Notes tagged Player are ordered by ascending x, and the first note at or past x = -7 is
	/// removed as a Miss. A left input is scored against blue and a right input against red, and
	/// each outcome breaks out of the loop, so at most one note is judged per frame.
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
				// Depends on Unity naming the instance bluenote(Clone). A blue note at x = -6.8 is
				// Good for 50 and at x = -4 is Bad for 0, and both reset the combo.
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
				// The note under a left input was red: it is destroyed and scored as a Miss.
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg[3];
				hitcleartime = timetime + 1;
				break;
			}

			if (Input.GetMouseButtonDown(1) || Input.GetKeyDown (KeyCode.RightArrow)) {
				AudioSource.PlayClipAtPoint(sound, transform.position);
				Destroy(closest.gameObject);
				combo = combo + 1;
				// Same windows as the blue branch, applied to instances named rednote(Clone).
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
