/*
 * Holds a list of mission triggers. DisableTriggers removes them by destroying this whole object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionTriggerManager : MonoBehaviour
{
	public List<MissionTrigger> missionTriggersList;

	// Use this for initialization
	void Start ()
	{
	}

	public void DisableTriggers()
	{
		Destroy(gameObject);
	}
}
