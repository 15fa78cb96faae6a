/*
 * Measures frame rate by averaging one sample per frame, timeScale divided by deltaTime, over each
 * updateInterval of scaled time. It passes the average to ShowFPS, which subclasses override to
 * show it. Example: at timeScale 1 and deltaTime 0.02, every sample is 50, and after about 25
 * frames (0.5 s) the reported value is 50.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	[SerializeField]
	private float updateInterval = 0.5f;

	private float accum = 0;
	private int frames  = 0;
	private float timeleft;

	protected virtual void Start()
	{
		timeleft = updateInterval;
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// A frame with zero deltaTime, as when paused, adds a zero sample but still counts as a
		// frame.
		accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
		++frames;

		if (timeleft <= 0.0)
		{
			float fps = accum / frames;
			ShowFPS(fps);

			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	protected virtual void ShowFPS(float fps) { }
}
