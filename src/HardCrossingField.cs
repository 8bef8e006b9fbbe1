/*
 * Plays one two-lane rhythm chart on a seconds clock that starts in Start. Each frame, Update
 * refreshes the score and combo labels and calls checkhit. It then flips or fixes the background
 * and spawns at most one blue and one red note whose table time, less the lead, has passed.
 * Spawned notes slide left, and checkhit grades only the leftmost one against left or right input,
 * changing the score, combo, hit label and hit-clear time that Update reads. Once endtime passes,
 * the audio stops and OnGUI shows a clear box whose button loads scene 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HardCrossingField : MonoBehaviour {

	public AudioClip sound;//音源
	/// <summary>
	/// Times in seconds on the timetime clock at which red notes are due; rcurrent moves through
	/// them in array order, one entry per frame at most.
	/// </summary>
	private float[] rednotet =  new float[] {9.6317054f,9.9464722f,10.261239f,10.542874f,10.87421f,12.464606f,13.127272f, 16.573137f,17.335211f,18.544573f,18.892466f,20.085268f,21.46031f,22.371474f,22.7525f,23.249512f,23.696812f,24.226944f,25.204369f,25.850475f,26.513142f,27.656237f,28.020712f,29.528273f,30.008709f,30.687946f,31.864166f,32.195507f,33.106668f,33.93501f,34.895874f,35.906441f,36.25434f,37.248337f,37.596237f,37.99384f,39.61737f,40.992397f,42.334305f,43.493973f,44.206345f,45.33295f,45.978966f,46.442837f,47.1552f,48.67934f,49.65677f,50.86614f,52.373707f,53.10265f,53.433975f,53.94754f,55.057514f,55.38884f,55.703614f,56.051514f,56.366276f,56.681044f,57.3437f,57.98981f,58.63591f,59.779007f,60.259445f,60.92211f,61.08777f,61.6179f,63.175175f,64.21887f,64.81527f,65.79271f,66.17374f,66.770134f,67.416245f,68.14517f,68.85754f,69.5202f,70.23257f,70.69644f,71.40881f,72.8998f,73.57904f,74.24171f,74.771835f,76.213135f,76.54447f,77.35624f,77.5219f,77.93607f,78.59874f,79.09574f,79.89094f,80.42107f,81.41507f,81.56417f,82.44221f,83.2374f,83.94978f,84.4799f,85.12601f,85.83837f,86.583866f,87.1637f,87.8595f,88.538734f,89.63214f,89.98004f,91.04031f,91.47104f};
	private float[] bluenotet = new float[] {5.837939f,6.401206f,7.0970054f,7.7596717f,8.488605f,9.482606f,9.797373f,10.11214f,10.41034f,10.70854f,11.023307f,11.42091f,11.78537f,12.06701f,12.82907f,13.442045f,13.77337f,14.137839f,14.32007f,14.70111f,14.85021f,15.31407f,15.446614f,16.39091f,16.970745f,17.69967f,18.16354f,18.329212f,18.693672f,19.05814f,19.306637f,19.704239f,20.432171f,21.16211f,21.857906f,22.222366f,22.901607f,23.564272f,24.094414f,24.57484f,24.87304f,25.535706f,26.1818f,26.811344f,27.175812f,27.324913f,28.418312f,29.19694f,29.89274f,30.356606f,31.068975f,31.516273f,32.559967f,33.603672f,34.448574f,35.227207f,35.541973f,36.585674f,36.90044f,37.960705f,38.9547f,39.28604f,39.749905f,40.31317f,40.6445f,41.141506f,42.00297f,42.516537f,43.361443f,43.84187f,44.5708f,44.902138f,45.051237f,45.63107f,46.094937f,46.82392f,47.96697f,49.259174f,50.004673f,50.733604f,50.998672f,51.346573f,51.69447f,52.025806f,52.53937f,52.7216f,53.235172f,53.74874f,54.080074f,54.461105f,54.77587f,55.19004f,55.52137f,55.869274f,56.217175f,56.49881f,56.797f,57.492805f,58.138905f,58.80157f,59.28201f,59.44767f,59.928104f,60.59077f,61.452243f,61.80014f,62.131474f,62.462807f,62.843838f,63.324272f,63.53964f,63.870975f,64.5005f,64.68274f,65.13004f,65.511075f,65.9418f,66.4885f,67.08491f,67.74757f,67.91324f,68.509636f,68.64217f,69.18887f,69.33797f,69.8681f,70.01721f,70.53077f,71.044334f,72.18744f,72.35311f,72.51878f,73.21457f,73.92694f,74.573036f,75.50077f,75.84867f,76.8261f,77.157445f,78.28397f,78.74784f,79.57617f,80.04004f,80.91808f,81.08374f,81.87894f,82.02804f,82.85638f,83.61844f,84.31424f,84.77811f,85.49047f,86.219406f,86.948334f,87.5116f,88.223976f,88.90321f,89.28424f,90.31137f,90.675835f,91.95147f};
	public GameObject bluenote,rednote;
	/// <summary>
	/// Lead in seconds: a note is spawned minus seconds before its listed time. Notes start at x =
	/// 10 and move left at speed units per second, so with speed 8 a note takes 2 seconds to reach
	/// x = -6, the middle of the Perfect band; a minus of 2 would bring it there at its listed
	/// time, provided x changes only through that velocity.
	/// </summary>
	public float minus;
	private int current = 0;
	private int rcurrent = 0;
	public int speed;
	/// <summary>
	/// Seconds on the timetime clock after which the clear screen is shown; like the note times, it
	/// counts the 5-second wait in Start.
	/// </summary>
	private float endtime = 94.46967f;
	public GameObject backquad;
	public Texture[] backgroundimg;
	/// <summary>
	/// Interval in seconds between flips of the background between backgroundimg[0] and [1]; set to
	/// 999 at the end so the flipping effectively stops.
	/// </summary>
	private float swaptime = 0.5f;
	private int currentswap = 0;
	public GUIText ScoreTxt,combotxt,hittext,songtext;
	private int combo = 0;
	/// <summary>
	/// The hit label is cleared once timetime passes this; every judgement sets it one second
	/// ahead.
	/// </summary>
	private float hitcleartime;
	private float timetime;
	private GameObject closest;
	private int score;
	private bool GUIEnabled = false;//クリア画面表示フラグ
	private float starttime;
	private float nextswap;
	public GUIStyle StyleBig;
	public int w = 300, h = 150;//クリア画面表示変数の設定

	public virtual void OnGUI(){
		if (GUIEnabled == true) {//クリア画面の表示
			// Centres a w by h box on screen; the button below sits at the box's left edge, 100
			// pixels below its top.
			Rect r = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);
			GUI.Box (r, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
			if (GUI.Button (new Rect ((Screen.width - w) / 2, (Screen.height - h) / 2 + 100, 100, 50), "重新挑战", StyleBig)) {
				Application.LoadLevel (1);
				GUIEnabled = false;
			}
		}
	}

	public virtual IEnumerator Start () {
		// starttime is taken before the 5-second wait, so timetime is already about 5 when the
		// audio starts, and every note time is measured from this moment.
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		audio.Play ();
	}

	public virtual void Update () {//Updateの処理
		timetime = Time.time - starttime;
		if (Time.timeScale != 0) {//スコアとコンボをそれぞれ表示させる処理
			ScoreTxt.text = "" + score;
			combotxt.text = "" + combo + "COMBO";
		}
		if (timetime > hitcleartime) {
			hittext.text = "";
		}
		// checkhit runs before the timeScale reset below, so a left click on this frame is both
		// judged and used to unpause.
		checkhit ();
		if (timetime > endtime) {//曲がクリアするとクリア画面を表示させる処理
			backquad.renderer.material.mainTexture = backgroundimg [2];
			swaptime=999;
			audio.Stop();
			GUIEnabled = true;
		}
		if (timetime > nextswap) {//背景の切り替え処理
			nextswap = timetime + swaptime;
			if(currentswap==0){
				currentswap=1;
			}else{
				currentswap=0;
			}
			backquad.renderer.material.mainTexture = backgroundimg [currentswap];
		}
		if (Input.GetMouseButtonDown (0) || Input.GetKeyDown(KeyCode.LeftArrow)) {//Touchで再生スタートさせる処理
			Time.timeScale = 1;
		}
		foreach(Touch objectTouch in Input.touches){
			if(objectTouch.phase == TouchPhase.Began){
				Time.timeScale = 1;
			}
		}

		if (current < bluenotet.Length && timetime > bluenotet [current] - minus) {
			current=current+1;
			GameObject instantiateObject = Instantiate (bluenote, new Vector3 (10, 3.5f, 0), new Quaternion (0, 0, 0, 1)) as GameObject;
			instantiateObject.gameObject.rigidbody2D.velocity = new Vector2 (-speed, 0);
		}
		if (rcurrent < rednotet.Length && timetime > rednotet [rcurrent] - minus) {
			rcurrent=rcurrent+1;
			GameObject instantiateObject = Instantiate (rednote, new Vector3 (10, 3.5f, 0), new Quaternion (0, 0, 0, 1)) as GameObject;
			instantiateObject.gameObject.rigidbody2D.velocity = new Vector2 (-speed, 0);
		}
	}

	public virtual void checkhit(){
		closest = null;
		GameObject[] notes = GameObject.FindGameObjectsWithTag ("Player");
		// Sorting by x ascending puts the leftmost note, the one that has travelled furthest
		// toward the judgement zone, first; later notes lie further right, so only the first can
		// reach the -7 check and closest is always the first element.
		System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		foreach (GameObject go in notes) {//ノーツを判別している処理
			// A note at x -7 or beyond has left the zone unjudged: it is removed as a Miss, combo
			// resets, and the loop stops, so a press on this frame is not graded.
			if(go.transform.position.x<=-7){
				combo = 0;
				Destroy(go.gameObject);
				hittext.text = "Miss";
				hitcleartime=timetime+1;
				backquad.renderer.material.mainTexture = backgroundimg [3];
				break;
			}
			if (closest == null) {
				closest=go.gameObject;
			}
			// Left button or left arrow judges blue. closest is destroyed whatever its colour, and
			// a red note is taken as a Miss.
			if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.LeftArrow)) {
				Destroy(closest.gameObject);
				AudioSource.PlayClipAtPoint(sound,transform.position);
				combo=combo+1;
				if(closest.name=="bluenote(Clone)"){
					// Windows by x: below -6.5 Good (50, combo reset), -6.5 up to -5.5 Perfect
					// (100), -5.5 up to -5 Good, -5 and right of it Bad (no points). Example: x =
					// -6.0 gives Perfect, +100, and the combo increment above stands.
					if(closest.transform.position.x<-6.5f){
						score=score+50;
						hittext.text="Good";
						combo=0;
					}else if(closest.transform.position.x<-5.5f){
						score=score+100;
						hittext.text="Perfect";
					}else if(closest.transform.position.x<-5f){
						score=score+50;
						hittext.text="Good";
						combo=0;
					}else{
						hittext.text="Bad";
						backquad.renderer.material.mainTexture = backgroundimg [3];
						combo=0;
					}
					hitcleartime=timetime+1;
					break;
				}
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg [3];
				hitcleartime=timetime+1;
				break;
			}
			if (Input.GetMouseButtonDown (1) || Input.GetKeyDown (KeyCode.RightArrow)) {
				AudioSource.PlayClipAtPoint(sound,transform.position);
				Destroy(closest.gameObject);
				combo=combo+1;
				if(closest.name=="rednote(Clone)"){
					if(closest.transform.position.x<-6.5f){
						score=score+50;
						hittext.text="Good";
						combo=0;
					}else if(closest.transform.position.x<-5.5f){
						score=score+100;
						hittext.text="Perfect";
					}else if(closest.transform.position.x<-5f){
						score=score+50;
						hittext.text="Good";
						combo=0;
					}else{
						hittext.text="Bad";
						backquad.renderer.material.mainTexture = backgroundimg [3];
						combo=0;
					}
					hitcleartime=timetime+1;
					break;				
				}
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg [3];
				hitcleartime=timetime+1;
				break;
			}
		}
	}
}
