using UnityEngine;

// Drives a car along the street net; civil traffic uses it as it is, suspects, police and donut
// cars derive from it. Members only so far; driving comes with its own issue.
public class CarController : MonoBehaviour
{
	public Rigidbody phys;
	public GameObject prevStreetNode;
	public GameObject nextStreetNode;
	public bool bReachedNode;
	public bool bIsActive = true;

	// Local velocity; vect.z is the forward speed.
	public Vector3 vect;
	public float multi;
	public float currentVelocity;
	public int minVelocity;
	public int maxVelocity;
	public int acceleration;
	public int minAcceleration;
	public int maxAcceleration;

	public StreetSystem ss_;
	public bool suspectInSight;
	public CrossTrigger crossTrigger;
	public bool bOnCrossRoad;
	public CarPath carPath;
	public bool dontDestroy;
	public float playSoundTime;

	public void accelerate()
	{
	}

	public float distanceToCurve()
	{
		return 0f;
	}
}
