/*
 * Draws an on-screen frames-per-second readout, averaged over a configurable interval.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	float accum = 0;
	int frames = 0;
	float timeleft = 0;
	float fps;
	
	public float updateInterval = 0.5F;
	void OnGUI()
	{
		GUI.Label(new Rect(Screen.width - 220, Screen.height - 40, 200, 20), "FPS: " + fps);
	}

    void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds an instantaneous rate for each frame. For example, 30 frames of 1/60 s at timeScale
		// 1 each add 60, so the average is 60.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		// Because timeleft starts at 0, the first frame alone produces the first reading.
		if (timeleft <= 0.0)
		{
			fps = accum / frames;
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
    }
}
