/*
 * Sets the parent's EnemiesController.tryToAvoid when an object with a CarController enters this
 * trigger and clears it when one leaves. isInTrigger stops repeat entries from setting it again,
 * but any single car leaving clears it even if another car remains.
 */
using UnityEngine;

public class ThiefCarTriggerF : MonoBehaviour 
{
	private bool isInTrigger;

	public EnemiesController me;
	void OnTriggerEnter(Collider other)
	{
		CarController cc = (CarController)other.gameObject.GetComponent("CarController");
		if (cc != null)
			if (me!=null)
				if (isInTrigger == false)
				{
					me.tryToAvoid = true;
					isInTrigger = true;
				}
	}
	void OnTriggerStay(Collider other)
	{
	
	}
	/// <summary>
	/// A car leaving clears avoidance.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.GetComponent("CarController") == null)
			return;
		if (me != null)
			me.tryToAvoid = false;
		isInTrigger = false;
	}
	
	void Start () 
	{	
		me = (EnemiesController)gameObject.transform.parent.gameObject.GetComponent(typeof(EnemiesController));
	}
}
