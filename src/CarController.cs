using UnityEngine;

// Drives a car along the street net; civil traffic uses it as it is, suspects, police and donut
// cars derive from it and hide the messages below with their own. A civil car (spawned with
// bIsActive false) starts once the helicopter comes near, drives from node to node on a random
// neighbour, keeps to the pace of the car ahead on its stretch (StreetNode.checkCarsVelocity) and
// waits at a red crossing in the crossing's queue.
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
	// Civil car speeds; the subclasses set their own.
	public int minVelocity = 6;
	public int maxVelocity = 12;
	public int acceleration;
	public int minAcceleration = 4;
	public int maxAcceleration = 8;

	public StreetSystem ss_;
	public bool suspectInSight;
	public CrossTrigger crossTrigger;
	public bool bOnCrossRoad;
	public CarPath carPath;
	public bool dontDestroy;
	public float playSoundTime;

	// Moves the forward speed towards currentVelocity by acceleration per second, up or down.
	public void accelerate()
	{
		vect.z = Mathf.MoveTowards(vect.z, currentVelocity, acceleration * Time.deltaTime);
	}

	// Distance from the car to the road line through prevStreetNode and nextStreetNode.
	public float distanceToCurve()
	{
		Vector3 a = prevStreetNode.transform.position;
		Vector3 road = (nextStreetNode.transform.position - a).normalized;
		return Vector3.Cross(road, transform.position - a).magnitude;
	}

	void Start()
	{
		gameObject.AddComponent("Rigidbody");
		phys = (Rigidbody)GetComponent("Rigidbody");
		phys.useGravity = false;
		phys.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		if (Application.loadedLevelName == "maiami_01")
			phys.constraints |= RigidbodyConstraints.FreezePositionY;
		multi = SiSProperties.Instance.donutCarTurnMultiplier;
		currentVelocity = Random.Range(minVelocity, maxVelocity);
		acceleration = Random.Range(minAcceleration, maxAcceleration);
		collider.enabled = bIsActive;
	}

	void Update()
	{
		if (phys.isKinematic)
			return;
		// Traffic stays parked at its node, out of play (colliding with nothing), until the
		// helicopter first comes within StreetNode.properDist of it.
		StreetNode node = (StreetNode)nextStreetNode.GetComponent("StreetNode");
		if (!bIsActive)
		{
			collider.enabled = bIsActive = GameObject.Find("Helicopter") != null && !node.properDist();
			return;
		}
		if (bOnCrossRoad)
		{
			if (!crossTrigger.queue.Contains(this))
				crossTrigger.queue.Add(this);
			vect.z = 0f;
			phys.velocity = Vector3.zero;
			return;
		}
		if (bReachedNode)
		{
			bReachedNode = false;
			prevStreetNode = nextStreetNode;
			int k = Random.Range(0, node.neighbours.Count);
			nextStreetNode = (GameObject)node.neighbours[k];
			if (carPath != null)
				carPath.cars.Remove(this);
			carPath = k < node.Paths.Count ? node.Paths[k] : null;
			if (carPath != null)
				carPath.cars.Add(this);
		}
		// The cars on the stretches leaving a node are compared at most twice a second.
		node = (StreetNode)prevStreetNode.GetComponent("StreetNode");
		if (Time.realtimeSinceStartup - node.checkTime > 0.5f)
		{
			node.checkTime = Time.realtimeSinceStartup;
			node.checkCarsVelocity();
		}
		if (Vector3.Distance(nextStreetNode.transform.position, transform.position) < 2.5f)
			bReachedNode = true;
		Quaternion rot = Quaternion.LookRotation(nextStreetNode.transform.position - transform.position, Vector3.up);
		phys.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * vect.z * multi);
		accelerate();
		phys.velocity = phys.rotation * vect;
	}

	// A car that is hit sounds its horn.
	void OnCollisionEnter(Collision collision)
	{
		if (bIsActive && !audio.isPlaying && collision.gameObject.GetComponent("CarController") != null)
			audio.Play();
	}
}
