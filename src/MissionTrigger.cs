/*
 * On Start, loads the saved mission ids for the three levels from DataFile into static fields,
 * each defaulting to 0. When the player enters and used is false, hands itself to PoliceTrigger,
 * pauses, disables suspects, hides the radar and shows the mission screen.
 */
using UnityEngine;

public class MissionTrigger : MonoBehaviour
{
	PoliceTrigger pt;
	MissionTriggerManager mtm;

	public bool used;

	/// <summary>
	/// These ids are static, so every MissionTrigger shares them and each Start reloads them.
	/// MissionSelection and MissionCompleteTrigger read them directly.
	/// </summary>
	public static int id = 0;
	public static int id_NY;
	public static int id_LA;
	
	// Use this for initialization
	void Start ()
	{
		pt = PoliceTrigger.Instance;
		used = false;

		gameObject.tag = "missionObj";

		if(DataFile.Instance.HasKey("missionID"))
		{
			id = DataFile.Instance.LoadIntValue("missionID");
		}
		else
		{
			id = 0;
		}

		if(DataFile.Instance.HasKey("missionID_NY"))
		{
			id_NY = DataFile.Instance.LoadIntValue("missionID_NY");
		}
		else
		{
			id_NY = 0;
		}

		if(DataFile.Instance.HasKey("missionID_LA"))
		{
			id_LA = DataFile.Instance.LoadIntValue("missionID_LA");
		}
		else
		{
			id_LA = 0;
		}

		Debug.Log("Missions: [Miami]: "+id+" [NY]: "+id_NY+" [LA]: "+id_LA);
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.GetComponent<PlayerController>() != null && !used)
		{
			pt.mission = this;
			pt.bPause = true;
			pt.DisableSuspects();
			GameObject.Find("HeliControl").GetComponent<PlayerController>().radar.gameObject.SetActive(false);
			pt.ShowMissionScreen();
		}
	}

	void OnBecameVisible()
	{

	}

	void OnBecameInvisible()
	{
		
	}

}
