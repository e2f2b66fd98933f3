using UnityEngine;

// Popup that shows a reached achievement; Instance is null while no popup exists. Behaviour
// comes with its own issue.
public class AchievementsController : MonoBehaviour
{
	private static AchievementsController _instance = null;

	public static AchievementsController Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	public void ShowAchievement(int id)
	{
	}
}
