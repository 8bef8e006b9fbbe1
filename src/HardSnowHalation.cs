/*
 * Plays one rhythm level from fixed tables of blue and red note times: Update spawns each note
 * shortly before its time, and checkhit grades the leftmost note tagged Player when the player
 * presses left (blue) or right (red). Start records a clock origin and starts the audio five
 * seconds later, and every timing test reads that same clock through timetime. Update also
 * refreshes the score and combo labels, flips the background every swaptime seconds and, past
 * endtime, stops the audio and turns on the clear screen drawn by OnGUI. A Miss or Bad background
 * set in checkhit stays only until the next swap in Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HardSnowHalation : MonoBehaviour
{		
	//音樂及背景
	public AudioClip sound;
	/// <summary>
	/// Times in seconds on the timetime clock; spawning checks only the entry at current, so the
	/// values must remain in ascending order.
	/// </summary>
	private float[] bluenotet = new float[] {5.710279f, 6.820245f, 8.244978f, 9.603444f, 11.07788f, 11.39264f, 12.40321f, 12.75111f, 13.76168f, 14.59001f, 14.88821f, 15.23611f, 17.93648f, 18.41691f, 19.16241f, 19.92448f, 20.66998f, 21.53144f, 21.66398f, 22.34321f, 22.79051f, 23.15498f, 23.88391f, 24.66254f, 25.40804f, 26.17011f, 28.30723f, 28.47288f, 29.10241f, 29.61598f, 30.52714f, 30.87504f, 31.81935f, 32.15068f, 33.21095f, 33.54228f, 34.60254f, 35.14925f, 35.99414f, 36.73964f, 37.43544f, 37.76678f, 38.77734f, 39.09211f, 40.18551f, 40.88131f, 41.85875f, 42.42201f, 42.95214f, 43.94614f, 44.47628f, 44.79105f, 45.70221f, 46.05011f, 47.06075f, 47.37544f, 48.41915f, 48.76704f, 49.84388f, 50.17521f, 51.23548f, 51.53368f, 52.59394f, 52.92528f, 53.88615f, 54.26718f, 55.54281f, 55.94041f, 56.27174f, 56.42085f, 56.76875f, 57.49768f, 58.06094f, 58.92241f, 59.60164f, 60.13178f, 60.46311f, 60.61221f, 61.63934f, 61.80501f, 62.36828f, 63.08065f, 63.56108f, 64.43911f, 65.13491f, 65.48281f, 65.86385f, 66.21175f, 67.02351f, 67.37141f, 67.88499f, 68.56421f, 69.27658f, 69.95581f, 70.66818f, 71.16518f, 71.67874f, 72.68931f, 73.02065f, 74.06435f, 74.42881f, 75.48907f, 75.83698f, 76.88068f, 77.24515f, 77.95751f, 78.47108f, 78.98464f, 79.33254f, 80.37624f, 80.69101f, 81.38681f, 81.76785f, 82.23171f, 82.72871f, 82.94408f, 83.59018f, 84.18658f, 84.53448f, 84.93208f, 85.09775f, 85.84325f, 86.40651f, 87.00291f, 87.64901f, 87.99691f, 88.36138f, 90.06774f, 90.38251f, 91.37651f, 91.75755f, 92.80125f, 93.13258f, 94.19285f, 94.50761f, 95.56788f, 95.89921f, 96.97604f, 97.34051f, 98.38421f, 98.69898f, 99.74268f, 100.074f };	
	/// <summary>
	/// Red times, consumed in order through rcurrent under the same ascending rule.
	/// </summary>
	private float[] rednotet = new float[] {11.72398f, 12.08845f, 13.03274f, 13.41378f, 14.45748f, 14.75568f, 15.10358f, 16.51175f, 18.28438f, 19.02988f, 19.65941f, 20.25581f, 21.01788f, 21.13384f, 21.86278f, 22.6746f, 22.98931f, 23.73481f, 24.33121f, 25.17611f, 25.80564f, 27.54515f, 27.69424f, 29.45031f, 30.19581f, 31.17325f, 31.50458f, 32.48201f, 32.82991f, 33.87361f, 34.20494f, 34.96701f, 35.54684f, 36.37518f, 37.05441f, 38.11468f, 38.42944f, 39.44001f, 39.77134f, 41.47771f, 42.04098f, 42.58768f, 43.66451f, 44.11181f, 44.62538f, 45.28804f, 46.36488f, 46.67965f, 47.65708f, 48.00498f, 49.13151f, 49.47941f, 50.52311f, 50.87101f, 51.89814f, 52.24604f, 53.20691f, 53.55481f, 54.63165f, 55.01268f, 55.39371f, 55.77475f, 57.10008f, 57.84558f, 58.62421f, 59.27031f, 59.94955f, 60.92698f, 61.30801f, 61.98724f, 62.69961f, 63.41198f, 63.99181f, 64.75388f, 64.91955f, 65.64848f, 66.55965f, 66.89098f, 68.23288f, 68.92868f, 69.62448f, 70.28715f, 71.01608f, 72.01008f, 72.34141f, 73.36855f, 73.71645f, 74.82641f, 75.15775f, 76.15174f, 76.51621f, 77.65931f, 78.10661f, 79.66388f, 79.99521f, 80.80698f, 82.08261f, 82.41395f, 83.20914f, 83.75584f, 85.27998f, 85.46221f, 86.25741f, 86.771f, 87.31768f, 88.67615f, 89.25598f, 89.40508f, 89.57075f, 89.75298f, 90.73041f, 91.04518f, 92.12201f, 92.45335f, 93.46391f, 93.79524f, 94.87208f, 95.21998f, 96.26368f, 96.59501f, 97.65528f, 98.00318f, 99.04688f, 99.39478f, 100.2728f, 100.4882f };	
	public GameObject bluenote;
	public GameObject rednote;
	//成功結束的時間點
	private float endtime = 101.1f;
	
	//個別關卡須修改
	//音符碰撞到毀滅的判定線與該判定線距離，數值必為正數
	public float minus;
	//音樂的 note陣列順序 依第一次note出現為0, 每次新增一個note陣列+1
	private int current = 0;
	/// <summary>
	/// Index of the next red note to spawn; spawning of red stops once it equals the array length.
	/// </summary>
	private int rcurrent = 0;
	//音符移動速度，建議值4~6
	public int speed;
	
	//轉換背景及時間
	public GameObject backquad;
	/// <summary>
	/// Needs at least four textures: 0 and 1 alternate during play, 2 is the clear image and 3
	/// marks a Miss or Bad.
	/// </summary>
	public Texture[] backgroundimg;
	/// <summary>
	/// Interval for background swaps; set to 999 after endtime so the clear image stays.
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
	/// timetime value after which hittext is emptied; every grade pushes it one second past the
	/// current time.
	/// </summary>
	private float hitcleartime;
	/// <summary>
	/// Measured from Start, so the five-second wait before the audio is included in note times and
	/// endtime.
	/// </summary>
	private float timetime;
	private GameObject closest;
	private int score;
	/// <summary>
	/// Turned on by Update on each frame past endtime; OnGUI shows the clear box and retry button
	/// only while it is set.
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
				// Centered by integer division; with a 1280×720 screen, w 300 and h 150 the box's
				// corner is (490, 285).
				Rect center = new Rect((Screen.width - w) / 2 , (Screen.height - h) / 2, w, h); 
				GUI.Box (center, "CLEAR! \n Score: \n " + ScoreTxt.text, StyleBig);
				// The button lines up with the box's left edge, 100 pixels below its top, at a
				// fixed 100×50 size.
				if(GUI.Button(new Rect((Screen.width-w)/2, (Screen.height-h)/2+100, 100, 50), "重新挑战", StyleBig))
					{
							Application.LoadLevel(1);
						 	GUIEnabled=false;
					 }
			}
	}
	
	//開始撥放音樂
	IEnumerator Start () {
		// Taken before the wait, so the audio starts with timetime already near 5.
		starttime = Time.time;	//音樂撥放初始時間
		yield return new WaitForSeconds(5);	//開始倒數
		audio.Play();	//音樂開始撥放

	}
	
	//每一Frame 更新
	void Update () {
		// Time.time follows Time.timeScale, so a time scale of 0 freezes this value and with it
		// spawning and grading by time.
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
			// Repeated on every frame after endtime, which keeps the clear image in place.
			backquad.renderer.material.mainTexture = backgroundimg[2];
			// The next swap moves nextswap about 999 seconds ahead, so the alternating images can
			// replace the clear image for at most one frame.
			swaptime = 999;
			audio.Stop();
			GUIEnabled = true;
		}

		//每隔swaptime秒，轉換背景影像
		if(timetime>nextswap)
		{
			// With nextswap starting at 0, the very first frame shows image 1; then 1 and 0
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
		// Any touch beginning this frame sets the time scale to 1, like the click or left arrow
		// above.
		for (int i = 0; i < Input.touchCount; ++i) {
		        if (Input.GetTouch(i).phase == TouchPhase.Began) {
		            Time.timeScale = 1;
		          }
		      }

		//blue音符產生
		if(current < bluenotet.Length && timetime>(bluenotet[current]-minus))
		{
			// The check runs once per frame, so at most one note of each color spawns per frame
			// even if several times have passed.
			current++;
			// Notes start at x 10, y 3.5. Example: with speed 4 and minus 2, the first blue note
			// appears after timetime 3.710279 and, if its velocity stays -4, is at x 2 at
			// 5.710279.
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
				// Stops after one miss per frame, skipping the press check for that frame; because
				// of the sort, no later note can be past -7 if the first is not.
				break;
			}
			// Holds the first, leftmost note; with no press the loop finishes without any effect.
			if( closest == null)
				closest = go;
		    
		     if( Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow))                   //hit blue
				  {
				  	// The press destroys the leftmost note regardless of color or distance; its
				  	// name and position stay readable for the rest of this frame because Destroy
				  	// is deferred.
				  	Destroy(closest.gameObject); 
				  	AudioSource.PlayClipAtPoint(sound, transform.position); 
				  	combo++;                //combo數 + 1
				  	if(closest.name=="bluenote(Clone)")                            //刪除最接近判定區音符
				  	{
				  		
				  			// Graded after combo was raised: x below -6.5 is Good (50), -6.5 to
				  			// below -5.5 Perfect (100), -5.5 to below -5 Good (50), otherwise Bad
				  			// with no points. Only Perfect keeps the combo gain; x -5.8 is
				  			// Perfect.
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
				  				// Any x of -5 or more ends here, including a note just spawned
				  				// near x 10.
				  				hittext.text = "Bad";
				  				backquad.renderer.material.mainTexture = backgroundimg[3];
				  				combo = 0;
				  			}
				  				// The grade, like a Miss, stays on screen for one second.
				  				hitcleartime = timetime + 1.0f;	
				  		
				  		// One press grades one note and ends the loop.
				  		break;
				  	}
				  	// The leftmost note was not blue; it is gone already and the combo falls to 0
				  	// as a Miss.
				  	combo = 0;
				  	hittext.text = "Miss";
				  	backquad.renderer.material.mainTexture = backgroundimg[3];
				  	hitcleartime = timetime + 1.0f;
				  	break;
				  }
				  // Reached only when no left press happened, since the left branch breaks on
				  // every path; with both pressed, only the left is judged.
				  if( Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.RightArrow))              //hit red
				  {
				  		AudioSource.PlayClipAtPoint(sound, transform.position);
				  		
				  			Destroy(closest.gameObject); 
				  			combo++;
				  		
				  		// Mirrors the blue grading, matched against the red clone name for the
				  		// right mouse button or right arrow.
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
				  	// A right press on a non-red note destroys it and scores a Miss with the combo
				  	// reset.
				  	combo = 0;
				  	hittext.text = "Miss";
				  	backquad.renderer.material.mainTexture = backgroundimg[3];
				  	hitcleartime = timetime + 1.0f;
				  	break;
			}
		}
	}
}
