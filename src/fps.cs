using UnityEngine;

[System.Serializable]
public class fps : MonoBehaviour {
	
	public float updateInterval = 0.5f;
	/// <summary>
	/// accum holds a sum of per-frame rates, and the shown value is their mean over the interval.
	/// </summary>
	private float accum=0; // FPS accumulated over the interval
	private int frames=0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	public virtual void Start () {
	
	
	
		Application.targetFrameRate = 30;

		// Without a GUIText component there is nowhere to show the value, so the script disables
		// itself.
		if( !GetComponent(typeof(GUIText)) ) {
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}

	public virtual void Update () {
		// Interval ended - update GUI text and start new interval
		timeleft -= Time.deltaTime;
		// Dividing by timeScale keeps the shown rate in real frames, even when time is slowed.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if( timeleft <= 0.0 ) {
			// display two fractional digits (f2 format)
			guiText.text = (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
