/*
 * On the player's first entry, spawns a fire and a smoke prefab at each Transform under this
 * object and registers them as mission objects, then turns off its collider so this runs once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ExplosionMovie : MonoBehaviour {
    private List<Component> particlePos;
    PoliceTrigger pt;
    
    void Start() {
        // The list includes this object's own Transform, so one fire and smoke pair also appears
        // at its own position.
        particlePos = new List<Component>(GetComponentsInChildren(typeof(Transform)));
        pt = PoliceTrigger.Instance;
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.GetComponent<PlayerController>() != null) {
            foreach (Component c in particlePos) {
                Transform t = (Transform)c;
                pt.missionObjects.Add(Instantiate(Resources.Load("MissionPrefabs/MissionRace/FireMovie"), t.transform.position, t.transform.rotation));
                pt.missionObjects.Add(Instantiate(Resources.Load("MissionPrefabs/MissionRace/SmokeMovie"), t.transform.position, t.transform.rotation));
            }
            collider.enabled = false;
        }
    }
}
