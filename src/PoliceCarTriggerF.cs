using UnityEngine;

// Front sensor on the "PoliceCarTriggerF" child of a free-play police car. Behaviour comes with
// its own issue.
public class PoliceCarTriggerF : MonoBehaviour
{
}
