/*
 * Delivery point for donuts: the player's entry cuts input, hides this object's renderers, and
 * shows the shared knob set to send "GiveDonuts" here, while each physics step inside holds the
 * player over this point. GiveDonuts releases the knob, restores input, untags and hides the
 * point, disables its collider, and raises the shared baloonsCounter, completing mission 4 when it
 * reaches 3.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DonutsDeploy : MonoBehaviour {
    private GameObject knob;
    PoliceTrigger pt;

    void Start() {
        pt = PoliceTrigger.Instance;
    }

    void OnTriggerEnter(Collider other) {
        PlayerController pc = (PlayerController)other.GetComponent("PlayerController");
        if (pc != null) {
            pc.cutInput = true;
            renderer.enabled = false;
            // GetComponentsInChildren includes this object's own renderer as well as every
            // child's.
            List<Component> renderers = new List<Component>(GetComponentsInChildren(typeof(Renderer)));
            foreach (Component r in renderers) {
                ((Renderer)r).enabled = false;
            }
            if (knob == null) {
                if (knob == null) {
                    knob = pt.knob;
                }
                knob.SetActive(true);
                if (!pt.missionObjects.Contains(knob)) {
                    pt.missionObjects.Add(knob);
                }
            } else {
                knob.SetActive(true);
            }
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).direction = false;
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).receiver = gameObject;
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).msg = "GiveDonuts";
        }
    }

    void OnTriggerStay(Collider other) {
        PlayerController pc = (PlayerController)other.GetComponent("PlayerController");
        if (pc != null) {
            Vector3 pos = transform.position;
            // Only x, z and rotation are copied, so the player keeps its own height while held
            // over the point.
            pos.y = pc.transform.position.y;
            pc.transform.position = pos;
            pc.transform.rotation = transform.rotation;
        }
    }

    public void GiveDonuts() {
        if (knob != null) {
            knob.SetActive(false);
            knob = null;
        }
        PlayerController pc = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");
        pc.cutInput = false;
        tag = "";
        List<Component> renderers = new List<Component>(GetComponentsInChildren(typeof(Renderer)));
        foreach (Component r in renderers) {
            ((Renderer)r).enabled = false;
        }
        PoliceTrigger.Instance.baloonsCounter++;
        // Only an exact count of 3 completes the mission.
        if (PoliceTrigger.Instance.baloonsCounter == 3) {
            PoliceTrigger.Instance.missionComplete(4, .3f);
        }
        // With the collider off the point cannot be used again.
        collider.enabled = false;
    }
}
