using UnityEngine;

// Front sensor on the "PoliceCarTriggerF" child of a free-play police car: a car ahead that is not
// its suspect makes the police car avoid it. The police car turns the sensor off (enabled) while
// it is out of view, and then it senses nothing.
public class PoliceCarTriggerF : MonoBehaviour
{
	public PoliceCarController me;
	private float tt;

	void Start()
	{
		me = (PoliceCarController)transform.parent.GetComponent("PoliceCarController");
	}

	void OnTriggerEnter(Collider other)
	{
		CarController cc = (CarController)other.gameObject.GetComponent("CarController");
		if (enabled && me != null && cc != null && cc != me.thiefCtrl)
			me.tryToAvoid = true;
	}

	// While something stays inside, avoidance is cleared about every second.
	void OnTriggerStay(Collider other)
	{
		if (me == null)
			return;
		if (tt > 1f)
		{
			me.tryToAvoid = false;
			tt = 0f;
		}
		tt += Time.deltaTime;
	}

	void OnTriggerExit(Collider other)
	{
		if (me != null)
			me.tryToAvoid = false;
	}
}
