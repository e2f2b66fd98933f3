/*
 * Drives a smuggler boat along a graph of StreetNode objects once it is active, and starts a
 * coast-guard chase when the police trigger touches it. Start sets the boat up idle and silent,
 * with wake and trail effects attached. Update finds the start node from the clone name on its
 * first frame, then steers toward the current node and picks a random neighbour after each
 * arrival. OnTriggerEnter activates both smuggler boats, spawns this boat's CoastGuardBoat, hands
 * the boat to the HeliController's light and hides its ptr markers. _OnTriggerExit is reached
 * through HeliController when the light loses range; it restores cruising speed, stops the chaser
 * and shows the markers again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrugSmuglerrs : BoatController
{
    /// <summary>
    /// The coast-guard boat spawned for this smuggler. It stays null until the first police-trigger
    /// contact, and later contacts only change its speed.
    /// </summary>
    public GameObject missionObj;
    /// <summary>
    /// Set after the first Update has looked up the start node, so that scene search runs once.
    /// </summary>
    public bool init = false;
    /// <summary>
    /// Ensures the engine sound is started only on the first police-trigger contact.
    /// </summary>
    public bool audioInit = false;
    public bool isInTrigger = false;
    /// <summary>
    /// When true, OnTriggerEnter ignores every contact, and the other smuggler boat does not
    /// reactivate this one.
    /// </summary>
    public bool dead = false;
    /// <summary>
    /// Wake particles. They emit only while the boat is active and driven by physics.
    /// </summary>
    public ParticleSystem ps;
    /// <summary>
    /// The CoastGuardBoat component of missionObj, assigned together with it and used to set the
    /// chaser's speed.
    /// </summary>
    protected CoastGuardBoat boat;

    public void Start()
    {
        base.Start();

        // Turn-rate factor used by Update's rotation lerp.
        multi = SiSProperties.Instance.drugSmugglerTurnMultiplier;
        // Keeps the boat on the water plane and stops physics from turning it; Update sets the
        // rigidbody's rotation directly instead.
        phys.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        // The boat starts inactive, so Update only keeps the wake off until a police-trigger
        // contact sets bIsActive.
        bIsActive = false;

        GameObject go = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Boat_partices"));
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(-0.05164606f, -1.079473f, -5.159509f);

        ps = (ParticleSystem)go.GetComponentInChildren(typeof(ParticleSystem));
        // Emission stays off until OnTriggerEnter, so an idle boat shows no wake.
        ps.enableEmission = false;

        go = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Boat_trail"));
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(-0.1159655f, -0f, -4.214026f);

        // Cruising speed before the chase. _OnTriggerExit restores the same value for boats
        // without a DrunkBoatController.
        currentVelocity = 15f;

        // The engine sound is stopped here and played on the first contact in OnTriggerEnter.
        AudioSource boatAudio = (AudioSource)GetComponent("AudioSource");
        if (boatAudio != null)
            boatAudio.Stop();
    }

    public void Update()
    {
        if (!init)
        {
            // Previous and next node are set to the same start node, so the first steering target
            // is the start node itself. Any other clone name leaves both unset.
            if (gameObject.name == "DrugSmugglers(Clone)")
            {
                nextStreetNode = prevStreetNode = GameObject.Find("DragSmugglersStart");
            }
            else if (gameObject.name == "DrugSmugglers2(Clone)")
            {
                nextStreetNode = prevStreetNode = GameObject.Find("DragSmugglersStart2");
            }

            init = true;
        }

        // Inactive or kinematic boats skip steering. Emission is switched off so that a boat
        // halted mid-chase also stops its wake.
        if (!bIsActive || phys.isKinematic)
        {
            if (ps != null && ps.enableEmission)
                ps.enableEmission = false;

            return;
        }

        // The arrival flag is set below and consumed on the next Update. The next node is drawn
        // uniformly from the reached node's neighbours, and the integer Random.Range excludes its
        // upper bound, so three neighbours give index 0, 1 or 2.
        if (bReachedNode == true)
        {
            prevStreetNode = nextStreetNode;
            nextStreetNode = (GameObject)((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours[Random.Range(0, ((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours.Count)];

            bReachedNode = false;
        }

        // Coming within 5 units of the node counts as reaching it.
        if (Vector3.Distance(nextStreetNode.transform.position, gameObject.transform.position) < 5.0f)
        {
            bReachedNode = true;
        }

        Vector3 targetV = nextStreetNode.transform.position;

        Quaternion rot = (Quaternion.LookRotation(targetV - transform.position, Vector3.up));

        // The turn step grows with the forward speed vect.z and with multi. For example, vect.z
        // 15, multi 0.1 and deltaTime 0.02 close 3% of the gap to facing the node in one frame.
        phys.rotation = Quaternion.Lerp(gameObject.transform.rotation, rot, Time.deltaTime * vect.z * multi);

        accelerate();

        // vect is turned into world space by the new heading, so the velocity follows this frame's
        // turn.
        phys.velocity = phys.rotation * vect;
    }


    public void OnTriggerEnter(Collider collider)
    {
        if (dead)
            return;

        if (collider.gameObject.GetComponent<PoliceTrigger>() != null)
        {
            if (!audioInit)
            {
                AudioSource boatAudio = (AudioSource)GetComponent("AudioSource");

                if (boatAudio != null)
                    boatAudio.Play();

                audioInit = true;
            }

            // Each contact rolls a fresh speed between minVelocity and maxVelocity.
            currentVelocity = UnityEngine.Random.Range(minVelocity, maxVelocity);

            isInTrigger = true;

            if (ps != null && !ps.enableEmission)
                ps.enableEmission = true;

            // A chaser is spawned on this boat's first contact. Later contacts set that chaser's
            // speed to this boat's maxVelocity.
            if (missionObj == null)
            {
                // Whichever boat is touched activates itself and also the other smuggler unless
                // that one is dead, so both flee together.
                if (gameObject.name == "DrugSmugglers(Clone)")
                {
                    bIsActive = true;

                    GameObject ds2 = GameObject.Find("DrugSmugglers2(Clone)");
                    DrugSmuglerrs ds = (DrugSmuglerrs)ds2.GetComponent("DrugSmuglerrs");
                    if (!ds.dead)
                    {
                        ds.bIsActive = true;
                        ds.ps.enableEmission = true;
                    }
                }
                else
                {
                    bIsActive = true;

                    GameObject ds1 = GameObject.Find("DrugSmugglers(Clone)");
                    if (ds1 != null)
                    {
                        DrugSmuglerrs ds = (DrugSmuglerrs)ds1.GetComponent("DrugSmuglerrs");
                        if (ds != null && !ds.dead)
                        {
                            ds.bIsActive = true;
                            ds.ps.enableEmission = true;
                        }
                    }
                }

                // The slot prefab serves only as a spawn pose. Its position and rotation place the
                // coast-guard boat, and then it is destroyed.
                GameObject cgSlot = (GameObject)Instantiate(Resources.Load("MissionPrefabs/DrugSmugglers/CoastGuardBoatSlot"));
                missionObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/UnitPrefabs/CoastGuardBoat"), cgSlot.transform.position, cgSlot.transform.rotation);
                Destroy(cgSlot);

                boat = missionObj.GetComponent<CoastGuardBoat>();
                boat.missionID = 9;

                // Gives the chaser this smuggler as its target.
                boat.boat = this.gameObject;

                AudioSource coastGuardAudio = (AudioSource)missionObj.GetComponent("AudioSource");
                coastGuardAudio.Play();

                // Tags the chaser and registers it with PoliceTrigger's mission objects, as Yacht
                // does with its coast-guard boat.
                missionObj.tag = "policeCars";

                PoliceTrigger.Instance.missionObjects.Add(missionObj);
            }
            else
            {
                // _OnTriggerExit sets this speed to 0, so a renewed contact restarts the chaser.
                boat.speed = maxVelocity;
            }

            HeliController hc = (HeliController)GameObject.Find("Helicopter").GetComponent("HeliController");
            // Locks the helicopter light onto this boat. setDrug also disables the police-trigger
            // collider, so losing the boat is detected by HeliController's range check instead.
            hc.setDrug(this.gameObject);

            // Hides the ptr markers parented to this boat while the light is on it.
            List<GameObject> ptrCollection = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
            foreach (GameObject ptr in ptrCollection)
            {
                if (ptr.transform.parent.gameObject == this.gameObject)
                {
                    List<Renderer> ptrchilds = new List<Component>(ptr.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c => (Renderer)c);

                    foreach (Renderer ptrrend in ptrchilds)
                    {
                        ptrrend.enabled = false;
                    }
                }
            }

        }
    }

    /// <summary>
    /// HeliController calls it with pt.collider; it exits early on any collider without a PoliceTrigger.
    /// </summary>
    public void _OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<PoliceTrigger>() == null)
            return;

        // The DrunkBoatController variant resumes at 30 and other boats at the cruising speed of
        // 15.
        if ((DrunkBoatController)GetComponent("DrunkBoatController") != null)
        {
            currentVelocity = 30.0f;
        }
        else
        {
            currentVelocity = 15f;
        }

        isInTrigger = false;

        // Halts the chaser but keeps it, so the next contact only sets its speed again.
        if (missionObj != null)
        {
            boat.speed = 0.0f;
        }

        // Shows this boat's ptr markers again.
        List<GameObject> ptrCollection = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
        foreach (GameObject ptr in ptrCollection)
        {
            if (ptr.transform.parent.gameObject == this.gameObject)
            {
                List<Renderer> ptrchilds = new List<Component>(ptr.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c => (Renderer)c);

                foreach (Renderer ptrrend in ptrchilds)
                {
                    ptrrend.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Hides this boat's ptr markers by the same search that OnTriggerEnter uses, without changing
    /// speed, activity or chaser state.
    /// </summary>
    public void turnOffPtr()
    {
        List<GameObject> ptrCollection = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
        foreach (GameObject ptr in ptrCollection)
        {
            if (ptr.transform.parent.gameObject == this.gameObject)
            {
                List<Renderer> ptrchilds = new List<Component>(ptr.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c => (Renderer)c);

                foreach (Renderer ptrrend in ptrchilds)
                {
                    ptrrend.enabled = false;
                }
            }
        }
    }
}
