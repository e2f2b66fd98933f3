// What the patrol round needs in a city beside the city builder's objects: the police radio lines on
// PoliceTrigger (a catch and a spotting), the achievements popup and the wave banner's slow-motion clip.
// The crash-point gem is kinematic: the stand-in has no gravity to bring a launched gem back down near
// the car, so it stays where it is launched until it is picked up.
using UnityEngine;

public static class PatrolScene
{
	public static void Build(PoliceTrigger pt)
	{
		for (int k = 1; k <= 3; k++)
		{
			pt.nabbedRadioClips.Add(new AudioClip("radio_nabbed_0" + k));
			pt.spottedRadioClips.Add(new AudioClip("radio_spotted_0" + k));
		}
		var popup = CityScene.Put("AchievementsPopup", null, Vector3.zero, typeof(TweenPosition), typeof(AchievementsController)).GetComponent<AchievementsController>();
		popup.tween = popup.GetComponent<TweenPosition>();
		popup.tween.enabled = false;
		popup.icon = CityScene.Put("icon", popup.transform, Vector3.zero, typeof(UISprite)).GetComponent<UISprite>();
		GameObject.Find("crash_points").rigidbody.isKinematic = true;
		Assets.Clip("HelicopterGame_helicopter_engine_02_slow_motion_loop");
	}
}
