/*
 * Spot where the player deploys a sniper: entering cuts input, shows the shared knob set to send
 * "SniperDeployed" here, and hides "ptr" pointers within 5 units; leaving restores input and
 * pointers and releases the knob. SniperDeployed spawns the sniper prefab at sniperPos, completes
 * mission 7, untags the spot and disables its collider, hides the nearby pointers again, restores
 * input on "HeliControl" and plays a one-shot clip.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DeploySniper : MonoBehaviour {
    private Transform sniperPos;
    private Collider cc;
    private PoliceTrigger pt;
    private PlayerController pc;
    private int missionType;
    public GameObject knob;
    /// <summary>
    /// Becomes true the first time the knob is set up here and is never cleared.
    /// </summary>
    bool init;

    void Start() {
        // GetComponentInChildren checks this object first, and every object has a Transform, so
        // sniperPos is this object's own transform.
        sniperPos = (Transform)GetComponentInChildren(typeof(Transform));
        cc = (Collider)this.GetComponent("Collider");
        pt = PoliceTrigger.Instance;
        missionType = 7;
        // Because sniperPos is this transform, this -90 degree turn about x is also the sniper's
        // spawn rotation.
        transform.Rotate(new Vector3(1, 0, 0), -90);
    }

    void OnTriggerEnter(Collider other) {
        if (other.GetComponent("PlayerController") != null) {
            PlayerController pc = (PlayerController)other.gameObject.GetComponent("PlayerController");
            pc.cutInput = true;

            // The knob is cleared on exit, so every new entry takes it from pt again, sets its
            // receiver and msg, and adds it to missionObjects again.
            if (knob == null || !init) {
                if (knob == null) {
                    knob = pt.knob;
                }
                knob.SetActive(true);
                ((Knob)knob.GetComponentInChildren(typeof(Knob))).receiver = gameObject;
                ((Knob)knob.GetComponentInChildren(typeof(Knob))).msg = "SniperDeployed";
                pt.missionObjects.Add(knob);
                init = true;
            } else {
                knob.SetActive(true);
            }

            List<GameObject> pointers = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
            foreach (GameObject go in pointers) {
                // Hides pointers whose pivots are within 5 units while the player is on the spot.
                if (Vector3.Distance(go.transform.position, transform.position) < 5) {
                    List<Renderer> rList = (new List<Component>(go.GetComponentsInChildren(typeof(Renderer)))).ConvertAll(c => (Renderer)c);
                    foreach (Renderer r in rList) {
                        r.enabled = false;
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.GetComponent("PlayerController") != null) {
            PlayerController pc = (PlayerController)other.gameObject.GetComponent("PlayerController");
            pc.cutInput = false;
            if (knob != null) {
                knob.SetActive(false);
                // Dropping the reference makes the next entry take the knob from pt and set it up
                // again.
                knob = null;
            }

            List<GameObject> pointers = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
            foreach (GameObject go in pointers) {
                if (Vector3.Distance(go.transform.position, transform.position) < 5) {
                    List<Renderer> rList = (new List<Component>(go.GetComponentsInChildren(typeof(Renderer)))).ConvertAll(c => (Renderer)c);
                    foreach (Renderer r in rList) {
                        r.enabled = true;
                    }
                }
            }
        }
    }

    public void SniperDeployed() {
        if (knob != null) {
            knob.SetActive(false);
        }
        // The sniper is registered as a mission object with an empty tag.
        pt.AddMissionObjectWithTag(Instantiate(Resources.Load("MissionPrefabs/UnitPrefabs/Sniper"), sniperPos.position, sniperPos.rotation), "");
        pt.missionComplete(missionType, 1);
        tag = "";
        // Untagging and disabling the collider end the spot's trigger events after deployment.
        cc.enabled = false;

        // The pointers are hidden again so they stay off after the spot is used.
        List<GameObject> pointers = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
        foreach (GameObject go in pointers) {
            if (Vector3.Distance(go.transform.position, transform.position) < 5) {
                List<Renderer> rList = (new List<Component>(go.GetComponentsInChildren(typeof(Renderer)))).ConvertAll(c => (Renderer)c);
                foreach (Renderer r in rList) {
                    r.enabled = false;
                }
            }
        }

        PlayerController pc = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");
        // Input cut on entry is released here, because the player may still be inside the trigger.
        pc.cutInput = false;

        ((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/polozenie_wiezyczki"));
    }
}
