/*
 * Drives one police car that chases an assigned suspect car in a Unity scene. Start adds a
 * gravity-free Rigidbody and takes speeds from the current city's properties plus any upgrade. It
 * keeps the collider off until the car is rendered. Update steers each frame: it follows the
 * suspect directly when close or on the same street segment. Otherwise it follows a path that the
 * street system recomputes at every reached node, and without a suspect it wanders to random
 * neighbour nodes. Visibility callbacks switch speeds and toggle the collider, and
 * OnCollisionEnter turns a hit on the suspect into a catch that updates the shared PoliceTrigger
 * scoring, wave and mission state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoliceCarController : CarController
{
    public GameObject triggerF;
    private int modifier = 30;
    /// <summary>
    /// Starts true. It gates direct following in Update, the visible-speed choice in
    /// OnBecameVisible, and whether a collision with the suspect counts as a catch.
    /// </summary>
    public bool bSuspectInSight = true;
    /// <summary>
    /// Path from the node just reached to the suspect's previous node, as returned by ss_.findPath.
    /// Element 0 is the start node, so Update heads for element 1.
    /// </summary>
    public List<StreetNode> pathNode = new List<StreetNode>();
    /// <summary>
    /// When true, Update keeps its current targetPoint while the car is more than 5 units from
    /// nextStreetNode, and snaps back to the node once inside that range.
    /// </summary>
    public bool tryToAvoid;
    /// <summary>
    /// Speeds picked by the visibility callbacks: inside-screen when the suspect is not in sight,
    /// outside-screen after leaving the view, and the SiS value when visible with the suspect in
    /// sight. They stay at 1 unless Start finds the current map in the city list.
    /// </summary>
    float velocityInsideScreen = 1;
    float velocityOutsideScreen = 1;
    float velocityInsideScreenSiS = 1;
    /// <summary>
    /// Point the chase branch of Update steers toward: the next street node, or the suspect itself
    /// when it is close.
    /// </summary>
    private Vector3 targetPoint = new Vector3();
    public bool wasClose;
    public bool haveToFindPath;
    public Vector3 thiefPos;
    public GameObject thiefObject;
    /// <summary>
    /// Update runs the chase branch only while this is set; otherwise the car roams the street
    /// graph.
    /// </summary>
    public EnemiesController thiefCtrl;
    /// <summary>
    /// Reset to 0 for each new path and pre-incremented to 1, so it picks the node after the
    /// starting one.
    /// </summary>
    public int pathNodeIdx;
    public AudioSource audioS;
    /// <summary>
    /// Target level that ctrlVolume moves the audio source toward. It is set to 1 in Start and to 0
    /// after a catch.
    /// </summary>
    public float volume;
    public float lastTimeVisible;
    public float lastTimeWasClose;
    /// <summary>
    /// Set only in Start. OnBecameInvisible tests it for null to tell whether Start has run yet.
    /// </summary>
    private GameObject policeTriggerObject;

    #region Sound
    /// <summary>
    /// Resource names of the crash clips, loaded by LoadSounds in list order into crashSoundClip.
    /// </summary>
    static List<string> crashSound = new List<string>() { "HelicopterGame_car_crash_01", "HelicopterGame_car_crash_02", "HelicopterGame_car_crash_03", "HelicopterGame_car_crash_04", "HelicopterGame_car_crash_05", };
    /// <summary>
    /// Static and shared by all police cars. It stays empty until LoadSounds runs, and
    /// OnCollisionEnter indexes it with a random index below crashSound.Count, so LoadSounds has to
    /// run before the first catch.
    /// </summary>
    static List<AudioClip> crashSoundClip = new List<AudioClip>();

    /// <summary>
    /// Loads the five clips once. The Count check turns later calls into no-ops while the list is
    /// filled, so repeated calls don't add duplicates.
    /// </summary>
    public static void LoadSounds()
    {
        if (crashSoundClip.Count == 0)
        {
            crashSoundClip.Add((AudioClip)Resources.Load(crashSound[0]));
            crashSoundClip.Add((AudioClip)Resources.Load(crashSound[1]));
            crashSoundClip.Add((AudioClip)Resources.Load(crashSound[2]));
            crashSoundClip.Add((AudioClip)Resources.Load(crashSound[3]));
            crashSoundClip.Add((AudioClip)Resources.Load(crashSound[4]));
        }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // Cached because Update, OnBecameVisible and OnCollisionEnter read missionType and the
        // other mission state from it.
        policeTrigger = PoliceTrigger.Instance;

        policeTriggerObject = PoliceTrigger.Instance.gameObject;
        // Scales the per-frame rotation factor in Update, so a larger value makes the car turn
        // toward its target faster.
        multi = SiSProperties.Instance.policeCarTurnMultiplier;
        // The body is added at runtime. Update writes phys.velocity directly every frame, so
        // gravity is off and drag only matters between those writes and after a catch.
        gameObject.AddComponent("Rigidbody");
        phys = (Rigidbody)gameObject.GetComponent("Rigidbody");
        phys.isKinematic = false;
        phys.useGravity = false;
        // X rotation is frozen so the car can't pitch. On maiami_01 it also can't roll or move
        // vertically, which keeps it on one height.
        phys.constraints = RigidbodyConstraints.FreezeRotationX;
        if (Application.loadedLevelName == "maiami_01")
        {
            phys.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
        }
        phys.angularDrag = 3;
        phys.drag = 1;
        // Integer Random.Range excludes its upper bound, so mass is 5 to 9.
        phys.mass = Random.Range(5, 10);
        // The engine audio starts at once; ctrlVolume later moves its volume toward the volume
        // field.
        audioS = (AudioSource)GetComponent("AudioSource");
        audioS.Play();
        // The current map enum, cast to int, indexes the city list. If the map is outside the
        // list, the speeds keep their default of 1 and currentVelocity keeps its inherited value.
        if ((int)SetOfOptions.Instance.GetCurrentMap() < SiSProperties.Instance.cities.Count)
        {
            SiSProperties.CityProperty cp = SiSProperties.Instance.cities[(int)SetOfOptions.Instance.GetCurrentMap()];
            currentVelocity = cp.policeProperties.velocityInScreen;
            velocityInsideScreen = cp.policeProperties.velocityInScreen;
            velocityOutsideScreen = cp.policeProperties.velocityOutsideScreen;
            velocityInsideScreenSiS = cp.policeProperties.velocityInScreenSiS;

            //Upgrade
            if (DataFile.Instance.PoliceUpgrade > 0 && DataFile.Instance.PoliceUpgrade <= SiSProperties.Instance.policeUpgradeProperties.Count)
            {
                // Upgrade level n uses entry n-1, and level 0 means no upgrade. For example, level
                // 2 adds policeUpgradeProperties[1]. currentVelocity was copied before these
                // additions, so the upgrade takes effect at the first visibility callback.
                velocityInsideScreen += SiSProperties.Instance.policeUpgradeProperties[DataFile.Instance.PoliceUpgrade - 1].velocityInScreen;
                velocityOutsideScreen += SiSProperties.Instance.policeUpgradeProperties[DataFile.Instance.PoliceUpgrade - 1].velocityOutsideScreen;
                velocityInsideScreenSiS += SiSProperties.Instance.policeUpgradeProperties[DataFile.Instance.PoliceUpgrade - 1].velocityInScreenSiS;
            }
        }

        // Mission-specific starting speeds replace the city value. NY_01 mission 4 starts the car
        // stopped.
        if (Application.loadedLevelName == "maiami_01" && policeTrigger.missionType == 9)
        {
            currentVelocity = 45;
        }
        else if (Application.loadedLevelName == "maiami_01" && policeTrigger.missionType == 2)
        {
            currentVelocity = 45;
        }
        else if (Application.loadedLevelName == "NY_01" && policeTrigger.missionType == 10)
        {
            currentVelocity = 45;
        }
        else if (Application.loadedLevelName == "NY_01" && policeTrigger.missionType == 4)
        {
            currentVelocity = 0;
        }

        // Integer range, so acceleration is 20 to 29.
        acceleration = Random.Range(20, 30);
        // The street network is found by its object name. Update uses it for path finding and
        // OnCollisionEnter uses it for spawning.
        ss_ = (StreetSystem)GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem");
        // Update multiplies the turn rate by vect.z, so the car does not turn while vect.z is 0.
        vect.z = 0;
        // Forces the first Update to choose a path or a neighbour node before steering.
        bReachedNode = true;
        BoxCollider ownCollider = (BoxCollider)GetComponent("BoxCollider");
        // The box collider stays off until OnBecameVisible, so a car that has not been seen yet
        // can't collide or catch anyone.
        ownCollider.enabled = false;
        targetPoint = new Vector3();
        bIsActive = true;
        volume = 1;
        ((PoliceCarTriggerF)GetComponentInChildren(typeof(PoliceCarTriggerF))).enabled = false;
        // Records the real time since startup rather than scaled game time, so the value is
        // unaffected by Time.timeScale.
        lastTimeVisible = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        // A kinematic body is held in place, so all steering and velocity writes are skipped.
        if (phys.isKinematic)
        {
            return;
        }
        // After a catch both cars are inactive. The audio then fades toward volume, which the
        // catch set to 0. Once this car is off screen, it clears the suspect's crash-point
        // references and destroys itself.
        if (!bIsActive && !thiefCtrl.bIsActive)
        {
            ctrlVolume();
            if (!renderer.isVisible)
            {
                thiefCtrl.crashPoints = null;
                thiefCtrl.crashPointsAnim = null;
                thiefCtrl.crashPointsPS = null;
                Destroy(gameObject);
            }
            return;
        }

        if (thiefCtrl != null)
        {
            // The target returns to the next node unless avoidance is on and the car is still more
            // than 5 units away from that node.
            if (!tryToAvoid || Vector3.Distance(gameObject.transform.position, nextStreetNode.transform.position) > 5f)
            {
                targetPoint = nextStreetNode.transform.position;
            }
            // If the suspect is nearby on the same level, or on the same street segment, follow it directly
            if (Vector3.Distance(thiefObject.transform.position, gameObject.transform.position) < 12.5f && bSuspectInSight && Mathf.Abs(thiefObject.transform.position.y - gameObject.transform.position.y) < 0.5f || bSuspectInSight && prevStreetNode.Equals(thiefCtrl.prevStreetNode) && nextStreetNode.Equals(thiefCtrl.nextStreetNode))
            {

                // The speed tracks the suspect's absolute speed times 3.5, truncated. For example,
                // a suspect at -4 gives 14. Taking over the suspect's next node makes the next
                // replan start from where the suspect is heading.
                currentVelocity = (int)(Mathf.Abs(thiefCtrl.currentVelocity) * 3.5f);
                nextStreetNode = thiefCtrl.nextStreetNode;
                targetPoint = thiefObject.transform.position;
            }
            else
            {
                // Outside direct pursuit, only these missions tie the speed to the suspect's (1.5x
                // or 2.5x). Every other case keeps whatever speed the visibility callbacks last
                // set.
                if (Application.loadedLevelName == "maiami_01" && policeTrigger.missionType == 9)
                {
                    currentVelocity = thiefCtrl.currentVelocity * 1.5f;
                }
                else if (Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 6 || policeTrigger.missionType == 4))
                {
                    currentVelocity = thiefCtrl.currentVelocity * 1.5f;
                }
                else if (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5)
                {
                    currentVelocity = thiefCtrl.currentVelocity * 2.5f;
                }
            }
            // Within 3 units the node counts as reached, which triggers a replan in the block
            // below.
            if (Vector3.Distance(nextStreetNode.transform.position, phys.transform.position) < 3f)
            {
                bReachedNode = true;
            }

            // The car replans from the node it reached to the suspect's previous node. With two or
            // more path nodes it heads for the second one. With a one-node or empty path it is
            // already in the suspect's area, so it heads for the suspect's position and next node.
            if (bReachedNode)
            {
                prevStreetNode = nextStreetNode;
                pathNode = ss_.findPath((StreetNode)prevStreetNode.GetComponent("StreetNode"), (StreetNode)thiefCtrl.prevStreetNode.GetComponent("StreetNode"));
                pathNodeIdx = 0;
                if (pathNode.Count > 1)
                {
                    nextStreetNode = pathNode[++pathNodeIdx].gameObject;
                    targetPoint = nextStreetNode.transform.position;
                }
                else
                {
                    nextStreetNode = thiefCtrl.nextStreetNode;
                    targetPoint = thiefObject.transform.position;
                }
                bReachedNode = false;
            }

            // The turn step is deltaTime * vect.z * multi. For example, 0.02 * 10 * 2 = 0.4 closes
            // 40% of the remaining angle this frame, and a factor of 1 or more snaps straight to
            // the target.
            Quaternion rot = Quaternion.LookRotation(targetPoint - phys.transform.position, Vector3.up);
            phys.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * vect.z * multi);

            accelerate();
            // vect is a local-space velocity, so rotating it by the body's rotation makes the car
            // move along its facing.
            phys.velocity = phys.rotation * vect;
        }
        else
        {
            if (phys.isKinematic)
            {
                return;
            }
            // A car without a suspect stops updating once it is inactive; it is never destroyed
            // through the fade-and-destroy path above.
            if (!bIsActive)
            {
                return;
            }
            if (bReachedNode)
            {
                prevStreetNode = nextStreetNode;
                // Picks any neighbour of the node just reached (integer range 0 to Count-1), which
                // may be the node the car came from.
                nextStreetNode = (GameObject)((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours[Random.Range(0, ((StreetNode)prevStreetNode.GetComponent("StreetNode")).neighbours.Count)];
                bReachedNode = false;
            }
            // The roaming threshold is 2.5 units, tighter than the 3 units used while chasing.
            if (Vector3.Distance(nextStreetNode.transform.position, transform.position) < 2.5f)
            {
                bReachedNode = true;
            }
            Vector3 target = nextStreetNode.transform.position;
            Quaternion rot = Quaternion.LookRotation(target - transform.position, Vector3.up);
            // Roaming uses the same turn factor as chasing, but with Lerp instead of Slerp.
            phys.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * vect.z * multi);

            accelerate();
            phys.velocity = phys.rotation * vect;
        }
    }

    void LateUpdate()
    {

    }

    public void setVolume(float vol)
    {
        volume = vol;
    }

    /// <summary>
    /// Moves the volume 10 units per second toward the target. There is no equal case, so the
    /// volume steps past the target and back each frame. For example, fading from 1 to 0 at 60 fps
    /// takes about six frames, since each frame subtracts about 0.167.
    /// </summary>
    public void ctrlVolume()
    {
        if (audioS.volume < volume)
        {
            audioS.volume += Time.deltaTime * 10;
        }
        else
        {
            audioS.volume -= Time.deltaTime * 10;
        }
    }

    /// <summary>
    /// Set in Start. OnCollisionEnter fetches the singleton again if it is null.
    /// </summary>
    private PoliceTrigger policeTrigger;

    /// <summary>
    /// Picks the on-screen speed. With the suspect in sight, the listed missions scale the
    /// suspect's absolute speed: a suspect at 10 gives 15 in the NY_01 missions. Otherwise the car
    /// uses the SiS or plain inside-screen speed, then the collider and child trigger are switched
    /// on.
    /// </summary>
    void OnBecameVisible()
    {
        if (bSuspectInSight)
        {
            if (Application.loadedLevelName == "maiami_01" && policeTrigger.missionType == 9)
            {
                currentVelocity = (int)(Mathf.Abs(thiefCtrl.currentVelocity) * 1.3f);
            }
            else if (Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 10 || policeTrigger.missionType == 6 || policeTrigger.missionType == 4))
            {
                currentVelocity = (int)(Mathf.Abs(thiefCtrl.currentVelocity) * 1.5f);
            }
            else if (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5)
            {
                currentVelocity = (int)(Mathf.Abs(thiefCtrl.currentVelocity) * 1.5f);
            }
            else
            {
                currentVelocity = velocityInsideScreenSiS;
            }
        }
        else
        {
            currentVelocity = velocityInsideScreen;
        }
        BoxCollider ownCollider = (BoxCollider)GetComponent("BoxCollider");
        ownCollider.enabled = true;
        // The child trigger is toggled only when one exists, so a car without it still switches
        // its collider.
        if ((PoliceCarTriggerF)GetComponentInChildren(typeof(PoliceCarTriggerF)) != null)
        {
            ((PoliceCarTriggerF)GetComponentInChildren(typeof(PoliceCarTriggerF))).enabled = true;
        }
    }

    void OnBecameInvisible()
    {
        // policeTriggerObject is set only in Start, so a visibility change that arrives before Start is ignored.
        if (policeTriggerObject == null)
        {
            return;
        }

        // Maiami mission 9 keeps matching 1.3 times the suspect's speed even off screen; every
        // other case drops to the off-screen speed.
        if (Application.loadedLevelName == "maiami_01" && policeTrigger.missionType == 9)
        {
            currentVelocity = (int)(Mathf.Abs(thiefCtrl.currentVelocity) * 1.3f);
        }
        else
        {
            currentVelocity = velocityOutsideScreen;
        }
        BoxCollider ownCollider = (BoxCollider)GetComponent("BoxCollider");
        // Turning the collider and child trigger off means an unseen car can't catch the suspect.
        ownCollider.enabled = false;
        if ((PoliceCarTriggerF)GetComponentInChildren(typeof(PoliceCarTriggerF)) != null)
        {
            ((PoliceCarTriggerF)GetComponentInChildren(typeof(PoliceCarTriggerF))).enabled = false;
        }

    }

    /// <summary>
    /// Handles a catch, which only happens while this car is active, the collider is the assigned
    /// suspect, and the suspect is in sight. Later steps depend on the counters updated first, so
    /// keep the order.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (!bIsActive)
        {
            return;
        }
        if ((EnemiesController)collision.gameObject.GetComponent("EnemiesController") != null)
        {
            if (((EnemiesController)collision.gameObject.GetComponent("EnemiesController")).Equals(thiefCtrl) && bSuspectInSight)
            {
                if (policeTrigger == null)
                {
                    policeTrigger = PoliceTrigger.Instance;
                }
                // In NY_01 missions 10 and 6 and LA_01 mission 5, each hit is counted. The
                // repeated negated test below is true only for other missions or once the counter
                // reaches 3, so on earlier hits the suspect is not frozen, deactivated or untagged
                // and keeps driving. For example, a first hit gives a counter of 1, which is below
                // 3.
                if (Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 10 || policeTrigger.missionType == 6))
                {
                    policeTrigger.thievesCounter++;
                }
                else if (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5)
                {
                    policeTrigger.thievesCounter++;
                }

                if (DataFile.Instance.Vibration)
                {
                    Handheld.Vibrate();
                }
                ((AudioSource)thiefObject.GetComponent("AudioSource")).Stop();
                ((AudioSource)thiefObject.GetComponent("AudioSource")).rolloffMode = AudioRolloffMode.Linear;
                ((AudioSource)thiefObject.GetComponent("AudioSource")).volume = 0.7f;
                ((AudioSource)thiefObject.GetComponent("AudioSource")).PlayOneShot(crashSoundClip[Random.Range(0, crashSound.Count)]);

                // This car is frozen flat and vertically, while the suspect is frozen only on a
                // final catch.
                phys.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
                if (!((Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 10 || policeTrigger.missionType == 6) && policeTrigger.thievesCounter < 3) || (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5 && policeTrigger.thievesCounter < 3)))
                {
                    thiefCtrl.phys.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
                }
                // Integer range gives drag 4 to 6, and angular drag is half of it, so the stopped
                // cars slide to rest.
                phys.drag = Random.Range(4, 7);
                phys.angularDrag = phys.drag * 0.5f;
                if (!((Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 10 || policeTrigger.missionType == 6) && policeTrigger.thievesCounter < 3) || (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5 && policeTrigger.thievesCounter < 3)))
                {
                    thiefCtrl.phys.angularDrag = phys.drag * 0.5f;
                }
                // Frees the PoliceTrigger slot that was pointing at this car.
                if (policeTrigger.policeCar1 != null)
                {
                    if (policeTrigger.policeCar1.Equals(this.gameObject))
                    {
                        policeTrigger.policeCar1 = null;
                    }
                }

                // Restarts the radio with a random "nabbed" clip and stores the time it started in
                // sndTimer.
                if (policeTrigger.player.isPlaying)
                {
                    policeTrigger.player.Stop();
                }
                policeTrigger.player.clip = policeTrigger.nabbedRadioClips[Random.Range(0, policeTrigger.nabbedRadioClips.Count)];
                policeTrigger.player.Play();
                policeTrigger.sndTimer = Time.realtimeSinceStartup;

                // If the suspect was the one in trigger 1, the flag is cleared and the bonus node
                // is told through SendMessage to slow its points.
                if (policeTrigger.colliderOwner1 != null)
                {
                    if (policeTrigger.colliderOwner1.Equals(thiefObject))
                    {
                        policeTrigger.bIsInTrigger1 = false;
                        policeTrigger.bonusNode.SendMessage("SlowDownPoints");
                    }
                }
                if (!((Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 10 || policeTrigger.missionType == 6) && policeTrigger.thievesCounter < 3) || (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5 && policeTrigger.thievesCounter < 3)))
                {
                    thiefCtrl.cought = true;
                    thiefCtrl.bIsActive = false;
                }

                // This car is inactive from here on after every catch. Update then fades its audio
                // and destroys it once off screen, but only after the suspect is inactive too.
                bIsActive = false;
                if (!((Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 10 || policeTrigger.missionType == 6) && policeTrigger.thievesCounter < 3) || (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5 && policeTrigger.thievesCounter < 3)))
                {
                    thiefObject.tag = string.Empty;
                }
                gameObject.tag = string.Empty;
                setVolume(0);
                currentVelocity = 10;
                ((StreetSystem)GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem")).thieves.Remove(thiefCtrl);
                // The suspect has already been removed from the street system's thieves list;
                // zeroing vect.z stops its forward motion.
                thiefCtrl.vect.z = 0;
                if (!((Application.loadedLevelName == "NY_01" && (policeTrigger.missionType == 10 || policeTrigger.missionType == 6) && policeTrigger.thievesCounter < 3) || (Application.loadedLevelName == "LA_01" && policeTrigger.missionType == 5 && policeTrigger.thievesCounter < 3)))
                {
                    thiefCtrl.bIsActive = false;
                }

                // In NY_01 bonus mode, a catch adds 2 seconds, bumps the count and shows it padded
                // to two digits (7 shows as "07", 12 as "12"). It raises the level by 0.2 and
                // spawns one replacement. The return skips scoring and the trigger and helicopter
                // resets at the end.
                if (SetOfOptions.Instance.bonusMode && Application.loadedLevelName == "NY_01")
                {
                    policeTrigger.worldTime += 2;
                    policeTrigger.thievesCatchedNum++;
                    var objText = GameObject.Find("RecordValue").GetComponent("GUIText") as GUIText;
                    string catchedText = policeTrigger.thievesCatchedNum.ToString();
                    if (policeTrigger.thievesCatchedNum < 10)
                    {
                        catchedText = "0" + policeTrigger.thievesCatchedNum;
                    }
                    objText.text = catchedText;
                    policeTrigger.level += 0.2f;
                    ss_.spawnThieves(1, policeTrigger.level, "thievesCars");
                    return;
                }
                else
                {
                    // The multiplier grows while its HUD timer runs, or from its starting value of
                    // 1: 1→2, then +2 while below 8, so 2→4→6→8 and it stays at 8. The HUD type is
                    // multiplier/2, which is 1 to 4.
                    if (policeTrigger.multiplierBonus && (policeTrigger.hud.updateMultiplierTimer > 0 || policeTrigger.multiplier == 1))
                    {
                        if (policeTrigger.multiplier == 1)
                        {
                            ++policeTrigger.multiplier;
                        }
                        else if (policeTrigger.multiplier < 8)
                        {
                            policeTrigger.multiplier += 2;
                        }
                        policeTrigger.hud.StartMultiplier((HUDElements.MultiplierType)(policeTrigger.multiplier / 2), true);
                    }

                    policeTrigger.points += policeTrigger.POINT * policeTrigger.multiplier;

                    HUDElements.Instance.SetPoints(policeTrigger.points);

                    // Keeps the fastest catch time, then restarts timing for the next suspect.
                    policeTrigger.minTimeCatched = policeTrigger.catchedTime < policeTrigger.minTimeCatched ? policeTrigger.catchedTime : policeTrigger.minTimeCatched;
                    policeTrigger.catchedTime = 0;

                    policeTrigger.thievesCatchedNum++;
                    // Mission 0 runs in waves. Each catch lowers the suspect count, adds bonus
                    // time and reports achievements. When the street system says a spawn is
                    // needed, a new wave starts.
                    if (policeTrigger.missionType == 0)
                    {
                        HUDElements.Instance.SetSuspects(--policeTrigger.thievesOnMap);

                        policeTrigger.worldTime += policeTrigger.bonusTime;
                        HUDElements.Instance.SetTime(policeTrigger.worldTime);
                        HUDElements.Instance.ShowBonusSecondsEarned(policeTrigger.bonusTime);
                        Achievements.Instance.updateThievesCatchedProgression(1);
                        Achievements.Instance.updateCatchedTimeProgression(policeTrigger.minTimeCatched);
                        Achievements.Instance.updatePointsMultiplierLevelProgression(policeTrigger.multiplier);

                        if (ss_.checkWhetherASpawnIsNeeded())
                        {
                            HUDElements.Instance.ShowWaveCompleted();

                            policeTrigger.SeenSuspects.Clear();

                            // The test runs before wavesCompleted is incremented. Completing waves
                            // 1 to 4 adds nothing to the level, and every later wave adds 1.
                            if (policeTrigger.wavesCompleted > 3)
                            {
                                policeTrigger.thiefDeltaV = 1;
                            }
                            else
                            {
                                policeTrigger.thiefDeltaV = 0;
                            }
                            policeTrigger.level += policeTrigger.thiefDeltaV;
                            policeTrigger.wavesCompleted++;
                            Achievements.Instance.updateWavesProgression(policeTrigger.wavesCompleted);
                            policeTrigger.worldTime += policeTrigger.waveBonus;
                            HUDElements.Instance.ShowBonusSecondsEarned(policeTrigger.waveBonus);

                            HUDElements.Instance.SetTime(policeTrigger.worldTime);
                            HUDElements.Instance.SetWave(policeTrigger.wavesCompleted + 1);
                            policeTrigger.points += policeTrigger.WAVEPOINT * policeTrigger.multiplier;
                            HUDElements.Instance.SetPoints(policeTrigger.points);
                            // num grows by step only while it is below 5, so it can pass 5. For
                            // example, 4 plus a step of 2 gives 6 suspects in the next wave.
                            if (policeTrigger.num < 5)
                            {
                                policeTrigger.num += policeTrigger.step;
                            }
                            for (int i = 0; i < policeTrigger.num; ++i)
                            {
                                GameObject.Find("GeneralStreetNet").GetComponent<StreetSystem>().spawnThieves(1, policeTrigger.level, "thievesCars");
                            }
                            policeTrigger.thievesOnMap = policeTrigger.num;
                            HUDElements.Instance.SetSuspects(policeTrigger.thievesOnMap);
                            PoliceTrigger.Instance.bonusNode.GetComponent<BonusNode>().TurnBonusOn();
                        }
                        else
                        {
                            // Suspects remain in the wave, so the camera only gets a temporary
                            // height change toward the caught suspect.
                            GameObject.Find("Main Camera").GetComponent<HeliCamera>().setTempHeight(-3, thiefObject.transform);
                        }
                    }
                    if (Application.loadedLevelName == "maiami_01")
                    {
                        // Maiami mission 1 completes on its second catch; missions 2 and 9
                        // complete on the first.
                        if (policeTrigger.missionType == 1)
                        {
                            policeTrigger.thievesCounter++;
                            if (policeTrigger.thievesCounter == 2)
                            {
                                policeTrigger.missionComplete(1);
                            }
                        }
                        else if (policeTrigger.missionType == 2)
                        {
                            policeTrigger.missionComplete(2);
                        }
                        else if (policeTrigger.missionType == 9)
                        {
                            policeTrigger.missionComplete(9);
                        }
                    }
                    else if (Application.loadedLevelName == "NY_01")
                    {
                        if (policeTrigger.missionType == 1)
                        {
                            policeTrigger.missionComplete(1);
                        }
                        else if (policeTrigger.missionType == 6 && policeTrigger.thievesCounter < 3)
                        {
                            if (policeTrigger.thievesCounter == 1)
                            {

                                GameObject dustObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Dust"), thiefObject.transform.position, new Quaternion());
                                dustObj.transform.parent = thiefObject.transform;
                                ParticleSystem p = (ParticleSystem)dustObj.GetComponent("ParticleSystem");
                                p.startLifetime = p.startLifetime / 2;
                            }
                            else if (policeTrigger.thievesCounter == 2)
                            {
                                ParticleSystem dust = (ParticleSystem)thiefObject.GetComponentInChildren(typeof(ParticleSystem));
                                dust.emissionRate *= 2;
                                dust.startLifetime *= 2;
                            }

                            // contacts[0] is the first contact point Unity reports for this
                            // collision.
                            GameObject fireObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), collision.contacts[0].point, new Quaternion());
                            ParticleSystem fire = (ParticleSystem)fireObj.GetComponent("ParticleSystem");
                            fire.startSize *= 10;

                            policeTrigger.missionComplete(6, 0.3f);
                            gameObject.SetActive(false);
                        } // end if policeTrigger.missionType == 6 && thievesCounter<3
                        else if (policeTrigger.missionType == 6 && policeTrigger.thievesCounter == 3)
                        {
                            if (thiefCtrl != null)
                            {
                                GameObject fireObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), thiefCtrl.transform.position, new Quaternion());
                                fireObj.transform.parent = thiefCtrl.transform;
                                ParticleSystem p = (ParticleSystem)fireObj.GetComponent("ParticleSystem");
                                p.startSize *= 12.5f;
                            }
                            policeTrigger.missionComplete(6, 1.5f);
                        }
                        else if (policeTrigger.missionType == 4)
                        {
                            policeTrigger.missionComplete(4);
                        }
                        else if (policeTrigger.missionType == 8)
                        {
                            policeTrigger.snipersCounter++;
                            if (policeTrigger.snipersCounter == 3)
                            {
                                policeTrigger.missionComplete(8);
                            }
                            else
                            {
                                VanWithBombController vw = (VanWithBombController)collision.gameObject.GetComponent("VanWithBombController");
                                GameObject newVan = ((StreetSystem)GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem")).spawnThiefWithCarModel("van", 0, "missionObj", "VanWithBombController", vw.limo.gameObject, policeTrigger.snipersCounter);
                                policeTrigger.missionObjects.Add(newVan);

                                GameObject pointAtSuspect = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/MissionPointer"), newVan.transform.position, new Quaternion());
                                pointAtSuspect.transform.parent = newVan.transform;
                                Vector3 pointerPos = pointAtSuspect.transform.localPosition;
                                pointerPos.y = 4;
                                pointAtSuspect.transform.localPosition = pointerPos;
                                policeTrigger.missionObjects.Add(pointAtSuspect);
                            }

                        }
                        else if (Application.loadedLevelName == "NY_01" && policeTrigger.missionType == 10)
                        {
                            if (policeTrigger.thievesCounter == 1)
                            {

                                GameObject dustObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Dust"), thiefObject.transform.position, new Quaternion());
                                dustObj.transform.parent = thiefObject.transform;
                                ParticleSystem p = (ParticleSystem)dustObj.GetComponent("ParticleSystem");
                                p.startLifetime = p.startLifetime / 2;
                            }
                            else if (policeTrigger.thievesCounter == 2)
                            {
                                ParticleSystem dust = (ParticleSystem)thiefObject.GetComponentInChildren(typeof(ParticleSystem));
                                dust.emissionRate *= 2;
                                dust.startLifetime *= 2;
                            }
                            if (policeTrigger.thievesCounter < 3)
                            {
                                GameObject fireObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), collision.contacts[0].point, new Quaternion());
                                ParticleSystem fire = (ParticleSystem)fireObj.GetComponent("ParticleSystem");
                                fire.startSize *= 10;

                                policeTrigger.missionComplete(10, 0.3f);

                                GameObject dust = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Dust"), thiefObject.transform.position, new Quaternion());
                                ParticleSystem p = (ParticleSystem)dust.GetComponent("ParticleSystem");
                                p.loop = false;
                                gameObject.SetActive(false);
                            } // end if policeTrigger.missionType == 10 && thievesCounter<3
                            else if (policeTrigger.thievesCounter == 3)
                            {
                                if (thiefCtrl != null)
                                {
                                    GameObject fireObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), thiefCtrl.transform.position, new Quaternion());
                                    fireObj.transform.parent = thiefCtrl.transform;
                                    ParticleSystem p = (ParticleSystem)fireObj.GetComponent("ParticleSystem");
                                    p.startSize *= 12.5f;
                                }
                                policeTrigger.missionComplete(10, 1.5f);
                            }
                        }
                    }
                    else if (Application.loadedLevelName == "LA_01")
                    {
                        // LA_01 mission 3 needs two vans, using the same respawn-and-pointer steps
                        // as NY_01 mission 8.
                        if (policeTrigger.missionType == 3)
                        {
                            policeTrigger.snipersCounter++;
                            if (policeTrigger.snipersCounter == 2)
                            {
                                policeTrigger.missionComplete(policeTrigger.missionType, 0.5f);
                            }
                            else
                            {
                                VanWithBombController vw = (VanWithBombController)collision.gameObject.GetComponent("VanWithBombController");
                                GameObject newVan = ((StreetSystem)GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem")).spawnThiefWithCarModel("van", 0, "missionObj", "VanWithBombController", vw.limo.gameObject, policeTrigger.snipersCounter);
                                policeTrigger.missionObjects.Add(newVan);

                                GameObject pointAtSuspect = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/MissionPointer"), newVan.transform.position, new Quaternion());
                                pointAtSuspect.transform.parent = newVan.transform;
                                Vector3 pointerPos = pointAtSuspect.transform.localPosition;
                                pointerPos.y = 4;
                                pointAtSuspect.transform.localPosition = pointerPos;
                                policeTrigger.missionObjects.Add(pointAtSuspect);
                            }

                        }
                        else if (policeTrigger.missionType == 5 && policeTrigger.thievesCounter < 3)
                        {
                            if (policeTrigger.thievesCounter == 1)
                            {
                                GameObject dustObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Dust"), thiefObject.transform.position, new Quaternion());
                                dustObj.transform.parent = thiefObject.transform;
                                ParticleSystem p = (ParticleSystem)dustObj.GetComponent("ParticleSystem");
                                p.startLifetime = p.startLifetime / 2;
                            }
                            else if (policeTrigger.thievesCounter == 2)
                            {
                                ParticleSystem dust = (ParticleSystem)thiefObject.GetComponentInChildren(typeof(ParticleSystem));
                                dust.emissionRate *= 2;
                                dust.startLifetime *= 2;
                            }
                            GameObject fireObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), collision.contacts[0].point, new Quaternion());
                            ParticleSystem fire = (ParticleSystem)fireObj.GetComponent("ParticleSystem");
                            fire.startSize *= 10;

                            policeTrigger.missionComplete(5, 0.3f);
                            gameObject.SetActive(false);
                        } // end if policeTrigger.missionType == 5 && thievesCounter<3
                        else if (policeTrigger.missionType == 5 && policeTrigger.thievesCounter == 3)
                        {
                            if (thiefCtrl != null)
                            {
                                GameObject fireObj = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"), thiefCtrl.transform.position, new Quaternion());
                                fireObj.transform.parent = thiefCtrl.transform;
                                ParticleSystem p = (ParticleSystem)fireObj.GetComponent("ParticleSystem");
                                p.startSize *= 12.5f;
                            }
                            policeTrigger.missionComplete(5, 1.5f);
                        }

                    }
                }

                policeTrigger.collider.enabled = true;
                // Re-enables the PoliceTrigger collider and runs its exit handler for the
                // suspect's collider, then resets the helicopter's projection.
                policeTrigger._OnTriggerExit(thiefObject.collider);
                ((HeliController)GameObject.Find("Helicopter").GetComponent("HeliController")).resetProj();

            } // end cought
        } // end if collision!=null
    } // end OnCollisionEnter
}
