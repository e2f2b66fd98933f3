/*
 * Keeps the route's checkpoints in child order and leaves only the first one active at start.
 * ActivateNext reveals the entry after the head, and Report removes a passed checkpoint; when the
 * list is empty the mission completes with a type chosen from the loaded level's name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CoastGuardManager : MonoBehaviour {
    public List<CoastGuardCheckpoints> list = new List<CoastGuardCheckpoints>();
    /// <summary>
    /// Defaults to 8 and becomes 7 on "NY_01" or 6 on "LA_01".
    /// </summary>
    private int missionType = 8;
    public UnityEngine.Object prevParticle;

    void Start() {
        if (Application.loadedLevelName == "NY_01") {
            missionType = 7;
        } else if (Application.loadedLevelName == "LA_01") {
            missionType = 6;
        }
        list = new List<Component>(GetComponentsInChildren(typeof(CoastGuardCheckpoints))).ConvertAll(c => (CoastGuardCheckpoints)c);
        for (int i = 0; i < list.Count; i++) {
            list[i].gameObject.SetActive(false);
        }
        // The route needs at least one checkpoint child, since list[0] throws on an empty list.
        list[0].gameObject.SetActive(true);
    }

    public void Report(CoastGuardCheckpoints t, UnityEngine.Object o) {
        list.Remove(t);
        if (list.Count == 0) {
            PoliceTrigger.Instance.missionComplete(missionType, .3f);
            return;
        }

        if (prevParticle != null) {
            Destroy(prevParticle);
        }
        // The passed checkpoint stays until the next Report destroys it; the last one is kept
        // because completion returns first.
        prevParticle = o;
    }

    public void ActivateNext(CoastGuardCheckpoints t, UnityEngine.Object o) {
        // list[0] is the checkpoint being passed, so index 1 is the next one; e.g. with 3 left,
        // entering the head reveals the second.
        if (list.Count > 1) {
            list[1].gameObject.SetActive(true);
            list[1].gameObject.renderer.enabled = true;
        }
    }
}
