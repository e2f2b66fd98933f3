using System.Collections.Generic;
using UnityEngine;

// Parent of a crossing's CrossTriggers (ordered by id): switcher 0 stops every approach, k opens
// triggers[k-1]. The crossing starts all red, then gives each approach green in turn for that
// trigger's time, releasing the cars waiting there.
public class SyncCrossTrigger : MonoBehaviour
{
	public int switcher;
	public List<CrossTrigger> triggers = new List<CrossTrigger>();
	private float timer;

	void Start()
	{
		triggers = new List<CrossTrigger>(GetComponentsInChildren<CrossTrigger>());
		triggers.Sort((a, b) => a.id.CompareTo(b.id));
	}

	void Update()
	{
		timer -= Time.deltaTime;
		if (timer > 0f || triggers.Count == 0)
			return;
		switcher = switcher % triggers.Count + 1;
		// CrossTrigger.Start leaves its collider off; the crossing turns them on.
		foreach (CrossTrigger t in triggers)
			t.collider.enabled = true;
		CrossTrigger open = triggers[switcher - 1];
		timer = open.time;
		open.canGo();
	}
}
