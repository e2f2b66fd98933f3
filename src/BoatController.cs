using UnityEngine;

// Base of the boats that follow water routes (drug smugglers, shark, drunk boat): a body without
// gravity whose forward speed vect.z builds up toward currentVelocity; the subclasses steer it
// from node to node and set phys.velocity from vect.
public class BoatController : MonoBehaviour
{
	public Rigidbody phys;
	public GameObject prevStreetNode;
	public GameObject nextStreetNode;
	public bool bReachedNode;
	public bool bIsActive;
	public Vector3 vect;
	public float multi;
	public float currentVelocity;
	public float minVelocity;
	public float maxVelocity;
	public float acceleration;

	public void Start()
	{
		phys = (Rigidbody)GetComponent("Rigidbody");
		if (phys == null)
			phys = (Rigidbody)gameObject.AddComponent("Rigidbody");
		phys.useGravity = false;
		phys.isKinematic = false;
	}

	// Speeds up or slows down toward currentVelocity by acceleration per second.
	public void accelerate()
	{
		vect.z = Mathf.MoveTowards(vect.z, currentVelocity, acceleration * Time.deltaTime);
	}
}
