/*
 * Drives a longer two-lane chart with the same flow: timetime counts from Start, Update spawns
 * blue and red notes from their tables at time minus lead, and checkhit grades the leftmost note
 * each frame. Each note gets its leftward velocity once at spawn, and its x position alone decides
 * its grade. Update owns the display: it copies score and combo into the labels and clears the hit
 * label after a second. After endtime it shows backgroundimg[2], stops the audio and enables the
 * clear box drawn by OnGUI.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HardEine : MonoBehaviour {

	public AudioClip sound;
	private float[] rednotet =  new float[] {8.104799f,8.518966f,9.827733f,10.52353f,10.75547f,11.45127f,11.882f,12.34587f,13.770598f,15.195327f,15.59293f,16.23903f,16.9017f,17.2496f,17.9454f,18.6412f,19.022233f,19.70147f,20.84457f,21.192465f,21.590069f,22.070505f,22.45153f,22.74973f,24.837132f,26.029934f,27.00737f,28.100773f,30.072203f,31.563204f,32.5075f,33.68373f,34.5949f,35.224434f,35.82083f,36.28470f,36.732f,38.438366f,39.283257f,41.304395f,41.78483f,42.613174f,43.07703f,43.50777f,44.3858f,44.849667f,45.280403f,45.711132f,47.68256f,48.146427f,48.593727f,49.02447f,49.488335f,49.935635f,50.38293f,50.846797f,51.277534f,51.708267f,52.155567f,52.5863f,53.06673f,53.34837f,53.53060f,53.8288f,54.75653f,55.584873f,55.783665f,56.64514f,57.490036f,58.46746f,59.27923f,59.8425f,60.5383f,60.96903f,62.69197f,63.60313f,64.39833f,64.87877f,65.32607f,65.740234f,66.18753f,66.618256f,67.08213f,67.52943f,68.4406f,68.87133f,69.31865f,71.00843f,71.86990f,72.28407f,72.747925f,72.97987f,73.64253f,73.85791f,74.056694f,74.272064f,74.504f,74.73593f,75.94530f,76.1441f,77.75107f,78.4303f,78.86103f,79.2752f,79.7722f,80.15323f,80.61710f,81.047836f,81.461994f,84.97413f,85.81903f,86.2332f,86.6805f,88.1715f,88.3703f,88.70163f,89.264915f,89.9607f,90.258896f,91.07066f,91.286026f,91.7002f,91.899f,92.77703f,93.1415f,93.489395f,93.704765f,94.11893f,94.56623f,95.01353f,96.70333f,96.951835f,97.21690f,97.8133f,98.24403f,98.55880f,98.857f,99.27116f,99.56937f,99.817856f,102.91581f,103.81043f,104.738235f,105.68253f,106.643326f,107.057495f,107.47166f,108.36626f,109.04553f,109.24432f,109.9235f,110.13895f,110.3708f,110.586235f,110.785034f,111.033516f,112.25939f,112.47476f,113.25338f,113.6676f,114.04857f,114.9764f,115.68866f,116.4674f,116.8981f,117.5608f,118.438835f,119.28373f,119.648186f,120.194885f,120.5096f,120.87411f,121.22202f,121.43739f,123.67387f,124.883245f,125.72814f,126.87122f,127.56702f,128.01433f,128.69357f,128.9255f,130.49934f,132.40453f,132.85184f,133.31569f,133.74643f,134.01149f,134.9226f,135.35335f,135.80066f,136.23138f,136.69525f,137.14256f,137.58987f,137.98746f,138.53418f,138.96489f,139.37906f,139.611f,140.2405f,140.4725f,141.11859f,141.33395f,141.98004f,142.19543f,142.85809f,143.22255f,143.75269f,143.96805f,144.6804f,145.60815f,145.8566f,146.51927f,146.96658f,147.49672f,147.92746f,148.85522f,150.01492f,150.4787f,150.8929f,151.3237f,151.737f};
	private float[] bluenotet = new float[]{6.2327647f,6.9782677f,7.8562994f,8.320166f,8.750898f,9.181632f,9.612366f,10.291596f,11.235901f,11.683199f,12.097366f,13.24047f,13.65463f,13.886571f,14.367001f,14.5658f,14.78117f,14.9634f,15.2616f,16.02367f,16.404701f,16.636633f,16.98453f,17.73003f,18.16076f,18.3927f,18.72403f,19.4861f,19.916836f,20.1322f,20.54637f,20.94397f,21.391272f,21.722601f,22.319f,22.55093f,22.898834f,23.992231f,25.81457f,26.295002f,26.775433f,27.272436f,27.786001f,28.183605f,28.746870f,29.194168f,29.658035f,30.55263f,33.501495f,33.932232f,34.379528f,34.82683f,35.40667f,36.08590f,36.483505f,36.9308f,37.34497f,37.74257f,38.239574f,38.637173f,39.0679f,39.49863f,39.92937f,40.39323f,40.89023f,41.51976f,42.199f,42.77883f,43.226128f,43.65686f,44.02133f,44.584602f,45.4295f,46.55603f,47.00333f,47.45063f,47.9145f,48.34523f,48.79253f,49.23983f,49.687134f,50.151f,50.58173f,51.06216f,51.49292f,51.92363f,52.35437f,52.83480f,55.6677f,56.19783f,57.07587f,59.19640f,59.41177f,60.306366f,60.753665f,61.21753f,62.194965f,62.907326f,63.354626f,63.818493f,64.0173f,64.64684f,65.094124f,65.5083f,65.95560f,66.38633f,66.83363f,67.26437f,68.20866f,68.672524f,69.0867f,69.55057f,69.94817f,70.362335f,70.57771f,70.7765f,71.24036f,71.63796f,72.0687f,72.49944f,73.4106f,75.36547f,76.01157f,77.0884f,77.65166f,77.883606f,78.2315f,78.64567f,79.175804f,79.5237f,80.0207f,80.38516f,80.832466f,81.2632f,81.97556f,82.78733f,83.26777f,83.46657f,83.8973f,84.3446f,84.5434f,84.725624f,85.17294f,85.5871f,86.00127f,86.44857f,86.89587f,87.3266f,87.558525f,87.74077f,87.923f,89.828156f,90.07667f,91.78304f,93.2409f,93.90356f,94.35087f,94.79816f,95.24547f,95.46083f,96.305725f,96.50453f,96.8193f,97.0678f,97.631065f,98.02866f,98.4594f,98.674774f,99.05580f,99.42027f,99.68533f,101.01071f,101.02722f,101.95497f,102.20348f,102.46855f,102.65079f,103.34659f,105.43403f,106.411354f,106.842094f,107.2232f,111.911514f,112.30911f,113.05464f,113.45223f,113.9658f,114.1149f,114.79406f,115.1586f,115.390465f,115.755f,115.9041f,116.68265f,117.1135f,117.4448f,117.62697f,118.2069f,118.6045f,118.853f,119.0352f,119.5322f,119.9629f,120.3771f,120.5593f,121.106f,121.3048f,121.5036f,122.63021f,124.63468f,125.081985f,125.52928f,125.976585f,126.42388f,127.35165f,127.799f,128.2463f,128.4451f,129.19064f,129.4059f,131.27803f,132.17264f,132.6364f,133.10028f,133.56415f,134.34277f,134.47534f,134.7238f,135.1546f,135.5522f,136.4302f,137.35788f,138.25252f,139.11403f,139.7932f,140.02525f,140.6713f,140.87009f,141.5493f,141.76468f,142.4273f,142.60962f,143.08998f,143.48758f,144.2331f,144.43188f,145.14427f,145.39278f,146.07202f,146.2708f,146.7181f,147.18197f,147.44704f,147.67897f,148.14284f,148.37477f,148.60669f,149.05399f,149.31906f,149.65036f,150.26341f,150.67755f,151.1248f,151.53905f,151.98633f,152.20172f,152.41705f,152.66554f,152.93062f};
	public GameObject bluenote,rednote;
	public float minus;
	private int current = 0;
	private int rcurrent = 0;
	public int speed;
	/// <summary>
	/// Clear time for this chart; once timetime passes it, Update stops the audio and enables the
	/// clear box.
	/// </summary>
	private float endtime = 153.411f;
	public GameObject backquad;
	public Texture[] backgroundimg;
	private float swaptime = 0.5f;
	private int currentswap = 0;
	public GUIText ScoreTxt,combotxt,hittext,songtext;
	private int combo = 0;
	private float hitcleartime;
	private float timetime;
	private GameObject closest;
	private int score;
	private bool GUIEnabled = false;
	private float starttime;
	private float nextswap;
	public GUIStyle StyleBig;
	public int w = 300, h = 150;

	public virtual void OnGUI(){
		if (GUIEnabled == true) {
			Rect r = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);
			// Shows the score as last copied into ScoreTxt by Update, not the score field itself.
			GUI.Box (r, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
			if (GUI.Button (new Rect ((Screen.width - w) / 2, (Screen.height - h) / 2 + 100, 100, 50), "重新挑战", StyleBig)) {
				Application.LoadLevel (1);
				GUIEnabled = false;
			}
		}
	}

	public virtual IEnumerator Start () {
		starttime = Time.time;
		yield return new WaitForSeconds(5);
		// audio is the AudioSource on this object; it starts 5 seconds after Start, when timetime
		// is about 5.
		audio.Play ();
	}

	public virtual void Update () {
		timetime = Time.time - starttime;
		// Labels are refreshed only while time runs; at timeScale 0 they keep their last values.
		if (Time.timeScale != 0) {
			ScoreTxt.text = "" + score;
			combotxt.text = "" + combo + "COMBO";
		}
		if (timetime > hitcleartime) {
			hittext.text = "";
		}
		checkhit ();
		// This block repeats on every frame after endtime: backgroundimg[2] is reapplied each
		// time, and the 999-second interval keeps the flip below from taking the background back
		// for long.
		if (timetime > endtime) {
			backquad.renderer.material.mainTexture = backgroundimg [2];
			swaptime=999;
			audio.Stop();
			GUIEnabled = true;
		}
		// Toggles currentswap between 0 and 1 every swaptime seconds; a Miss or Bad shows
		// backgroundimg[3] until the next flip replaces it. Example: with nextswap at 3.0, the
		// first frame past it sets nextswap to 3.5 and swaps the image.
		if (timetime > nextswap) {
			nextswap = timetime + swaptime;
			if(currentswap==0){
				currentswap=1;
			}else{
				currentswap=0;
			}
			backquad.renderer.material.mainTexture = backgroundimg [currentswap];
		}
		// Left click or left arrow also counts as a blue judgement in checkhit, which already ran
		// earlier this frame.
		if (Input.GetMouseButtonDown (0) || Input.GetKeyDown(KeyCode.LeftArrow)) {
			Time.timeScale = 1;
		}
		foreach(Touch objectTouch in Input.touches){
			if(objectTouch.phase == TouchPhase.Began){
				Time.timeScale = 1;
			}
		}
		
		// The index only moves forward, so if two blue times are overdue in one frame, the second
		// note appears on the next frame. Notes spawn at x = 10, y = 3.5 with no rotation and move
		// left at speed.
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
		// With no tagged notes the array is empty, and input on this frame is neither scored nor
		// counted as a Miss.
		GameObject[] notes = GameObject.FindGameObjectsWithTag ("Player");
		System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		foreach (GameObject go in notes) {
			// Since notes move left, x falling to -7 ends a note's chance; this and a wrong-side
			// press are the two ways a Miss is shown.
			if(go.transform.position.x<=-7){
				combo = 0;
				Destroy(go.gameObject);
				hittext.text = "Miss";
				hitcleartime=timetime+1;
				backquad.renderer.material.mainTexture = backgroundimg [3];
				break;
			}
			// closest takes the first, leftmost note; later iterations leave it unchanged, so
			// input always judges that one note.
			if (closest == null) {
				closest=go.gameObject;
			}
			// Left input judges blue, right input red. closest is destroyed even if its colour
			// does not match, and then it is a Miss.
			if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.LeftArrow)) {
				// Destroy takes effect at the end of the frame, so closest.name and its position
				// are still readable below.
				Destroy(closest.gameObject);
				AudioSource.PlayClipAtPoint(sound,transform.position);
				// Combo is raised before grading; only Perfect keeps the increase, since Good and
				// Bad reset it. Example: from combo 4, a Perfect gives 5 and a Good gives 0.
				combo=combo+1;
				// Unity names instantiated copies after the source object plus (Clone), so this
				// tells a blue spawn from a red one by the source object's name.
				if(closest.name=="bluenote(Clone)"){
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
			// Reached only when no left input was judged this frame; pressing both sides together
			// judges the blue side only.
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
				// Pressing right on a blue note still destroys it, scores nothing and shows Miss.
				combo = 0;
				hittext.text = "Miss";
				backquad.renderer.material.mainTexture = backgroundimg [3];
				hitcleartime=timetime+1;
				break;
			}
		}
	}
}
