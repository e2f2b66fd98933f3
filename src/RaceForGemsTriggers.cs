/*
 * A single gem that drifts toward the player while the player is inside its trigger. Within 5
 * units it spawns a particle, hides itself and reports to the RaceForGems on its parent.
 */
using UnityEngine;

public class RaceForGemsTriggers : MonoBehaviour
{
    float speed;

    PoliceTrigger pt;

    void Start()
    {
        speed = 1.0f;
        pt = PoliceTrigger.Instance;
    }

    void OnTriggerEnter(Collider other)
    {
        if (pt.bPause)
        {
            pt.bPause = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<PlayerController>() == null)
            return;

        // Moves a deltaTime-scaled share of the offset, so the pull is stronger the farther away
        // the player is.
        Vector3 v = (other.transform.position - transform.position) * Time.deltaTime * speed;
        transform.Translate(v);

        if (Vector3.Distance(other.transform.position, transform.position) < 5.0f)
        {
            // Disabling the collider below ends trigger callbacks for this gem, so Report runs
            // once for it.
            Object effect = Instantiate(Resources.Load("bonus_particle"), transform.position, transform.rotation);

            ((SphereCollider)GetComponent("SphereCollider")).enabled = false;
            renderer.enabled = false;

            ((RaceForGems)transform.parent.gameObject.GetComponent("RaceForGems")).Report(this, effect);
        }
    }
}
