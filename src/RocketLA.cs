/*
 * Rocket variant that homes on the NightWolfLA(Clone) object instead of the player and handles its
 * own hit. Within 1 unit of the target it plays an alternating hit sound and spawns a fire effect
 * twenty times its normal size. It then adds the effect to missionObjects, sends CompleteMission
 * to the target and destroys itself.
 */
using UnityEngine;

public class RocketLA : Rocket
{
	bool firstSound;
	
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
				// Unlike Rocket, it aims straight at the target's position with no height offset.
				Vector3 _targetPos = GameObject.Find("NightWolfLA(Clone)").transform.position;
				_targetPos -= transform.parent.position;
				Quaternion forward = Quaternion.LookRotation(_targetPos, Vector3.up);
				transform.parent.rotation = Quaternion.Slerp(transform.parent.rotation, forward, Time.deltaTime * rotationRate);
			}
		}
		
		transform.parent.Translate(transform.parent.transform.forward * Time.deltaTime * speed, Space.World);
		
		// The hit is found by distance each frame rather than by collision; the check uses this
		// object's position while movement is applied to the parent.
		if (Vector3.Distance(transform.position, GameObject.Find("NightWolfLA(Clone)").transform.position) < 1.0f)
		{
			if(firstSound)
			{
				((AudioSource)GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_1"));
			}
			else
			{
				((AudioSource)GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_2"));
			}
			
			firstSound = !firstSound;
			
			var explosion = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), transform.position, new Quaternion());
			var particles = (ParticleSystem)explosion.GetComponent("ParticleSystem");
			particles.startSize *= 20.0f;
			
			PoliceTrigger.Instance.missionObjects.Add(explosion);
			GameObject.Find("NightWolfLA(Clone)").SendMessage("CompleteMission");
			// Only this object is destroyed; the parent that carried the movement is left in
			// place.
			Destroy(gameObject);
		}
	}
	
	
	void OnBecameInvisible()
	{
	}
}
