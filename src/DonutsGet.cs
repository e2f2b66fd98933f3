/*
 * Pickup point for donuts: entering cuts input and shows the shared knob set to send "TakeDonuts"
 * here with direction true. TakeDonuts restores input, hides the point, spawns one DonutsGoal at
 * the spot stored in a DonutsGoalPos prefab and two police-model civil cars that each carry a
 * DonutsGoal, registers them as mission objects, and then destroys the pickup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DonutsGet : MonoBehaviour {
    private GameObject knob;
    PoliceTrigger pt;

    void Start() {
        pt = PoliceTrigger.Instance;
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
                if (!pt.missionObjects.Contains(knob)) {
                    pt.missionObjects.Add(knob);
                }
            } else {
                knob.SetActive(true);
            }
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).direction = true;
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).receiver = gameObject;
            ((Knob)knob.GetComponentInChildren(typeof(Knob))).msg = "TakeDonuts";
        }
    }

    public void TakeDonuts() {
        if (knob != null) {
            knob.SetActive(false);
            knob = null;
        }
        PlayerController pc = GameObject.Find("HeliControl").GetComponent<PlayerController>();
        pc.cutInput = false;
        List<Component> renderers = new List<Component>(GetComponentsInChildren(typeof(Renderer)));
        foreach (Component r in renderers) {
            ((Renderer)r).enabled = false;
        }

        // The position prefab is created only so its transform can be read, and it is destroyed
        // right after.
        GameObject posgo = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Donuts/DonutsGoalPos"));
        PoliceTrigger.Instance.missionObjects.Add(Instantiate(Resources.Load("MissionPrefabs/Donuts/DonutsGoal"), posgo.transform.position, posgo.transform.rotation));
        Destroy(posgo);

        StreetSystem street = (StreetSystem)GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem");
        // Two cars are spawned, each taken from the street system's civil spawner.
        for (int i = 0; i < 2; i++) {
            GameObject carGo = street.spawnCivilWithPoliceModel();
            posgo = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Donuts/DonutsGoal"));
            posgo.transform.parent = carGo.transform;
            // Parenting the goal to the car with a 11-unit upward offset makes the marker follow
            // the moving car.
            posgo.transform.localPosition = new Vector3(0, 11, 0);
            // The car is registered; its goal is a child object and is not added separately.
            PoliceTrigger.Instance.missionObjects.Add(carGo);
        }

        // Destroying the pickup ensures it can be taken only once.
        Destroy(this.gameObject);
    }
}
