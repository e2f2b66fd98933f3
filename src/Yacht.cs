/*
 * Turns a yacht into a coast-guard chase target when the police trigger reaches it. On the first
 * such contact it spawns a CoastGuardBoat at the nearest point of the CoastGuards prefab and gives
 * the boat this yacht as its target. On every police-trigger contact it enables the minimap, hands
 * the yacht to the HeliController's light and hides nearby ptr markers. _OnTriggerExit, reached
 * through HeliController, shows the markers again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Yacht : MonoBehaviour
{
    /// <summary>
    /// Ensures at most one coast-guard boat is spawned for this yacht.
    /// </summary>
    private bool bCompleted;
    public bool isInTrigger;
    private HeliController hc;

    // Use this for initialization
    void Start()
    {
        bCompleted = false;
        isInTrigger = false;
        transform.Rotate(new Vector3(1.0f, 0f, 0f), -90f);

        hc = (HeliController)GameObject.Find("Helicopter").GetComponent("HeliController");
    }

    void OnTriggerEnter(Collider other)
    {
        // Set for any collider, before the PoliceTrigger check, whereas _OnTriggerExit clears it
        // only for the police trigger.
        isInTrigger = true;

        if (other.gameObject.GetComponent<PoliceTrigger>() != null)
        {
            if (!bCompleted)
            {
                GameObject CG = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Yachts/CoastGuards"));
                // GetComponentsInChildren includes the root transform; removing it leaves only the
                // spawn points.
                List<Transform> nodes = new List<Component>(CG.GetComponentsInChildren(typeof(Transform))).ConvertAll<Transform>(c => (Transform)c);
                nodes.Remove(CG.transform);

                float minDist = float.MaxValue;
                int idx = 0;

                for (int i = 0; i < nodes.Count; i++)
                {
                    // The strict comparison keeps the first of tied points, and index 0 is used if
                    // no point is closer than float.MaxValue.
                    if (Vector3.Distance(nodes[i].transform.position, transform.position) < minDist)
                    {
                        minDist = Vector3.Distance(nodes[i].transform.position, transform.position);
                        idx = i;
                    }
                }

                GameObject CGBoat = (GameObject)Instantiate(Resources.Load("MissionPrefabs/UnitPrefabs/CoastGuardBoat"), nodes[idx].position, new Quaternion());
                CGBoat.tag = "policeCars";
                PoliceTrigger.Instance.missionObjects.Add(CGBoat);
                   
                // The prefab instance served only to supply the spawn position and is discarded.
                Destroy(CG);

                ((CoastGuardBoat)CGBoat.GetComponent("CoastGuardBoat")).boat = this.gameObject;

                bCompleted = true;
            }

            ((MiniMap)GameObject.Find("Helicopter").GetComponent("MiniMap")).enabled = true;
            // The field is set before setYacht, whose resetProj step may clear it when a light is
            // already locked, and setYacht then assigns it again.
            hc.yacht = this.gameObject;
            hc.setYacht(this.gameObject);


            List<GameObject> ptrCollection = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
            foreach (GameObject ptr in ptrCollection)
            {
                // Hides markers within 5 units of the yacht.
                if (Vector3.Distance(ptr.transform.position, transform.position) < 5.0f)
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
    /// Called by HeliController with the PoliceTrigger collider when the light loses range. It
    /// returns early for any other collider.
    /// </summary>
    public void _OnTriggerExit(Collider other)
    {

        if (other.gameObject.GetComponent<PoliceTrigger>() == null)
            return;

        isInTrigger = false;

        List<GameObject> ptrCollection = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
        foreach (GameObject ptr in ptrCollection)
        {
            // Shows markers within 10 units, a wider radius than the 5 used to hide them.
            if (Vector3.Distance(ptr.transform.position, transform.position) < 10.0f)
            {
                List<Renderer> ptrchilds = new List<Component>(ptr.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c => (Renderer)c);

                foreach (Renderer ptrrend in ptrchilds)
                {
                    ptrrend.enabled = true;
                }
            }
        }
    }

    void OnBecameVisible()
    {

    }

    void OnBecameInvisible()
    {

    }
}
