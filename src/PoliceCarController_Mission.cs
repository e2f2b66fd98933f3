/*
 * Moves one mission police car over the street node graph using its own Rigidbody. Start creates
 * that body, then picks speed and flags from PoliceTrigger's mission type and the loaded scene.
 * Each frame, Update runs one of two modes. Goal mode, used when bIsGoingToGoal is set or for
 * mission 4, follows a path to the goal node and triggers a mission-specific outcome on arrival.
 * Roam mode drives to random neighbouring nodes until the car is in sight at a node, which
 * switches it to goal mode. Setting bIsActive to false freezes the car permanently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoliceCarController_Mission : CarController
{
	public bool bIsInSight;
	public bool bIsGoingToGoal;
	public int pathNodeIdx;
	public List<StreetNode> pathNode = new List<StreetNode>();

	private Vector3 targetPoint;
	public AudioSource audioS;

	public StreetNode goal;
	public GameObject triggerF;
	public bool tryToAvoid;
	public int missionType;
	private PoliceTrigger pt;
	private bool firstSound;
	
	//Use this foe initialization
	private void Start()
	{
		multi = SiSProperties.Instance.policeCarMissionTurnMultiplier;
		// The Rigidbody is added at runtime. Gravity is off, Y position and all rotation are
		// frozen, and steering works by setting rotation and velocity directly.
		base.gameObject.AddComponent("Rigidbody");
		phys = (Rigidbody) base.gameObject.GetComponent("Rigidbody");
		phys.isKinematic = false;
		phys.useGravity = false;
		phys.isKinematic = false;
		phys.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation; 
		phys.angularDrag = 0.11f;
		// A random mass and a random speed and acceleration within the inherited ranges make cars
		// in one scene behave differently.
		phys.mass = UnityEngine.Random.Range(0.5f, 1.5f);
		phys.drag = 10f;
		currentVelocity = UnityEngine.Random.Range(minVelocity, maxVelocity);
		acceleration = UnityEngine.Random.Range(minAcceleration, maxAcceleration);
		bReachedNode = true;
		bIsActive = true;
		BoxCollider colider = (BoxCollider) (base.GetComponent("BoxCollider"));
		colider.enabled = true;
		bIsActive = true;
		bIsInSight = false;
		bIsGoingToGoal = false;
		if (GameObject.Find("GeneralStreetNet") != null)
		{
			ss_ = (StreetSystem) GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem");
		}
		else
		{
			// Without a GeneralStreetNet object there is no graph to drive on, so the car removes
			// itself.
			UnityEngine.Object.Destroy(this.gameObject);
		}
		pt = PoliceTrigger.Instance;
		missionType = pt.missionType;
		// The mission and scene checks are evaluated in order, and only the first match applies.
		// Several cases start the car already in goal mode, and the zero-speed cases depend on the
		// base class to build speed.
		if (missionType == 4 && Application.loadedLevelName == "maiami_01") 
		{
			currentVelocity = 0;
		} else if(missionType == 7) 
		{
			bIsInSight = true;
			bIsGoingToGoal = true;
			if(Application.loadedLevelName == "maiami_01")
			{
				currentVelocity = 6;
			} else if(Application.loadedLevelName == "NY_01" || Application.loadedLevelName == "LA_01") {
				currentVelocity = 13.5f;
			}
		} else if(missionType == 10)
		{
			bIsInSight = true;
			bIsGoingToGoal = true;
			currentVelocity = 0;
		} else if(missionType == 8 && Application.loadedLevelName == "NY_01")
		{
			bIsInSight = true;
			bIsGoingToGoal = true;
			currentVelocity = 2;
		} else if(missionType == 3 && Application.loadedLevelName == "LA_01")
		{
			currentVelocity = 20f;
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		// A kinematic body is also skipped, so other code can freeze the car by setting
		// isKinematic.
		if (!bIsActive || phys.isKinematic) return;

		if (bIsGoingToGoal || missionType == 4) 
		{
			if (Vector3.Distance(nextStreetNode.transform.position, phys.transform.position) < 2f) 
			{
				// Compares the node's GameObject with the goal's GameObject. When they match, the
				// car finishes at the goal instead of advancing.
				if (nextStreetNode.Equals(goal.gameObject)) 
				{
					if (missionType == 4) {
						pt.missionComplete(missionType, 0.3f);
					} else if(missionType == 7) {
						phys.velocity = new Vector3(0,0,0);
						bIsActive = false;
						return;
					} else if(missionType == 10) 
					{
						if(Application.loadedLevelName == "LA_01") 
						{
							// Spawns a rocket about two units ahead of and above the car, aimed at
							// the NightWolfLA clone. The temporary object only serves to compute
							// that position and is destroyed straight away.
							Vector3 npos = GameObject.Find("NightWolfLA(Clone)").transform.position;
							GameObject tmp = new GameObject();
							tmp.transform.position = transform.position;
							tmp.transform.Translate(transform.forward * 2);
							tmp.transform.Translate(transform.up * 2);
							tmp.transform.LookAt(npos);
							pt.missionObjects.Add((GameObject)UnityEngine.Object.Instantiate(Resources.Load("MissionPrefabs/Tony/RocketObjLA"),
										                                               tmp.transform.position,
										                                               transform.rotation));
							UnityEngine.Object.Destroy(tmp);
						} else 
						{
							GameObject tony = GameObject.Find("Tony(Clone)");
							if(tony != null) {
							tony.SendMessage("CompleteMission");
							}
						}
					} else if(missionType == 8 && Application.loadedLevelName == "NY_01") {
						phys.velocity = new Vector3(0,0,0);
						bIsActive = false;
					}
					
					// Every arrival at the goal ends movement, whatever the mission type.
					bIsActive = false; 
				} 
				else 
				{
					bReachedNode = true;
				}
			}
			if (bReachedNode) 
			{
				prevStreetNode = nextStreetNode;
				
				// Missions 7 and 4 follow the stored pathNode list by stepping the index. All
				// other missions recompute the path from the current node on each arrival, so
				// their index restarts at 0 and the next node is always path[1].
				if(missionType != 7 && missionType != 4 )
				{
				pathNode = ss_.findPath((StreetNode) nextStreetNode.GetComponent("StreetNode"), goal);
				pathNodeIdx = 0;
				}

				if (pathNode.Count > 1) 
				{
					nextStreetNode = pathNode[++pathNodeIdx].gameObject;
					targetPoint = nextStreetNode.transform.position;
				} 
				else 
				{
					nextStreetNode = goal.gameObject;
					targetPoint = goal.gameObject.transform.position;
				}
				bReachedNode = false;
			}

			// Normal steering is used when not avoiding or within 6 units of the node. Turn speed
			// scales with frame time, forward speed (vect.z) and multi.
			if (!tryToAvoid || Vector3.Distance(nextStreetNode.transform.position, phys.transform.position) < 6f)
			{
				tryToAvoid = false;
				targetPoint = nextStreetNode.transform.position;
				if(targetPoint != phys.transform.position)
				{
				Quaternion targetRotation = Quaternion.LookRotation(targetPoint - phys.transform.position, Vector3.up);
				phys.rotation = Quaternion.Slerp(base.transform.rotation, targetRotation, Time.deltaTime * vect.z * multi);
				}
			} 
			else 
			{
				if (distanceToCurve() > 6f)
				{
					tryToAvoid = false;
				}
				Vector3 targetNodePos = transform.position;
				float foreDistance = Vector3.Distance(gameObject.transform.position, nextStreetNode.transform.position);
				// While avoiding and more than 7.5 units from the node, the car aims at a point
				// offset by −100 in x and +100 in z from its local position. Closer than that, it
				// returns to the node.
				if (foreDistance > 7.5f) 
				{
					targetNodePos = gameObject.transform.localPosition;
					targetNodePos.x = targetNodePos.x - 100;
					targetNodePos.z = targetNodePos.z + 100;
				}
				else
				{
					targetNodePos = nextStreetNode.transform.position;
					tryToAvoid = false;
				}

				Quaternion targetRotation = Quaternion.LookRotation(targetNodePos - phys.transform.position, Vector3.up);
				phys.rotation = Quaternion.Slerp(base.transform.rotation, targetRotation, Time.deltaTime * vect.z * multi);
			}
			accelerate();
			
			// Mission 4 in the maiami_01 scene uses a fixed forward speed of 10 once in sight.
			// Other cars in sight move at three times their normal velocity.
			if (bIsInSight && Application.loadedLevelName == "maiami_01"  && missionType == 4) 
			{
				vect = new Vector3(0, 0 ,10);
				phys.velocity = phys.rotation * vect;
			} 
			else if (bIsInSight) 
			{
				phys.velocity = phys.rotation * vect * 3;
			} 
			else 
			{	
				phys.velocity = phys.rotation * vect;
			}
		} 
		else 
		{
			if (nextStreetNode == null) 
			{
				return;
			}
			// Roam mode uses a wider 2.5-unit arrival radius. A car that is in sight at a node
			// switches to goal mode and resumes next frame.
			if (Vector3.Distance(nextStreetNode.transform.position, base.transform.position) < 2.5f) 
			{
				bReachedNode = true;
				if (bIsInSight) 
				{
					bIsGoingToGoal = true;
					return;
				}
			}
			if (bReachedNode) 
			{
				prevStreetNode = nextStreetNode;
				// Picks a uniformly random neighbour, which may be the node the car just came
				// from.
				nextStreetNode = (GameObject) (((StreetNode) prevStreetNode.GetComponent("StreetNode")).neighbours[UnityEngine.Random.Range(0, ((StreetNode) prevStreetNode.GetComponent("StreetNode")).neighbours.Count)]);
				bReachedNode = false;
			}
			Vector3 targetNode = nextStreetNode.transform.position;
			Quaternion rotation = Quaternion.LookRotation(targetNode - base.transform.position, Vector3.up);
			// Roam mode uses Lerp for rotation where goal mode uses Slerp.
			phys.rotation = Quaternion.Lerp(base.transform.rotation, rotation, Time.deltaTime * vect.z * multi);
			accelerate();
			if (bIsInSight) 
			{
				phys.velocity = phys.rotation * vect * 3;
			} 
			else 
			{
				phys.velocity = phys.rotation * vect;
			}	
		}
	}

	private void OnBecameVisible() 
	{

	}
	
	private void OnBecameInvisible() 
	{

	}
	
	private void OnCollisionEnter(Collision other) 
	{
		// Only in mission 3 on LA_01: hitting another mission car stops this car for good and
		// plays one of two clips, alternating on each hit. firstSound starts false, so the second
		// clip plays first.
		if (missionType == 3 && Application.loadedLevelName == "LA_01")
		{
			if (other.gameObject.GetComponent<PoliceCarController_Mission>() != null) 
			{
				if (firstSound) 
				{
					((AudioSource) (this.GetComponent("AudioSource"))).PlayOneShot((AudioClip) 
					                                                               Resources.Load("Samples/trafienie_rakieta_1"));
				} 
				else 
				{
					((AudioSource) (this.GetComponent("AudioSource"))).PlayOneShot((AudioClip) 
					                                                               Resources.Load("Samples/trafienie_rakieta_2"));
				}
				firstSound = !firstSound;
				phys.velocity = new Vector3(0f, 0f, 0f);
				bIsActive = false;
			}
		}
	}
	
	private void OnCollisionExit(Collision other) 
	{

	}
	
	private void OnTriggerEnter(Collider other) 
	{

	}
	
	private void OnTriggerExit(Collider other) 
	{

	}
}
