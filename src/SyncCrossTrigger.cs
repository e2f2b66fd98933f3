using System.Collections.Generic;
using UnityEngine;

// Parent of a crossing's CrossTriggers: switcher 0 stops every approach, k opens triggers[k-1].
// Members only so far; the light cycle comes with its own issue.
public class SyncCrossTrigger : MonoBehaviour
{
	public int switcher;
	public List<CrossTrigger> triggers = new List<CrossTrigger>();
}
