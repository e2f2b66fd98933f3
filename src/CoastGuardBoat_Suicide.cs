/*
 * Steers a boat toward the PoliceTrigger object while that object is inside this trigger, then
 * plays an animation on the linked suicide object once the boat has stayed near a marker long
 * enough. On entry the "missionObj" tag moves from this boat to suicide, nearby "ptr" pointers are
 * hidden and pointerRenderer is shown; on exit all three are reversed. Each physics step inside
 * the trigger turns and moves the boat and, near the marker, adds to a timer; past 2 seconds it
 * sends "animStart" once, and bCompleted2 blocks any repeat.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoastGuardBoat_Suicide : MonoBehaviour {
    PoliceTrigger pt;
    /// <summary>
    /// Set after "animStart" is sent, which stops both the steering and the timer in OnTriggerStay.
    /// </summary>
    private bool bCompleted2;
    public GameObject suicide;
    /// <summary>
    /// Seconds spent within 7.5 units of the marker; it is never reset, so time from separate
    /// visits adds up.
    /// </summary>
    private float timer;
    public Renderer pointerRenderer;

    void Start() {
        // Cached from the singleton because OnTriggerStay reads its position on every physics
        // step.
        pt = PoliceTrigger.Instance;
        bCompleted2 = false;
        timer = 0;
    }

    void OnTriggerEnter(Collider other) {
        if (other.GetComponent<PoliceTrigger>() != null) {
            suicide.tag = "missionObj";
            tag = "";
            List<GameObject> pointers = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
            foreach (GameObject go in pointers) {
                // Pointers are matched by distance, not by parent: any "ptr"-tagged object whose
                // pivot lies within 10 units of the boat has every renderer beneath it switched.
                if (Vector3.Distance(go.transform.position, transform.position) < 10) {
                    List<Renderer> rList = (new List<Component>(go.GetComponentsInChildren(typeof(Renderer)))).ConvertAll(c => (Renderer)c);
                    foreach (Renderer r in rList) {
                        r.enabled = false;
                    }
                }
            }
            pointerRenderer.enabled = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.GetComponent<PoliceTrigger>() != null) {
            suicide.tag = "";
            tag = "missionObj";
            List<GameObject> pointers = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
            foreach (GameObject go in pointers) {
                if (Vector3.Distance(go.transform.position, transform.position) < 10) {
                    List<Renderer> rList = (new List<Component>(go.GetComponentsInChildren(typeof(Renderer)))).ConvertAll(c => (Renderer)c);
                    foreach (Renderer r in rList) {
                        r.enabled = true;
                    }
                }
            }
            pointerRenderer.enabled = false;
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.GetComponent("PoliceTrigger") != null && !bCompleted2) {
            Vector3 p = pt.transform.position;
            // The target is flattened to the boat's own height, so the boat turns only about the
            // vertical axis.
            p.y = transform.position.y;
            // Inside 2 units the boat stops moving but still counts time near the marker.
            if (Vector3.Distance(p, transform.position) > 2) {
                Quaternion rotation = Quaternion.LookRotation(p - transform.position, Vector3.up);
                // The slerp factor deltaTime*2 turns a share of the remaining angle each step,
                // e.g. 0.04 of it at 50 steps per second; the boat then moves forward at 8 units
                // per second.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2);
                Vector3 delta = transform.forward * Time.deltaTime * 8;
                transform.Translate(delta, Space.World);
            }

            // The tint turns green and the timer runs only while the boat is within 7.5 units of
            // the marker, and the animation fires only when the total is strictly above 2 seconds.
            if (Vector3.Distance(transform.position, pointerRenderer.gameObject.transform.position) < 7.5f) {
                pointerRenderer.material.SetColor("_TintColor", Color.green);
                timer += Time.deltaTime;
                if (timer > 2) {
                    suicide.SendMessage("animStart");
                    bCompleted2 = true;
                }
            }

        }
    }
}
