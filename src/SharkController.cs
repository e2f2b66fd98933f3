/*
 * Moves a boat along random links of the street-node graph, starting from a node looked up by its
 * clone name, and reacts to the PoliceTrigger object. Start adds wake and trail effects. Update
 * steers toward nextStreetNode while the rigidbody is not kinematic. Entering the trigger speeds
 * the boat up, starts its sound once, spawns or speeds up a coast guard boat and hides its ptr
 * markers. _OnTriggerExit reverses the speed, coast guard boat and marker changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SharkController : DrugSmuglerrs 
{	
	public void Start()
	{
        // multi is set before base.Start, so a subclass that assigns it after base.Start, as
        // DrunkBoatController does, keeps its own value.
        multi = SiSProperties.Instance.sharkTurnMultiplier;
		
		base.Start();
				
		// Height and all rotation are frozen in physics; Update sets phys.rotation directly
		// instead.
		phys.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		
		bIsActive = false;
		GameObject particleEffect = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Boat_partices"));						
		particleEffect.transform.parent = transform;
		particleEffect.transform.localPosition = new Vector3(-0.05164606f, -1.079473f, -5.159509f);		
		
		// ps is the wake effect's ParticleSystem, which Update and the trigger handler switch on
		// when needed.
		ps = (ParticleSystem)particleEffect.GetComponentInChildren(typeof(ParticleSystem));
		
		
		ps.enableEmission = false;
		
		GameObject trailEffect = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Boat_trail"));						
		trailEffect.transform.parent = transform;
		
		trailEffect.transform.localPosition = new Vector3(-0.1159655f, -0.000000e+00f, -4.214026f);
		
		// The starting speed is 10, and the engine sound stays off until the first PoliceTrigger
		// entry starts it through audioInit.
		currentVelocity = 10.0f;
        AudioSource carAudio = (AudioSource)GetComponent("AudioSource");
        if (carAudio != null)
            carAudio.Stop();
		
		ps.enableEmission = true;
	}	
	
	void Update()
	{				
		if (dead)
		{            
			Vector3 velovect = phys.velocity;
			if (velovect.magnitude > 0)
			{
				phys.velocity = new Vector3();
			}
			return;
		}
				
		if (!init)
		{
		 	// The start node is looked up once by the instance's clone name; a name matching
		 	// neither case leaves both nodes unchanged.
		 	if (gameObject.name  == "DrugSmugglers(Clone)")
			{
				nextStreetNode = prevStreetNode = GameObject.Find("DragSmugglersStart");
			}
			else if (gameObject.name == "DrugSmugglers2(Clone)")
			{
				nextStreetNode = prevStreetNode = GameObject.Find("DragSmugglersStart2");
			}
			init = true;
		}
				
		if (!phys.isKinematic)
		{			
		    if ((!bIsActive)&&(ps!=null)&&(!ps.enableEmission))
				ps.enableEmission = true;
				
			
			if (bReachedNode)
			{	
				prevStreetNode = nextStreetNode;
					// Picks a random neighbour of the node just reached; integer Random.Range
					// excludes its upper bound, so for a non-empty list every returned index is
					// valid.
					nextStreetNode =	(GameObject)((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours[Random.Range(0, ((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours.Count)];


					bReachedNode = false;
			}
			
			if (Vector3.Distance(nextStreetNode.transform.position, transform.position) < 5f)
				bReachedNode = true;
			
			
			Vector3 destination = nextStreetNode.transform.position;
			Quaternion newRotation = Quaternion.LookRotation(destination - transform.position, Vector3.up);
			
			// The Lerp factor is frame time × forward speed vect.z × multi, which Lerp clamps to
			// 1, so faster boats turn harder.
			phys.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * vect.z*multi);

			accelerate();
			
			
			phys.velocity = phys.rotation * vect;
		}
	}
	
	public void OnTriggerEnter(Collider collider)
	{
        if (dead)
        {
            if (phys.velocity.magnitude != 0)
            {
                phys.velocity = new Vector3(0, 0, 0);
            }
            return;
        }
        if (collider.gameObject.GetComponent<PoliceTrigger>() != null)
        {
            if (!audioInit)
            {
                AudioSource carAudio = (AudioSource)GetComponent("AudioSource");
                if (carAudio != null)
                    carAudio.Play();
                audioInit = true;
            }
            currentVelocity = Random.Range(minVelocity, maxVelocity);
            isInTrigger = true;
            if (ps != null && !ps.enableEmission)
                ps.enableEmission = true;

            // Only the first entry spawns the coast guard boat, with mission ID 1 and this boat as
            // its target; the temporary slot object just supplies the spawn pose.
            if (missionObj == null)
            {
                GameObject spawnPoint = (GameObject)Instantiate(Resources.Load("MissionPrefabs/DrugSmugglers/CoastGuardBoatSlot_Shark"));
                missionObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/UnitPrefabs/CoastGuardBoat"), spawnPoint.transform.position, spawnPoint.transform.rotation);
                Destroy(spawnPoint);

                boat = missionObj.GetComponent<CoastGuardBoat>();
                boat.missionID = 1;
                boat.boat = gameObject;

                ((AudioSource)missionObj.GetComponent("AudioSource")).Play();

                missionObj.tag = "policeCars";
                PoliceTrigger.Instance.missionObjects.Add(missionObj);

            }
            else
            {
                // Re-entries instead send the existing coast guard boat at maxVelocity, which
                // _OnTriggerExit undoes by setting its speed to 0.
                boat.speed = maxVelocity;
            }

            HeliController hc = (HeliController)GameObject.Find("Helicopter").GetComponent("HeliController");
            hc.setDrug(gameObject);

            // Hides the renderers under each ptr-tagged object whose direct parent is this boat;
            // _OnTriggerExit shows them again.
            List<GameObject> ptrs = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
            foreach (GameObject item in ptrs)
            {
                if (item.transform.parent.gameObject == gameObject)
                {
                    List<Renderer> renderers = new List<Component>(item.GetComponentsInChildren(typeof(Renderer))).ConvertAll(c => (Renderer)c);
                    foreach (Renderer rend in renderers)
                    {
                        rend.enabled = false;
                    }
                }
            }

        }
	}
	
	public void _OnTriggerExit(Collider other)
	{	
        if (other.gameObject.GetComponent<PoliceTrigger>() == null)
        {
            return;
        }
		// Leaving sets the boat's speed to 15, not back to the starting 10.
		currentVelocity = 15;
		isInTrigger = false;
		if (missionObj != null)
			boat.speed = 0;

        List<GameObject> ptrs = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
        foreach (GameObject item in ptrs)
        {
            if (item.transform.parent.gameObject == gameObject)
            {
                List<Renderer> renderers = new List<Component>(item.GetComponentsInChildren(typeof(Renderer))).ConvertAll(c => (Renderer)c);
                foreach (Renderer rend in renderers)
                {
                    rend.enabled = true;
                }
            }
        }
	}
		
}





/// <summary>
/// Declares no members, so it behaves exactly as CoastGuardBoat.
/// </summary>
public class CoastGuardBoat_Shark : CoastGuardBoat
{
}
