/*
 * Drives a suspect car over the street-node graph with its own Rigidbody. Start picks speed values
 * from the current city's wave table, with level- and mission-specific changes. Each frame, Update
 * has the car either head for a random neighbour node or steer away while tryToAvoid is set. When
 * the car is not in sight, it follows nodes more simply. Once cought is set, the car is hidden and
 * crash points are shown, and it is destroyed off screen. A sharp change in velocity between
 * frames scales vect down to act as braking.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemiesController : CarController
{
	
	public bool tryToAvoid;
	/// <summary>
	/// When set while in sight, the car stops driving and Update runs only the hide, crash-point
	/// and destroy steps.
	/// </summary>
	public bool cought;
	
	public bool turnBack = false;
	public float turnBackTimer;
	public bool onBridge;
	public GameObject carMesh;
	
	public GameObject trigger;
	
	public GameObject crashPoints;
	public ParticleSystem crashPointsPS;
	public Animation crashPointsAnim;
	public bool crashPlayed = false;
	public bool bPointsPickedUp = false;
	
	public float particleSpeed = 0;
	
	private PoliceTrigger policeTrigger;
	
	public float boostV = 5f;
	public float tempVelocity = 18;
	public float tempAcce = 17;
	
	/// <summary>
	/// A threshold in degrees. If the heading differs from the direction to the next node by more
	/// than this, the slower accelOutsideScreen and velocityOutsideScreen values are used.
	/// </summary>
	public float angle = 0;
	
	private int accelOutsideScreen = 1;
	private float velocityOutsideScreen = 1f;
	
	
	// brake and turn params
	private Vector3 lastVector = Vector3.zero;
	private float breakRate = 0.8f;
	private float turnDelta = 1.8f;
	
	
	/// <summary>
	/// Update never lets the in-sight car sink below this height. It is 1.3 on levels other than
	/// maiami_01 and NY_01, and 0 on those two.
	/// </summary>
	private float yLimit = 0;
	
	
	// Use this for initialization
	public void  Start ()
	{
		policeTrigger = PoliceTrigger.Instance;
		
		multi = SiSProperties.Instance.thiefCarTurnMultiplier;
		
		if(Application.loadedLevelName == "maiami_01")
			angle = 0f;
		else if(Application.loadedLevelName == "NY_01")
			angle = 0.05f;
		else
		{
			angle = 0.1f;
			yLimit = 1.3f;
		}

        breakRate = SiSProperties.Instance.suspectsBreakRate;
        turnDelta = SiSProperties.Instance.suspectsTurnDelta;
		
		// The Rigidbody is added here, so phys is valid only once Start has run. Update
		// dereferences it right away.
		gameObject.AddComponent("Rigidbody");
		phys = (Rigidbody) gameObject.GetComponent("Rigidbody");
		phys.isKinematic = false;
		phys.useGravity = false;
		
		
		phys.constraints = RigidbodyConstraints.FreezeRotationX;
		if(Application.loadedLevelName == "maiami_01")
			phys.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
		// The int overload excludes the upper bound, so the mass is 3, 4, 5 or 6.
		phys.mass = UnityEngine.Random.Range(3, 7);
		phys.drag = 2.5f;
		// With infinite angular drag, collisions cannot spin the car. Its rotation comes only from
		// the phys.rotation assignments in Update.
		phys.angularDrag = float.MaxValue;
		
		// start position
		phys.position = nextStreetNode.transform.position;
		
		// Cities past the end of the table keep the speed limits the car already has. Within the
		// table, wavesCompleted picks a row, and the last-resort entry covers waves beyond the
		// list.
		if((int)SetOfOptions.Instance.GetCurrentMap() < SiSProperties.Instance.cities.Count)	// if true - new city
		{	
			SiSProperties.CityProperty currentCity = SiSProperties.Instance.cities[(int)SetOfOptions.Instance.GetCurrentMap()];
			if(policeTrigger.wavesCompleted < currentCity.suspectWaveSpeed.Count)
			{
				// set parameters velocity from array
				int waveIndex = policeTrigger.wavesCompleted;
				minVelocity = currentCity.suspectWaveSpeed[waveIndex].minVelocity;
				maxVelocity = currentCity.suspectWaveSpeed[waveIndex].maxVelocity;
				minAcceleration = currentCity.suspectWaveSpeed[waveIndex].minAcceleration;
				maxAcceleration = currentCity.suspectWaveSpeed[waveIndex].maxAcceleration;
				accelOutsideScreen = currentCity.suspectWaveSpeed[waveIndex].outsideScreenAcceleration;
				velocityOutsideScreen = currentCity.suspectWaveSpeed[waveIndex].outsideScreenVelocity;
				boostV = currentCity.suspectWaveSpeed[waveIndex].insideSightBoost;
			}
			else
			{
				minVelocity = currentCity.suspectOutsideRangeWaveSpeed.minVelocity;
				maxVelocity = currentCity.suspectOutsideRangeWaveSpeed.maxVelocity;
				minAcceleration = currentCity.suspectOutsideRangeWaveSpeed.minAcceleration;
				maxAcceleration = currentCity.suspectOutsideRangeWaveSpeed.maxAcceleration;
				accelOutsideScreen = currentCity.suspectOutsideRangeWaveSpeed.outsideScreenAcceleration;
				velocityOutsideScreen = currentCity.suspectOutsideRangeWaveSpeed.outsideScreenVelocity;
				boostV = currentCity.suspectOutsideRangeWaveSpeed.insideSightBoost;
			}
		}
		acceleration = UnityEngine.Random.Range(minAcceleration, maxAcceleration);
		currentVelocity = UnityEngine.Random.Range(minVelocity, maxVelocity);
		
		
		// These cruise values are restored in Update whenever the heading lines up with the next
		// node.
		tempVelocity = currentVelocity;
		tempAcce = acceleration;
		// Setting this makes the first Update move on from the start node and choose a random
		// neighbour as the target.
		bReachedNode = true;	
		bIsActive = true;
		suspectInSight = true;
		
		if(SetOfOptions.Instance.GetCurrentMap() == SetOfOptions.Map.NY)
		{
			if(SetOfOptions.Instance.bonusMode)
			{
				// These additions come after tempVelocity was copied. They last only until Update
				// next sets currentVelocity from tempVelocity.
				currentVelocity += 5;
				boostV+=3;
			}
			else
			{
				currentVelocity += 3;
				boostV+=1.5f;
				
				if(policeTrigger.missionType == 4)
				{
					// In mission 4 the car starts out of sight and at rest. The not-in-sight
					// branch of Update still accelerates it toward nodes.
					suspectInSight = false;
					acceleration = 0;
					currentVelocity = 0;
				}
				else if(policeTrigger.missionType == 10)
				{
					tempVelocity += boostV;
				}
			}
			
		}
		
		((ThiefCarTriggerF)GetComponentInChildren(typeof(ThiefCarTriggerF))).enabled = false;
		
		if(GameObject.Find("GeneralStreetNet") != null)
		{
			ss_ = (StreetSystem) GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem");
		}
		
		if(policeTrigger.missionType == 10 && SetOfOptions.Instance.GetCurrentMap() == SetOfOptions.Map.NY)
		{
			// Together with the early return in the not-in-sight branch of Update, this keeps the
			// mission 10 car on NY from driving itself.
			suspectInSight = false;
		}
		
		lastVector = phys.velocity;
	}
	void Update()
	{
        if (phys.isKinematic)
            return;

        if (suspectInSight)	// in sight
        {
            if (cought)
            {
                if (policeTrigger.missionType > 0)
                {
                    List<GameObject> ptrs = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
                    foreach (GameObject ptr in ptrs)
                    {
                        // Only "ptr" objects parented directly to this car are hidden. Other
                        // tagged objects are left alone.
                        if (ptr.transform.parent.gameObject == gameObject)
                        {
                            List<Renderer> rends = new List<Component>(ptr.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c => (Renderer)c);
                            foreach (Renderer r in rends)
                            {
                                r.enabled = false;
                            }
                        }
                    }
                }
                if (carMesh != null)
                {
                    List<Component> carMeshChilds = new List<Component>(carMesh.GetComponentsInChildren(typeof(Transform)));
                    if (carMeshChilds.Count > 0)
                    {
                        List<Transform> carMeshTransforms = carMeshChilds.ConvertAll<Transform>(c => (Transform)c);
                        foreach (Transform t in carMeshTransforms)
                        {
                            if (t.gameObject.name == "thief_car_red")
                            {
                                ((MeshRenderer)t.GetComponent("MeshRenderer")).enabled = false;
                                break;
                            }
                        }
                    }
                }
                // Crash points appear once, and only in mission 0 outside bonus mode. With a
                // mission above 0 outside bonus mode, nothing here sets crashPlayed, so this
                // branch alone never destroys the car.
                if (!bPointsPickedUp && !SetOfOptions.Instance.bonusMode && policeTrigger.missionType == 0)
                {
                    if (!crashPlayed)
                    {
                        crashPoints = GameObject.Find("crash_points");
                        ((CrashPoints)crashPoints.GetComponent("CrashPoints")).activatePoints(transform.position, transform.rotation);
                        crashPlayed = true;
                    }
                }
                if (SetOfOptions.Instance.bonusMode)
                    crashPlayed = true;

                if (crashPlayed && !renderer.isVisible)
                {
                    Destroy(gameObject);
                }

                return;
            }

            if (bReachedNode)
            {
                prevStreetNode = nextStreetNode;
                // The int Random.Range excludes Count, so any index into neighbours can be drawn,
                // including a step back to prevStreetNode.
                nextStreetNode = (GameObject)((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours[UnityEngine.Random.Range(0, ((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours.Count)];
                bReachedNode = false;
            }

            // When a node comes within 2 units it counts as reached, and the frame ends without
            // steering or braking. The next frame picks the following node.
            if (Vector3.Distance(nextStreetNode.transform.position, phys.transform.position) < 2.0f)
            {
                bReachedNode = true;
                return;
            }
            else
            {

                // Avoidance ends when the car comes within 6 units of the node, and normal
                // steering takes over.
                if (!tryToAvoid || Vector3.Distance(nextStreetNode.transform.position, phys.transform.position) < 6.0f)
                {
                    tryToAvoid = false;
                    Vector3 target = nextStreetNode.transform.position;
                    if (Vector3.Angle(target, phys.transform.position) != 0)
                    {
                        Quaternion targetRot = Quaternion.LookRotation(target - phys.transform.position, Vector3.up);
                        // With angle 0 (maiami_01), any misalignment at all switches to the slower
                        // turn values. With 0.1, only turns sharper than a tenth of a degree do.
                        if (Quaternion.Angle(transform.rotation, targetRot) > angle)
                        {
                            acceleration = accelOutsideScreen;
                            currentVelocity = velocityOutsideScreen;
                        }
                        else
                        {
                            currentVelocity = tempVelocity;
                            acceleration = (int)tempAcce;
                        }
                        // The turn step scales with forward speed vect.z and multi, so faster cars
                        // turn more per frame.
                        phys.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * vect.z * multi);
                    }

                    accelerate();
                    // vect is a local-space velocity: rotating it by the body's rotation gives
                    // world velocity, with z pointing forward.
                    phys.velocity = (phys.rotation * vect);

                }
                else
                {
                    // The flag is cleared here, but this frame still runs the avoidance steering
                    // below.
                    if (distanceToCurve() > 6.0f)
                    {
                        tryToAvoid = false;

                    }
                    Vector3 target = transform.position;
                    // Beyond 7.5 units from the node, the car aims at a point offset by 100 units
                    // on x and z. Nearer than that, it heads back to the node and avoidance ends.
                    if (Vector3.Distance(gameObject.transform.position, nextStreetNode.transform.position) > 7.5f)
                    {
                        target = gameObject.transform.localPosition;
                        target.x -= 100;
                        target.z += 100;
                    }
                    else
                    {
                        target = nextStreetNode.transform.position;
                        tryToAvoid = false;
                    }
                    Quaternion targetRot = Quaternion.LookRotation(target - phys.transform.position, Vector3.up);
                    // The turn runs at 5% of the normal rate, and accelerate is not called, so
                    // vect keeps its current size while avoiding.
                    phys.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * vect.z * multi * 0.05f);

                    phys.velocity = (phys.rotation * vect);
                }

                if (transform.position.y < yLimit)
                {
                    transform.position = new Vector3(transform.position.x, yLimit, transform.position.z);
                }
            }
        }
		else	// not in sight
		{
            if (phys.isKinematic)
                return;
			if(!bIsActive)
				return;
			
			
			if(policeTrigger.missionType == 10 && Application.loadedLevelName =="NY_01")
				return;
			
			if(bReachedNode)
			{
				prevStreetNode = nextStreetNode;
				nextStreetNode = (GameObject)((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours[UnityEngine.Random.Range(0, ((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours.Count)];
				bReachedNode = false;
			}			
			
			// Out of sight, the reach radius is 2.5 instead of 2, and the frame carries on
			// steering even after a node is reached.
			if(Vector3.Distance(nextStreetNode.transform.position, transform.position) < 2.5f)
			{
				bReachedNode = true;
			}
			
			Vector3 target = nextStreetNode.transform.position;
			Quaternion targetRot = Quaternion.LookRotation(target - transform.position, Vector3.up);
			// Here Lerp is used with no angle check, so the speed values stay as they are while
			// turning.
			phys.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * vect.z * multi);
			
			accelerate();
			phys.velocity = (phys.rotation * vect);
        }
		
		// This works as braking on sharp changes. With a turnDelta of 1.8, a velocity going from
		// (10,0,0) to (8,0,2) differs by about 2.83, so vect is scaled by breakRate. Frames that
		// returned early skip this step and leave lastVector unchanged.
		if((lastVector - phys.velocity).magnitude > turnDelta)
		{
			vect *= breakRate;
		}
		lastVector = phys.velocity;
	}
	
	void LateUpdate()
	{
		
	}


    void OnBecameVisible()
    {
        ThiefCarTriggerF script = (ThiefCarTriggerF) GetComponentInChildren(typeof(ThiefCarTriggerF));
        if (script != null)
        {
            script.enabled = true;
        }
    }

    void OnBecameInvisible()
    {
        ThiefCarTriggerF script = (ThiefCarTriggerF) GetComponentInChildren(typeof(ThiefCarTriggerF));
        if (script != null)
        {
            script.enabled = false;
        }
    }
	
	public void setVZ()
	{
		// The new speed is also stored in tempVelocity, so the restore on an aligned heading keeps
		// the boost rather than dropping it.
		currentVelocity = UnityEngine.Random.Range(minVelocity, maxVelocity) + boostV;
		tempVelocity = currentVelocity;
	}
	
	void OnCollisionEnter(Collision other)
	{
		// In mission 10 on NY, touching any PoliceCarController completes the mission. Collisions
		// do nothing in other cases.
		if(policeTrigger.missionType == 10 && SetOfOptions.Instance.GetCurrentMap() == SetOfOptions.Map.NY)
		{
			if((PoliceCarController)other.gameObject.GetComponent("PoliceCarController") != null)
				policeTrigger.missionComplete(10, 1);
		}
	}
	
	void OnCollisionExit(Collision other)
	{
		
	}
}
