/*
 * Runs a container pickup step. When the player's helicopter enters this trigger and the step is
 * not done, player input is cut and PoliceTrigger's shared knob is shown. The knob is given this
 * object as receiver and InstantiateContainer as its message. Renderers under ptr-tagged children
 * of this trigger are hidden. InstantiateContainer spawns a physics container above the player,
 * restores input, hides the knob, activates containerGoal and destroys this trigger. pointersOn
 * and pointersOff switch those same child pointer renderers on or off for other callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetContainer : MonoBehaviour
{
	/// <summary>
	/// Set by InstantiateContainer; while true, further trigger entries are ignored.
	/// </summary>
	bool bCompleted;

	PoliceTrigger pt;
	PlayerController pc;

	public GameObject knob;
	/// <summary>
	/// Records that the knob has been activated and added to pt.missionObjects, so later entries
	/// only reactivate it instead of registering it again.
	/// </summary>
	bool init = false;

	public GameObject containerGoal;

	// Use this for initialization
	void Start ()
	{
		bCompleted = false;

		pt = PoliceTrigger.Instance;
	}
	
	void OnTriggerEnter (Collider other)
	{

		PlayerController tempPc = other.gameObject.GetComponent<PlayerController>();
		if(tempPc != null && !bCompleted)
		{
			tempPc.cutInput = true;

			// If no knob was assigned, fall back to the one shared by PoliceTrigger.
			if(knob == null || !init)
			{
				if(knob == null)
				{
					knob = pt.knob;
				}

				knob.SetActive(true);
				pt.missionObjects.Add(knob);

				init = true;
			}
			else
			{
				knob.SetActive(true);
			}

			((Knob)knob.GetComponentInChildren(typeof(Knob))).direction = true;
			((Knob)knob.GetComponentInChildren(typeof(Knob))).receiver = gameObject;
			((Knob)knob.GetComponentInChildren(typeof(Knob))).msg= "InstantiateContainer";

			GameObject[] pointersList = GameObject.FindGameObjectsWithTag("ptr");
			List<GameObject> activePointersList = new List<GameObject>(pointersList);

			foreach(GameObject x in activePointersList)
			{
				// Only pointers that are direct children of this trigger are hidden; deeper
				// descendants tagged ptr are skipped.
				if(x.transform.parent == transform)
				{
					List<Component> actComponentsList = new List<Component>(x.GetComponentsInChildren(typeof(Renderer)));
					List<Renderer> convertedComponentsList = actComponentsList.ConvertAll(c=> (Renderer)c);
					foreach(Renderer y in convertedComponentsList)
					{
						y.enabled = false;
					}
				}
			}
		}

	}

	public void pointersOn()
	{
		GameObject[] pointersList = GameObject.FindGameObjectsWithTag("ptr");
		List<GameObject> activePointersList = new List<GameObject>(pointersList);
		
		foreach(GameObject x in activePointersList)
		{
			if(x.transform.parent == transform)
			{
				List<Component> actComponentsList = new List<Component>(x.GetComponentsInChildren(typeof(Renderer)));
				List<Renderer> convertedComponentsList = actComponentsList.ConvertAll(c=> (Renderer)c);
				foreach(Renderer y in convertedComponentsList)
				{
					y.enabled = true;
				}
			}
		}
	}

	public void pointersOff()
	{
		GameObject[] pointersList = GameObject.FindGameObjectsWithTag("ptr");
		List<GameObject> activePointersList = new List<GameObject>(pointersList);
		
		foreach(GameObject x in activePointersList)
		{
			if(x.transform.parent == transform)
			{
				List<Component> actComponentsList = new List<Component>(x.GetComponentsInChildren(typeof(Renderer)));
				List<Renderer> convertedComponentsList = actComponentsList.ConvertAll(c=> (Renderer)c);
				foreach(Renderer y in convertedComponentsList)
				{
					y.enabled = false;
				}
			}
		}
	}

	public void InstantiateContainer()
	{
		PlayerController tempPc = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");
		
		Vector3 spawnPos = tempPc.transform.position;
		// The container appears at the player's x and z, 6.5 units above this trigger's height; a
		// trigger at y 10 gives a spawn height of 16.5.
		spawnPos.y = transform.position.y + 6.5f;
		pt.missionObjects.Add(Instantiate(Resources.Load("MissionPrefabs/Containers/ContainerPhys"), spawnPos, transform.rotation));

		bCompleted = true;
		tempPc.cutInput = false;
		
		if(knob != null)
		{
			knob.SetActive(false);
			knob = null;
		}
		
		containerGoal.SetActive(true);
		containerGoal.tag = "missionObj";
		containerGoal.SendMessage("turnOffContainersTriggers");
		
		// The spawned container stays listed in pt.missionObjects after this trigger is gone.
		Destroy(gameObject);
	}

}
