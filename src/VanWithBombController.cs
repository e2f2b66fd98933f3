using UnityEngine;

// Bomb van of the limo missions, driving from start towards the limo at goal. Behaviour comes
// with its own issue.
public class VanWithBombController : EnemiesController
{
	public PoliceCarController_Mission limo;
	public StreetNode start;
	public StreetNode goal;
}
