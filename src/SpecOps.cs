/*
 * Runs a placement step much like GetContainer. On player entry it cuts input, shows
 * PoliceTrigger's knob wired to send GetSpecOps here, and hides renderers of ptr-tagged objects
 * within 5 units. Leaving restores input, hides the knob, drops the reference and shows those
 * renderers again. GetSpecOps plays a sound and reports missionComplete(3, 0.3f). It then clears
 * the tag, hides the renderer and particles, and marks the step completed so later entries and
 * exits do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecOps : MonoBehaviour
{
	bool bCompleted;
	PoliceTrigger pt;
	PlayerController pc;

	public GameObject knob;
	bool init = false;

	// Use this for initialization
	void Start ()
	{
		bCompleted = false;
		transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), -90);

		pt = PoliceTrigger.Instance;
	}
	
	void OnTriggerEnter (Collider other)
	{
		PlayerController tempPc = other.gameObject.GetComponent<PlayerController>();

		if(tempPc != null && !bCompleted)
		{
			tempPc.cutInput = true;

			// OnTriggerExit sets knob to null, so every re-entry takes this branch again. It
			// fetches pt.knob anew, rewires it and adds it to missionObjects once more.
			if(knob == null || !init)
			{
				if(knob == null)
				{
					knob = pt.knob;
				}

				knob.SetActive(true);
				((Knob)knob.GetComponentInChildren(typeof(Knob))).receiver = gameObject;
				((Knob)knob.GetComponentInChildren(typeof(Knob))).msg = "GetSpecOps";
				pt.missionObjects.Add(knob);

				init = true;
			}
			else
			{
				knob.SetActive(true);
			}


			GameObject[] pointersList = GameObject.FindGameObjectsWithTag("ptr");
			List<GameObject> activePointersList = new List<GameObject>(pointersList);
			
			foreach(GameObject x in activePointersList)
			{
				// Pointers are chosen by distance, within 5 units of this object, not by parenting
				// as in GetContainer.
				if(Vector3.Distance(x.transform.position, transform.position) < 5.0f)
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

	void OnTriggerExit(Collider other)
	{
		PlayerController tempPc = other.gameObject.GetComponent<PlayerController>();
		
		if(tempPc != null && !bCompleted)
		{
			tempPc.cutInput = false;
			if (knob != null)
			{
				knob.SetActive(false);
				knob = null;
			}
			
			GameObject[] pointersList = GameObject.FindGameObjectsWithTag("ptr");
			List<GameObject> activePointersList = new List<GameObject>(pointersList);
			
			foreach(GameObject x in activePointersList)
			{
				if(Vector3.Distance(x.transform.position, transform.position) < 5.0f)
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
	}

	void OnBecameVisible()
	{
		
	}
	
	void OnBecameInvisible()
	{
		
	}

	void GetSpecOps()
	{
		((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/polozenie_swat"));
		if (knob != null)
		{
			knob.SetActive(false);
		}
		
		PoliceTrigger.Instance.missionComplete(3, 0.3f);

		// The knob was only deactivated, not nulled. Because bCompleted is now set, OnTriggerExit
		// will not touch it or the pointers again.
		tag = string.Empty;
		renderer.enabled = false;
		((ParticleSystem)GetComponentInChildren(typeof(ParticleSystem))).enableEmission = false;
		bCompleted = true;
		GameObject.Find("HeliControl").GetComponent<PlayerController>().cutInput = false;
	}
}
