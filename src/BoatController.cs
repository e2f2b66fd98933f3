using UnityEngine;

// Base of the boats that follow water routes (drug smugglers, shark, drunk boat). Members only
// so far; sailing comes with its own issue.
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

	public void Start()
	{
	}

	public void accelerate()
	{
	}
}
