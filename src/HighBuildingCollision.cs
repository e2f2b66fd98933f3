/*
 * Plays a looping hit sound and drives a shared particle effect while an object with a
 * PlayerController touches this one. Start finds the effect by its scene name and adds an audio
 * source that stays silent. Entering contact starts the sound and the emission, staying in contact
 * keeps the effect on the first contact point, and leaving contact stops both.
 */
using UnityEngine;

public class HighBuildingCollision : MonoBehaviour {
	public GameObject psObj;	//Particle System
	public ParticleSystem ps;

	void Start () {
		psObj = GameObject.Find("Particle System");
		ps = (ParticleSystem)psObj.GetComponent("ParticleSystem");
		gameObject.AddComponent<AudioSource>();
		audio.loop = true;
		audio.rolloffMode = AudioRolloffMode.Linear;
		audio.clip = (AudioClip)Resources.Load("HelicopterGame_helicopter_hit_wall_loop_01");
		// The clip is loaded and looped, but nothing plays until the player first collides.
		audio.Stop();
	}
		
	void OnCollisionEnter(Collision c){
		if(c.gameObject.GetComponent<PlayerController>() != null)	{	//Player??
			audio.Play();
			psObj.transform.position = c.contacts[0].point;
			// The effect faces along the surface normal, then turns 90 degrees about its own up
			// axis.
			psObj.transform.rotation = Quaternion.LookRotation(c.contacts[0].normal);
			psObj.transform.Rotate(new Vector3(0,1,0),90f);
			ps.enableEmission = true;
			if(DataFile.Instance.Vibration)
				Handheld.Vibrate();
		}
	}
	
	void OnCollisionStay(Collision c){
		if(c.gameObject.GetComponent<PlayerController>() != null)	{	//Player??
			psObj.transform.position = c.contacts[0].point;
			psObj.transform.rotation = Quaternion.LookRotation(c.contacts[0].normal);
			psObj.transform.Rotate(new Vector3(0,1,0),90f);
		}
	}
	
	void OnCollisionExit(Collision c){
		if(c.gameObject.GetComponent<PlayerController>() != null)	{	//Player??
			ps.enableEmission = false;
			audio.Stop();
		}
	}
	
}
