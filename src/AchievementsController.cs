using System.Collections;
using UnityEngine;

// Popup that shows a reached achievement: its icon ("achievement_" + HeyZap index) slides in for
// a few seconds and out again. Instance is null while no popup exists.
public class AchievementsController : MonoBehaviour
{
	private static AchievementsController _instance = null;

	public static AchievementsController Instance
	{
		get { return _instance; }
	}

	public UISprite icon;
	public UITweener tween;

	void Awake()
	{
		_instance = this;
	}

	public void ShowAchievement(int id)
	{
		icon.spriteName = "achievement_" + id;
		StopAllCoroutines();
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		tween.Play(true);
		yield return new WaitForSeconds(3f);
		tween.Play(false);
	}
}
