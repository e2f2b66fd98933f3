/*
 * Plays a slow-motion wave-complete effect. activate swaps in the slow-motion engine loop, halves
 * Time.timeScale and plays the new-wave sound. Update then moves through stages: xPos eases toward
 * 0.5, pauses 0.1 s in real time, then eases toward 1.3 while the engine volume drops and time
 * speeds back up. The last stage restores the original engine clip and removes this component.
 */
using UnityEngine;

public class WaveComplete : MonoBehaviour
{
	public bool activated=false;
    public bool activated2=false;
    public bool end=false;
    public bool _break=false;
    public float time;
    public float xPos=0.0f;
    /// <summary>
    /// Engine clip saved in activate and restored at the end.
    /// </summary>
    AudioClip clip;
    AudioClip waveCompleteClip = new AudioClip();
    Vector3 tempPos = Vector3.zero;
    public float halfPos=0.5f;
    /// <summary>
    /// Real time at the last LateUpdate, used to speed time back up regardless of the slowed
    /// deltaTime.
    /// </summary>
    float lastTime;

    private void Update()
    {
        if(activated)
        {
            // Each frame closes 7 × deltaTime of the gap. At 60 fps with half speed, that is about
            // 5.8 %, so reaching within 0.01 of 0.5 takes about 65 frames.
            xPos=Mathf.Lerp(xPos, halfPos, 7.0f*Time.deltaTime);
            tempPos.x=xPos;
            if(halfPos-xPos<0.01)
            {
                activated=false;
                _break=true;
                // Recorded in real time because the game clock runs at half speed.
                time=Time.realtimeSinceStartup;
            }
        }
        else if(activated2)
        {
            xPos=Mathf.Lerp(xPos, halfPos, 7.0f*Time.deltaTime);
            (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).volume=Mathf.Lerp((GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).volume, 0.1f, Time.deltaTime*5.0f);
            // Example: at 60 fps real time, each frame moves timeScale about 8 % closer to 1.
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1.0f, 5.0f*(Time.realtimeSinceStartup-lastTime));
            tempPos.x=xPos;
            if(halfPos-xPos<0.01)
            {
                activated2=false;
                end=true;
            }
        }
        else if(_break)
        {
            // Waits 0.1 s in real time at the halfway point, then targets 1.3.
            if(Time.realtimeSinceStartup-time>0.1f)
            {
                halfPos=1.3f;
                _break=false;
                activated2=true;
            }
        }

        else if(end)
        {
            (GameObject.Find("Main Camera").GetComponent("HeliCamera") as HeliCamera).slowMoAnimEnd();
            activated=false;
            activated2=false;
            _break=false;
            end=false;
            halfPos=0.5f;
            xPos=0.0f;

            (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).clip = clip;
            (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).volume=0.1f;
            (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).Play();
            // Removes only this component, after the clip and volume have been restored.
            Destroy(this);
        }
       
    }
	
    void LateUpdate()
    {
        // Recorded after Update, so the next Update's difference is one frame of real time.
        lastTime=Time.realtimeSinceStartup;
    }
    public void activate()
    {
        (GameObject.Find("Main Camera").GetComponent("HeliCamera") as HeliCamera).slowMoAnim();
        clip = (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).clip;
        (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).clip = (AudioClip)Resources.Load("HelicopterGame_helicopter_engine_02_slow_motion_loop");
        (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).volume = 0.7f;
        (GameObject.Find("HelicopterSound").GetComponent("AudioSource") as AudioSource).Play();
		// Halves game speed until the second stage eases it back toward 1.
		Time.timeScale = 0.5f;
        activated=true;
        (GameObject.Find("CounterSound2").GetComponent("AudioSource") as AudioSource).volume = 1.0f;
        (GameObject.Find("CounterSound2").GetComponent("AudioSource") as AudioSource).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_new_wave_01"));
    }
	


}
