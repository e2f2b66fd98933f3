/*
 * Checkpoint that reacts only to the player: entering asks the parent CoastGuardManager to reveal
 * the following checkpoint, and leaving plays a one-shot clip, reports this checkpoint to the
 * manager, and turns off its collider and renderer.
 */
using UnityEngine;

public class CoastGuardCheckpoints : MonoBehaviour {

    void OnTriggerEnter(Collider other) {
        if (other.GetComponent("PlayerController") == null) {
            return;
        }
        ((CoastGuardManager)transform.parent.gameObject.GetComponent("CoastGuardManager")).ActivateNext(this, this.gameObject);
    }

    void OnTriggerExit(Collider other) {
        if (other.GetComponent("PlayerController") == null) {
            return;
        }

        ((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("Samples/zebranie_okregu"));
        tag = "";
        ((CoastGuardManager)transform.parent.gameObject.GetComponent("CoastGuardManager")).Report(this, this.gameObject);
        ((Collider)this.GetComponent("Collider")).enabled = false;
        renderer.enabled = false;
    }
}
