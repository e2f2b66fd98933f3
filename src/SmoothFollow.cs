/*
 * Connects this object's SpringJoint to the HeliControl rigidbody and eases its rotation toward
 * the helicopter's each frame. When the SpringJoint is gone it calls missionEnd once, with failed
 * guarding against repeats.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float modifier;
	PoliceTrigger pt;
	bool failed;

	// Use this for initialization
	void Start ()
	{
		target = (Transform)GameObject.Find("HeliControl").GetComponent("Transform");
		((SpringJoint)GetComponent("SpringJoint")).connectedBody = (Rigidbody)GameObject.Find("HeliControl").GetComponent("Rigidbody");

		pt = PoliceTrigger.Instance;
	}
	
	void LateUpdate ()
	{
		transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, modifier * Time.deltaTime);

		if(GetComponent<SpringJoint>() == null && !failed)
		{
			pt.missionEnd(1.0f);
			failed = true;
		}
	}

}
