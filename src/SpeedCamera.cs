/*
 * When the player first enters the trigger, plays the radar placement sound and reports mission 3
 * complete with 0.3f. bCompleted limits this to one report.
 */
using UnityEngine;

public class SpeedCamera : MonoBehaviour
{
	bool bCompleted;
	int missionID;
	
	// Use this for initialization
	void Start ()
	{
		missionID = 3;
		bCompleted = false;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(((PlayerController)other.GetComponent("PlayerController")) != null && !bCompleted)
		{
			((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/polozenie_radaru"));
			
			PoliceTrigger.Instance.missionComplete(missionID, 0.3f);
			bCompleted = true;
		}
	}

}
