/*
 * Flies a homing rocket by steering and translating its parent transform. speed grows by accel per
 * second until it reaches maxVelocity. Above threshold, the parent turns toward a point 4 units
 * above the player helicopter when auto is 0, or in mission type 10 on maiami_01. The parent is
 * destroyed once the rocket leaves view.
 */
using UnityEngine;

public class Rocket : MonoBehaviour{
	
	Vector3 direction;
	public float speed;
	public float maxVelocity;
	public float threshold;
	public float accel;
	public float rotationRate;
	PlayerController pc;

	public int auto;

	// Use this for initialization
	void Start ()
	{
		pc = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");
		auto = 0;

		if(Application.loadedLevelName == "LA_01")
		{
			if(PoliceTrigger.Instance.missionType == 5)
			{
				// In LA_01 mission type 5, turning is halved and acceleration cut to 80 percent.
				rotationRate *= 0.5f;
				accel *= 0.8f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(speed < maxVelocity)
		{
			speed += accel * Time.deltaTime;
		}
		
		if(speed > threshold)
		{
			if(auto == 0 || (PoliceTrigger.Instance.missionType == 10 && Application.loadedLevelName == "maiami_01") )
			{
				Vector3 pilotPos = pc.transform.position;
				pilotPos.y += 4.0f;
				pilotPos -= transform.parent.position;
				Quaternion forward = Quaternion.LookRotation(pilotPos, Vector3.up);
				// Slerp by deltaTime times rotationRate turns gradually, so higher rates home more
				// tightly.
				transform.parent.rotation = Quaternion.Slerp(transform.parent.rotation, forward, Time.deltaTime * rotationRate);
			}
		}
		
		transform.parent.Translate(transform.parent.transform.forward * Time.deltaTime * speed, Space.World);
	}
	
	void OnBecameInvisible()
	{
		Destroy(gameObject.transform.parent.gameObject);
	}

}
