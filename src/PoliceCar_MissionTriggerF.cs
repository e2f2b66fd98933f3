/*
 * A trigger under a mission police car. It sets the parent controller's tryToAvoid while a
 * CarController without EnemiesController enters, and it clears the flag on exit.
 */
using UnityEngine;

public class PoliceCar_MissionTriggerF : MonoBehaviour
{
    public PoliceCarController_Mission me;
    public float tt;
    public float dist = 10.0f;

    void OnTriggerEnter(Collider other)
    {
        if (((CarController)other.gameObject.GetComponent("CarController")) != null && ((EnemiesController)(other.gameObject.GetComponent("EnemiesController"))) == null)
            if (me != null)
                me.tryToAvoid = true;
    }

    void OnTriggerStay(Collider other)
    {
        if (me != null)
        {
            // Any collider staying inside clears the flag about once a second, after which tt
            // restarts from 0.
            if (tt > 1.0f)
            {
                me.tryToAvoid = false;
                tt = 0.0f;
            }

            tt += Time.deltaTime;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (me != null)
            me.tryToAvoid = false;
    }

    void Start()
    {
        me = (PoliceCarController_Mission)gameObject.transform.parent.GetComponent("PoliceCarController_Mission");
    }
}
