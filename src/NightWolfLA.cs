/*
 * Reacts when a Rocket hits this object. It plays one of two hit sounds in turn and spawns a fire
 * effect ten times its normal size at the first contact point. The effect is added to
 * missionObjects, the rocket is destroyed and CompleteMission is sent to the NightWolfLA(Clone)
 * object.
 */
using UnityEngine;

public class NightWolfLA : MonoBehaviour
{
	bool firstSound;

	void OnCollisionEnter(Collision collision)
	{

		Rocket rocket = (Rocket)collision.gameObject.GetComponent("Rocket");
		
		if(rocket != null)
		{
			if(firstSound)
			{
				((AudioSource)GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_1"));
			}
			else
			{
				((AudioSource)GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_2"));
			}
			
			// firstSound starts false, so the first hit plays the second clip, and the clips then
			// alternate.
			firstSound = !firstSound;

			var explosion = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), collision.contacts[0].point, new Quaternion());
			var particles = (ParticleSystem)explosion.GetComponent("ParticleSystem");
			particles.startSize *= 10.0f;

			PoliceTrigger.Instance.missionObjects.Add(explosion);

			Destroy(collision.gameObject);

			GameObject nightWolf = GameObject.Find("NightWolfLA(Clone)");

			if(nightWolf != null)
			{
				nightWolf.SendMessage("CompleteMission");
			}
		}
		
	}
}
