/*
 * A falling object for mission 5. animStart sets it moving down and forward with a tumbling spin.
 * Touching a CoastGuardBoat_Suicide trigger plays a sound and reports mission 5 complete with
 * 0.3f.
 */
using UnityEngine;

public class Suicide : MonoBehaviour {

    public bool bAnimate;

    PoliceTrigger pt;
    int missionID;

    void Start()
    {
        bAnimate = false;

        pt = PoliceTrigger.Instance;
        missionID = 5;
    }
    void Update()
    {
        if (bAnimate)
        {
            // Moves 7.5 units down and 4 forward per second in local axes, and spins 120 degrees
            // per second about the (1,0,1) axis.
            Vector3 v = new Vector3(0, -7.5f, 4);
            Vector3 v1 = v * Time.deltaTime;
            transform.Translate(v1);
            transform.Rotate(new Vector3(1.0f, 0.0f, 1.0f), 120 * Time.deltaTime);
        }
    }
    public void animStart()
    {
        bAnimate = true;
    }

    /// <summary>
    /// Runs whenever the renderer leaves every camera, moving or not. It stops the motion and hides
    /// this renderer and all child renderers.
    /// </summary>
    void OnBecameInvisible()
    {
        bAnimate = false;
        renderer.enabled = false;

        System.Collections.Generic.List<Renderer> ren = new System.Collections.Generic.List<Component>(GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c => { return (Renderer)c; });

        foreach (Renderer r in ren)
        {
            r.enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (((CoastGuardBoat_Suicide)(other.GetComponent("CoastGuardBoat_Suicide"))) != null)
        {
            ((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/auto_wpada_do_wody"));
            pt.missionComplete(missionID, 0.3f);
        }
    }
}
