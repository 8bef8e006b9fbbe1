using UnityEngine;

/// <summary>
/// Sits on the main camera of every scene and receives the fadeIn and fadeOut messages that
/// SongSelection and fadeincam send to Camera.main. It draws a full-screen overlay that fadeIn
/// takes from opaque to clear and fadeOut from clear to opaque.
/// </summary>
[System.Serializable]
public class CameraFader : MonoBehaviour {
	/// <summary>
	/// Stretched over the whole screen and tinted black with the fade's alpha.
	/// </summary>
	public Texture2D overlay;
	/// <summary>
	/// Seconds a fade takes. It must stay under the 3 s SongSelection waits after fadeOut before it
	/// loads the chart.
	/// </summary>
	public float fadetime = 2f;
	private float fromalpha = 0;
	private float toalpha = 0;
	private float fadestart;

	void fadeIn () {
		fromalpha = 1;
		toalpha = 0;
		fadestart = Time.realtimeSinceStartup;
	}

	void fadeOut () {
		fromalpha = 0;
		toalpha = 1;
		fadestart = Time.realtimeSinceStartup;
	}

	void OnGUI () {
		// Real time, not Time.time, so the fade also runs while SongScript holds timeScale at 0.
		float done = (Time.realtimeSinceStartup - fadestart) / fadetime;
		if (done > 1)
			done = 1;
		GUI.color = new Color(0, 0, 0, fromalpha + (toalpha - fromalpha) * done);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay);
	}
}
