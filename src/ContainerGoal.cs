/*
 * Drop zone for a carried container: it starts inactive and untagged, and while the player is
 * inside, input is cut and the shared knob is shown and set to send "PutContainer" here.
 * PutContainer swaps the physics container for a static copy, moves the zone 4 units along x for
 * the next drop, re-enables the listed containers, and completes mission 9 on the third drop
 * through the shared baloonsCounter. turnOffContainersTriggers does the opposite to the containers
 * and is public but not called here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ContainerGoal : MonoBehaviour {
    PoliceTrigger pt;
    public List<GameObject> containers;
    private GameObject knob;

    void Start() {
        pt = PoliceTrigger.Instance;
        gameObject.tag = "";
        // It stays inactive until something else activates it.
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other) {
        PlayerController pc = other.GetComponent<PlayerController>();
        if (pc != null) {
            pc.cutInput = true;
            if (knob == null) {
                if (knob == null) {
                    knob = pt.knob;
                }
                knob.SetActive(true);
                // The Contains check keeps the shared knob listed only once in missionObjects,
                // however often the zone is entered.
                if (!pt.missionObjects.Contains(knob)) {
                    pt.missionObjects.Add(knob);
                }
            } else {
                knob.SetActive(true);
            }
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).direction = false;
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).receiver = gameObject;
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).msg = "PutContainer";
        }
    }

    void OnTriggerExit(Collider other) {
        PlayerController pc = other.GetComponent<PlayerController>();
        if (pc != null) {
            pc.cutInput = false;
            knob.SetActive(false);
        }
    }

    public void turnOffContainersTriggers() {
        foreach (GameObject g in containers) {
            if (g != null) {
                g.tag = "";
                g.collider.enabled = false;
                g.SendMessage("pointersOff");
            }
        }
    }

    public void PutContainer() {
        pt.baloonsCounter++;
        // The first object found with the clone name is removed, whichever container that is.
        GameObject containerToPut = GameObject.Find("ContainerPhys(Clone)");
        Vector3 p = transform.position;
        // The static copy is always placed at height 2, whatever the zone's own height.
        p.y = 2;
        GameObject containerPut = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Containers/Container"), p, transform.rotation);
        containerPut.collider.enabled = false;
        containerPut.tag = "";
        pt.missionObjects.Add(containerPut);
        Destroy(containerToPut);

        p = transform.position;
        // Each drop shifts the zone along x, e.g. from x=10 to 14, then to 18.
        p.x += 4;
        transform.position = p;

        foreach (GameObject g in containers) {
            if (g != null) {
                g.SendMessage("pointersOn");
                g.collider.enabled = true;
                g.tag = "missionObj";
            }
            
        }
        // The counter is shared through PoliceTrigger, and only an exact value of 3 completes the
        // mission.
        if (pt.baloonsCounter == 3) {
            pt.missionComplete(9, 1);
        }
        knob.SetActive(false);
        // Input is restored on the object named "HeliControl", since no player reference is kept
        // here.
        GameObject.Find("HeliControl").GetComponent<PlayerController>().cutInput = false;
        gameObject.tag = "";
        this.gameObject.SetActive(false);
    }
}
