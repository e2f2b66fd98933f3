/*
 * Drives a boat along random links of the street-node graph; when it reaches a node with no
 * neighbours, it blows up and ends the mission. Start reuses SharkController's setup, then
 * overrides the turn multiplier and speed. Update steers toward nextStreetNode while the rigidbody
 * is not kinematic. OnTriggerEnter handles the PoliceTrigger object much as SharkController does,
 * but with its own mission ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrunkBoatController : SharkController 
{	
	void Start()
	{
		// base.Start assigns multi and currentVelocity itself, so these assignments must follow it
		// to take effect.
		base.Start();
        multi = SiSProperties.Instance.drunkBoatTurnMultiplier;

        currentVelocity = 35;
        AudioSource carAudio = (AudioSource)GetComponent("AudioSource");
        if (carAudio != null)
            carAudio.Play();
	}
	
    /// <summary>
    /// Chooses which of two explosion clips plays; it starts false, so the first explosion uses the
    /// second clip.
    /// </summary>
    bool soundFirst = false;
	void Update()
	{				
		if (dead)
		{
			// Once the boat is dead it is held still every frame, and nothing else in Update runs.
			if (phys.velocity.magnitude > 0)
			{
				phys.velocity = new Vector3();
			}
			return;
		}			
		
				
		if (!phys.isKinematic)
		{			
		    if ((!bIsActive)&&(ps!=null)&&(!ps.enableEmission))
				ps.enableEmission = true;
				
			
			if (bReachedNode)
			{	
				prevStreetNode = nextStreetNode;
				// Moves on to a random neighbour; the Count check is what separates normal travel
				// from the end of the route.
				if (((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours.Count > 0)
					nextStreetNode =	(GameObject)((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours[Random.Range(0, ((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours.Count)];
				else // Koniec trasy
				{
                    //BOOM!                    
                    GameObject boom = (GameObject)Instantiate(Resources.Load("MissionPrefabs/DrunkBoat/ExplosionDrunk"), transform.position, transform.rotation);
                    GameObject boomSmoke = (GameObject)Instantiate(Resources.Load("MissionPrefabs/DrunkBoat/SmokeDrunk"), transform.position, transform.rotation);

                    Vector3 vPos = transform.position;
                    // The explosion and smoke sit 1 unit above the boat and are added to
                    // missionObjects alongside the mission's other spawned objects.
                    vPos.y += 1;

                    boom.transform.position = vPos;
                    boomSmoke.transform.position = vPos;

                    PoliceTrigger.Instance.missionObjects.Add(boom);
                    PoliceTrigger.Instance.missionObjects.Add(boomSmoke);

                    //SOUND                   
                    audio.maxDistance = 200;

                    if (soundFirst)
                    {
                        audio.Stop();
                        audio.PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_1"));
                    }
                    else
                    {
                        audio.Stop();
                        audio.PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_2"));
                    }
                    soundFirst = !soundFirst;

                    ps.enableEmission = false;
                    // Once dead is set, Update and OnTriggerEnter only zero the velocity, so
                    // missionEnd(1.5f) runs a single time.
                    dead = true;

                    PoliceTrigger.Instance.missionEnd(1.5f);

					return;
				}				
				

					bReachedNode = false;
			}
			
			// A node counts as reached within 5 units, and on the next frame the bReachedNode
			// branch advances the route.
			if (Vector3.Distance(nextStreetNode.transform.position, transform.position) < 5f)
				bReachedNode = true;
			
			
			Vector3 destination = nextStreetNode.transform.position;
			Quaternion newRotation = Quaternion.LookRotation(destination - transform.position, Vector3.up);
			
			// Turn rate scales with the forward speed vect.z: with vect.z 20, multi 0.1 and a 0.02
			// s frame, Lerp moves 4% of the way to the target heading.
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
            // Every PoliceTrigger entry picks a fresh speed between minVelocity and maxVelocity.
            currentVelocity = Random.Range(minVelocity, maxVelocity);
            isInTrigger = true;
            if (ps != null && !ps.enableEmission)
                ps.enableEmission = true;

            // The first entry spawns the coast guard boat at the slot prefab's pose and then
            // discards the slot; mission ID 8 marks this boat's mission, where SharkController
            // uses 1.
            if (missionObj == null)
            {
                GameObject spawnPoint = (GameObject)Instantiate(Resources.Load("MissionPrefabs/DrugSmugglers/CoastGuardBoatSlot_Shark"));
                missionObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/UnitPrefabs/CoastGuardBoat"), spawnPoint.transform.position, spawnPoint.transform.rotation);
                Destroy(spawnPoint);

                boat = missionObj.GetComponent<CoastGuardBoat>();
                boat.missionID = 8;
                boat.boat = gameObject;

                ((AudioSource)missionObj.GetComponent("AudioSource")).Play();

                missionObj.tag = "policeCars";
                PoliceTrigger.Instance.missionObjects.Add(missionObj);

            }
            else
            {
                // Later entries only set the existing coast guard boat's speed to maxVelocity.
                boat.speed = maxVelocity;
            }

            HeliController hc = (HeliController)GameObject.Find("Helicopter").GetComponent("HeliController");
            hc.setDrug(gameObject);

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
}
