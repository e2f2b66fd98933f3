using System.Collections.Generic;
using UnityEngine;

// Bomb van of the limo missions (NY 8, LA 3). From the node it stands on (VanStartPos, or VanStartPos2
// for the second van; start is always VanStartPos) it chases the limo, whether it is lit or not: at each
// node it plans the A* path to goal, the node the limo last reached, and from there it drives for the
// limo's next node. Caught by the police it stops and its pointer hides; a van that reaches the limo
// blows up there and the mission is lost.
public class VanWithBombController : EnemiesController
{
	public PoliceCarController_Mission limo;
	public StreetNode start;
	public StreetNode goal;
	// How near the limo's middle the van comes when it reaches the limo (half a limo's length).
	private const float ReachDistance = 4.5f;

	void Update()
	{
		if (phys.isKinematic)
			return;
		if (!bIsActive)
		{
			phys.velocity = Vector3.zero;
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
				if (r.tag == "ptr")
					r.enabled = false;
			return;
		}
		if (Vector3.Distance(limo.transform.position, transform.position) < ReachDistance)
		{
			Explode();
			return;
		}
		if (Vector3.Distance(nextStreetNode.transform.position, transform.position) < 2f)
		{
			prevStreetNode = nextStreetNode;
			goal = (StreetNode)limo.prevStreetNode.GetComponent("StreetNode");
			List<StreetNode> path = ss_.findPath((StreetNode)prevStreetNode.GetComponent("StreetNode"), goal);
			nextStreetNode = path != null && path.Count > 1 ? path[1].gameObject : limo.nextStreetNode;
		}
		Quaternion rot = Quaternion.LookRotation(nextStreetNode.transform.position - transform.position, Vector3.up);
		phys.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * vect.z * multi);
		accelerate();
		phys.velocity = phys.rotation * vect;
	}

	void Explode()
	{
		bIsActive = false;
		GameObject fire = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), transform.position, new Quaternion());
		((ParticleSystem)fire.GetComponent("ParticleSystem")).startSize *= 20f;
		PoliceTrigger.Instance.missionObjects.Add(fire);
		PoliceTrigger.Instance.missionEnd(1.5f);
	}
}
