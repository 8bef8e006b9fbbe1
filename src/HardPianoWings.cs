/*
 * Runs one timed rhythm level: two arrays of note times drive the spawning of blue and red note
 * prefabs that slide left, and each frame the leftmost note tagged Player is graded against a left
 * or right press. Start begins a clock and plays the audio after a five-second wait. Update reads
 * that clock to refresh the score and combo labels, spawn notes and alternate the background, and
 * once endtime passes it stops the audio and raises the clear screen that OnGUI draws. checkhit
 * shares score, combo, hittext, hitcleartime and the background quad with Update, so a Miss or Bad
 * image lasts only until the next background swap.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HardPianoWings : MonoBehaviour
{		
	//音樂及背景
	public AudioClip sound;
	/// <summary>
	/// Spawn times in seconds on the timetime clock; only the entry at current is tested, so the
	/// array must stay ascending or later notes wait behind an out-of-order one.
	/// </summary>
	private float[] bluenotet = new float[] {5.854544f, 6.69945f, 7.759711f, 8.919379f, 9.896811f, 10.11218f, 11.20558f, 12.24928f, 13.29298f, 14.51891f, 15.43008f, 15.72828f, 16.60631f, 16.85481f, 17.99791f, 19.05818f, 19.85338f, 20.26754f, 21.34438f, 22.60345f, 24.64114f, 24.97248f, 26.04931f, 27.17584f, 29.13071f, 29.41234f, 30.47261f, 31.56601f, 32.7257f, 33.90191f, 34.91248f, 36.00588f, 36.78451f, 37.11584f, 38.24238f, 38.77251f, 39.36891f, 39.86591f, 40.46231f, 40.97588f, 41.58884f, 42.45031f, 42.74851f, 43.29521f, 43.89161f, 44.45488f, 44.91874f, 45.51519f, 46.06184f, 46.89018f, 47.12211f, 48.23208f, 48.76221f, 49.57398f, 49.90531f, 50.50171f, 51.06498f, 51.62825f, 52.14181f, 52.70508f, 53.11925f, 53.25178f, 53.84818f, 54.47771f, 55.07411f, 55.42201f, 56.28348f, 57.27748f, 58.30461f, 59.44771f, 60.16008f, 60.45828f, 61.33631f, 61.66764f, 61.89958f, 62.23092f, 62.79418f, 63.57281f, 63.85444f, 64.55025f, 64.88158f, 65.97498f, 67.11808f, 68.24461f, 69.28831f, 70.43141f, 71.34258f, 71.55795f, 72.35314f, 72.65136f, 73.41341f, 73.71161f, 74.45711f, 75.89845f, 77.12434f, 78.13491f, 78.44968f, 79.26144f, 79.54308f, 80.22231f, 80.53708f, 81.10034f, 81.61391f, 82.16061f, 82.72388f, 83.86697f, 84.36398f, 84.89411f, 85.95438f, 86.89868f, 87.16374f, 87.89268f, 88.19088f, 89.43338f, 90.27827f, 90.49364f, 91.32198f, 91.58704f, 92.59761f, 93.06148f, 93.62771f, 94.80394f, 95.63227f, 95.96361f, 96.99074f, 98.06757f, 98.56458f, 99.07814f, 99.6414f, 100.2047f, 101.2815f, 102.3749f, 103.4186f, 104.3463f, 104.6611f, 106.2018f, 106.7154f, 107.3283f, 107.875f, 108.9353f, 110.5091f, 110.708f, 111.5694f, 112.1824f, 113.2426f, 113.7396f, 114.2698f, 114.5017f, 115.3632f, 115.943f, 116.5394f, 117.0364f, 117.8979f, 118.1629f, 118.6599f, 119.6871f, 120.2669f, 120.7805f, 121.3106f, 122.1224f, 122.3874f, 122.9507f, 123.4643f, 124.3092f, 124.6074f, 125.1044f, 125.3363f, 125.9161f, 126.4463f, 126.993f, 127.2912f, 128.3846f, 129.3289f, 130.0578f, 130.3063f, 131.1678f, 131.466f, 132.2612f, 132.5428f, 133.0398f, 133.6031f, 134.6633f, 135.6573f, 136.6679f, 138.9872f, 140.0806f, 140.9255f, 141.6876f, 142.9467f, 143.8081f, 146.7736f};	
	/// <summary>
	/// Red note times, read in order through rcurrent under the same rule as the blue array.
	/// </summary>
	private float[] rednotet = new float[] {9.466078f, 10.94051f, 16.00991f, 19.37294f, 23.76311f, 28.30238f, 31.26781f, 33.58714f, 36.53601f, 37.92761f, 39.03758f, 40.21381f, 43.64314f, 44.67024f, 46.67481f, 47.68538f, 49.01071f, 51.39631f, 52.34061f, 53.51685f, 55.93558f, 59.67965f, 61.08781f, 62.47941f, 63.30774f, 64.11951f, 65.19634f, 65.66021f, 66.30631f, 66.81988f, 67.36658f, 67.69791f, 68.74161f, 69.07294f, 69.88471f, 70.08351f, 70.66335f, 70.97811f, 72.08807f, 73.21461f, 74.22517f, 74.75531f, 78.71474f, 79.97381f, 81.31571f, 82.47538f, 83.38654f, 84.57935f, 86.20288f, 87.64418f, 89.68188f, 91.05692f, 92.05091f, 93.27981f, 98.76337f, 99.88991f, 103.7168f, 106.4172f, 108.6868f, 109.4654f, 109.9956f, 111.0724f, 111.8013f, 113.4911f, 115.0815f, 115.6282f, 117.3015f, 118.9084f, 119.422f, 119.919f, 121.5591f, 122.6525f, 123.6962f, 125.6345f, 126.7113f, 130.6045f, 132.0292f, 134.3651f, 134.3817f, 135.1603f, 135.3591f, 136.1543f, 136.3531f, 137.7116f, 138.4571f, 138.7719f, 139.4842f, 139.799f, 141.4557f, 141.9692f, 143.162f, 144.0566f, 144.4211f, 145.4979f};
	public GameObject bluenote;
	public GameObject rednote;
	//成功結束的時間點
	private float endtime = 148.1652f;
	
	//個別關卡須修改
	//音符碰撞到毀滅的判定線與該判定線距離，數值必為正數
	public float minus;
	//音樂的 note陣列順序 依第一次note出現為0, 每次新增一個note陣列+1
	private int current = 0;
	/// <summary>
	/// Like current, the index of the next red note not yet spawned; once it reaches the array
	/// length no more red notes appear.
	/// </summary>
	private int rcurrent = 0;
	//音符移動速度，建議值4~6
	public int speed;
	
	//轉換背景及時間
	public GameObject backquad;
	/// <summary>
	/// Indices 0 and 1 alternate as the normal background, 2 is shown after endtime and 3 on a Miss
	/// or Bad, so at least four textures are needed.
	/// </summary>
	public Texture[] backgroundimg;
	/// <summary>
	/// Seconds between background swaps; Update raises it to 999 at the end so the clear image is
	/// no longer replaced.
	/// </summary>
	private float swaptime = 0.5f;
	private int currentswap;
	
	//事件訊息欄關卡名稱，Perfect，good
	public GUIText ScoreTxt;
	public GUIText combotxt;
	//hittxt 單次觸碰完在判斷區所碰到的音符種類
	public GUIText hittext;
	public GUIText songtext;
	private int combo;
	/// <summary>
	/// Value of timetime after which Update empties hittext; each grade sets it one second ahead.
	/// </summary>
	private float hitcleartime;
	/// <summary>
	/// Seconds since Start ran, including the five-second wait before the music; the note arrays
	/// and endtime use this same clock.
	/// </summary>
	private float timetime;
	private GameObject closest;
	private int score;
	/// <summary>
	/// Set by Update on every frame once timetime passes endtime; while it is true OnGUI draws the
	/// result box and retry button.
	/// </summary>
	private bool GUIEnabled = false;
	private float starttime;
	private float nextswap;
	public GUIStyle StyleBig;
	public int w = 300;
	public int h = 150;

	//GUI顯示成功按鍵
	void OnGUI()
	{
		if(GUIEnabled) {
				// Integer division centers the box: on a 1280×720 screen with w 300 and h 150 it
				// sits at (490, 285).
				Rect center = new Rect((Screen.width - w) / 2 , (Screen.height - h) / 2, w, h); 
				GUI.Box (center, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
				// The 100×50 button shares the box's left edge and sits 100 pixels below the box's
				// top.
				if(GUI.Button(new Rect((Screen.width-w)/2, (Screen.height-h)/2+100, 100, 50), "重新挑战", StyleBig))
					{
							Application.LoadLevel(1);
						 	GUIEnabled=false;
					 }
			}
	}
	
	//開始撥放音樂
	IEnumerator Start () {
		// Recorded before the wait, so timetime is already near 5 when the audio starts.
		starttime = Time.time;	//音樂撥放初始時間
		yield return new WaitForSeconds(5);	//開始倒數
		audio.Play();	//音樂開始撥放

	}
	
	//每一Frame 更新
	void Update () {
		// Time.time is scaled time, so while Time.timeScale is 0 this value stops and no notes
		// spawn or expire.
		timetime = Time.time - starttime;
		if(Time.timeScale!=0)
		{
			ScoreTxt.text = ""+ score;
			combotxt.text = ""+combo +"COMBO";
		}
		//1秒後刪除hittxt內容
		if(timetime>hitcleartime)
			hittext.text = "";
		    
		//音符判定
		checkhit();

		//音樂結束慶祝及惡魔形象
		if(timetime>endtime)
		{
			// Runs on every frame after endtime, so the clear image is set again each frame.
			backquad.renderer.material.mainTexture = backgroundimg[2];
			// The next swap then puts nextswap about 999 seconds ahead; at most one swap can still
			// override the clear image, for a single frame, before the assignment above wins
			// again.
			swaptime = 999;
			audio.Stop();
			GUIEnabled = true;
		}

		//每隔swaptime秒，轉換背景影像
		if(timetime>nextswap)
		{
			// nextswap starts at 0, so the first frame swaps to image 1; after that images 1 and 0
			// alternate every swaptime seconds.
			nextswap = timetime + swaptime;
			if(currentswap==0)
				currentswap = 1;
			else
				currentswap = 0;

			backquad.renderer.material.mainTexture = backgroundimg[currentswap];
		}

		//Press to play game
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow))
			Time.timeScale = 1;
		// A touch that begins this frame sets the time scale to 1, just like the click or key
		// above.
		for (int i = 0; i < Input.touchCount; ++i) {
		        if (Input.GetTouch(i).phase == TouchPhase.Began) {
		            Time.timeScale = 1;
		          }
		      }

		//blue音符產生
		if(current < bluenotet.Length && timetime>(bluenotet[current]-minus))
		{
			// At most one note of each color spawns per frame, so notes whose times fall inside
			// one frame leave a frame apart.
			current++;
			// Each note starts at x 10, y 3.5. With speed 5 and minus 3, the first blue note
			// appears once timetime passes 2.854544 and, if its velocity stays at -5, reaches x -5
			// at 5.854544.
			GameObject GObject = (GameObject)Instantiate (bluenote,new Vector3(10,3.5f,0),new Quaternion(0,0,0,1));
			GObject.gameObject.rigidbody2D.velocity = new Vector2(-speed,0);  //位移速度及方向
		}

		//red音符產生
		if(rcurrent < rednotet.Length && timetime>(rednotet[rcurrent]-minus))
		{
			rcurrent++;
			GameObject RGObject = (GameObject)Instantiate (rednote,new Vector3(10,3.5f,0),new Quaternion(0,0,0,1));
			RGObject.gameObject.rigidbody2D.velocity = new Vector2(-speed,0);
		}
	}
	
	//音符判定函
	void checkhit()
	{
		closest = null;
		
		// Only objects tagged Player are judged; sorted by x, so closest is the note nearest the
		// hit line.
		GameObject[] notes = GameObject.FindGameObjectsWithTag("Player");
		System.Array.Sort(notes, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		foreach (GameObject go in notes) {
			
			//偵測是否miss
			if(go.transform.position.x<=-7)
			{
				combo = 0;
				Destroy(go.gameObject);                                      //刪除miss音符
				hittext.text = "Miss";
				hitcleartime = timetime + 1.0f;
				backquad.renderer.material.mainTexture = backgroundimg[3]; //改變背景影像為miss影像
				// Only one note can be missed per frame, and on that frame no press is judged;
				// since the array is sorted, if the first note is not past -7 none is.
				break;
			}
			// Stays on the first note for the whole loop; without a press the remaining passes
			// change nothing.
			if( closest == null)
				closest = go;
		    
		     if( Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow))                   //hit blue
				  {
				  	// Destroy takes effect at the end of the frame, so closest's name and position
				  	// can still be read below; the press removes the leftmost note whatever its
				  	// color or distance.
				  	Destroy(closest.gameObject); 
				  	AudioSource.PlayClipAtPoint(sound, transform.position); 
				  	combo++;                //combo數 + 1
				  	if(closest.name=="bluenote(Clone)")                            //刪除最接近判定區音符
				  	{
				  		
				  			// Grades by x after the combo increment: below -6.5 Good (50), -6.5 up
				  			// to -5.5 Perfect (100), -5.5 up to -5 Good (50), -5 or more Bad (0).
				  			// Only Perfect keeps the raised combo; x -6.0 gives Perfect.
				  			if(closest.transform.position.x<-6.5f)
				  			{
				  				score += 50;
				  				hittext.text = "Good";
				  				combo = 0;
				  			}
				  			else if(closest.transform.position.x<-5.5f)
				  			{
				  				score += 100;
				  				hittext.text = "Perfect";
				  			}
				  			else if(closest.transform.position.x<-5)
				  			{
				  				score += 50;
				  				hittext.text = "Good";
				  				combo = 0;
				  			}
				  			else
				  			{
				  				// A note still near the spawn point, such as at x 8, also lands
				  				// here.
				  				hittext.text = "Bad";
				  				backquad.renderer.material.mainTexture = backgroundimg[3];
				  				combo = 0;
				  			}
				  				// The grade, like a Miss, stays on screen for one second.
				  				hitcleartime = timetime + 1.0f;	
				  		
				  		// Ends the loop after one graded press, so one press judges exactly one
				  		// note.
				  		break;
				  	}
				  	// Reached when the leftmost note is not blue; it is already destroyed above,
				  	// and the combo increment is undone.
				  	combo = 0;
				  	hittext.text = "Miss";
				  	backquad.renderer.material.mainTexture = backgroundimg[3];
				  	hitcleartime = timetime + 1.0f;
				  	break;
				  }
				  // Only reached without a left press, since that branch always breaks; a frame
				  // with both presses judges only the left one.
				  if( Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.RightArrow))              //hit red
				  {
				  		AudioSource.PlayClipAtPoint(sound, transform.position);
				  		
				  			Destroy(closest.gameObject); 
				  			combo++;
				  		
				  		// Same grading as the blue branch, but for the red prefab's clone name and
				  		// the right mouse button or right arrow.
				  		if(closest.name=="rednote(Clone)")                           //刪除最接近判定區音符
				  		{
				  			if(closest.transform.position.x < -6.5f)
				  			{
				  				score += 50;
				  				hittext.text = "Good";
				  				combo = 0;
				  			}
				  			else if(closest.transform.position.x < -5.5f)
				  			{
				  				score += 100;
				  				hittext.text = "Perfect";
				  			}
				  			else if(closest.transform.position.x < -5)
				  			{
				  				score += 50;
				  				hittext.text = "Good";
				  				combo = 0;
				  			}
				  			else
				  			{
				  				hittext.text = "Bad";
				  				backquad.renderer.material.mainTexture = backgroundimg[3];
				  				combo = 0;
				  			}
				  				hitcleartime = timetime + 1.0f;	
				  		
				  		break;
				  	}
				  	// A wrong-color note under a right press is still removed and counted as a
				  	// Miss, resetting the combo.
				  	combo = 0;
				  	hittext.text = "Miss";
				  	backquad.renderer.material.mainTexture = backgroundimg[3];
				  	hitcleartime = timetime + 1.0f;
				  	break;
			}
		}
	}
}
