/*
 * When the player enters, registers itself as PoliceTrigger's missionTrigger and resolves the
 * mission id stored for the loaded level. In any other level only the registration happens.
 */
using UnityEngine;

public class MissionCompleteTrigger : MonoBehaviour
{
	PoliceTrigger pt;
	
	// Use this for initialization
	void Start ()
	{
		pt = PoliceTrigger.Instance;
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.GetComponent<PlayerController>() != null)
		{
			pt.missionTrigger = this;
			
			if(Application.loadedLevelName == "maiami_01")
			{
				pt.MissionResolve(MissionTrigger.id);
			}
			else if(Application.loadedLevelName == "NY_01")
			{
				pt.MissionResolve(MissionTrigger.id_NY);
			}
			else if(Application.loadedLevelName == "LA_01")
			{
				pt.MissionResolve(MissionTrigger.id_LA);
			}
			
		}
	}
}
