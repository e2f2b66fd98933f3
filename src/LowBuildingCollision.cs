/*
 * Trigger volume that lifts the player. Entry sets the player's target height to this object's
 * height, and exit restores its originalHeight, both at vertical speed 7.5. Emission is switched
 * on entry and off on exit, unless Start turned particles off for this level name or fast quality.
 */
using UnityEngine;

public class LowBuildingCollision : MonoBehaviour {
	public ParticleSystem ps;
	public float height = 15f;
	public bool particleEnabled = true;
		
	void OnTriggerEnter(Collider other){
		PlayerController pc = other.gameObject.GetComponent<PlayerController>();
		if(pc != null) {
			pc.verticalSpeed = 7.5f;
			pc.currentHeight = height;
		}
		
		// Emission follows any collider entering, not only the player.
		if(particleEnabled)
			ps.enableEmission = true;
	}
	
	void OnTriggerExit(Collider other){
		PlayerController pc = (PlayerController)other.gameObject.GetComponent("PlayerController");
		if(pc != null) {
			pc.verticalSpeed = 7.5f; 
			pc.currentHeight = pc.originalHeight;
		}
		if(particleEnabled)
			ps.enableEmission = false;
	}
	
	void Start () {
		if(Application.loadedLevelName == "NY_01" || QualityManager.Instance.CurrentQuality == QualityType.Fast)
			particleEnabled = false;
		if(ps != null)
			ps.enableEmission = false;
	}
}
