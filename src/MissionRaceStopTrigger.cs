using UnityEngine;

/// <summary>
/// Race finish line. It resolves only once a single entry or none remains in cgm.list.
/// </summary>
public class MissionRaceStopTrigger: MonoBehaviour
{
	PoliceTrigger pt;

	int missionID;

	public CoastGuardManager cgm;

	// Use this for initialization
	void Start ()
	{
		pt = PoliceTrigger.Instance;

		missionID = 7;
	}
	
	void OnTriggerEnter (Collider other)
	{
		// The collider stays enabled while the race has more than one entry, so a later entry can
		// still resolve it.
		if (cgm.list.Count > 1)
			return;
		if(other.gameObject.GetComponent<PlayerController>() != null)
		{
			// The player arriving first wins mission 7. A mission police car arriving first fails
			// it.
			pt.missionComplete(missionID, 1.0f);
		}
		
		else if (other.gameObject.GetComponent<PoliceCarController_Mission>() != null)
		{
			pt.missionEnd(1.0f);
		}
		else
			return;
		
		// The trigger is disabled once the player or the police car has resolved the race.
		collider.enabled = false;
	}


}
