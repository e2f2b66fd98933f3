// The prefabs and clips a city loads: "PrefabsSuspect/HUD" (HUDController and MenuInGame on its root; the helicopter
// choice, HUD elements, pause menu, time-out and result panels below), the loading indicator and the blank scenery.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CityAssets
{
	static readonly string[] Scenery = { "Assets_LA", "AssetsNY01", "AssetsNY01a", "AssetsNY02", "AssetsNY02a", "AssetsNY03",
		"AssetsNY03a", "AssetsNY04", "AssetsNY05", "Art_highend_only", "Art_lowend_ony", "AssetsMiami01", "AssetsMiami01a",
		"AssetsMiami02", "AssetsMiami02a", "AssetsMiami03", "AssetsMiami03a", "AssetsMiami04", "AssetsMiami04a",
		"Assets_Art_highend_only", "Asset_Art_lowend_only" };

	public static void Register()
	{
		foreach (var s in Scenery) Assets.Prefab(s, () => new GameObject(s));
		Assets.Prefab("PrefabsSuspect/HUD", Hud);
		Assets.Prefab("LoadingIndicator/AdditionalLoadingIndicator", () =>
		{
			var go = Scenes.Obj("AdditionalLoadingIndicator", null, typeof(GUITexture), typeof(AdditionalLoadingIndicator));
			go.GetComponent<AdditionalLoadingIndicator>().indicator = Assets.Blank("loading_indicator");
			return go;
		});
		Assets.Clip("HelicopterGame_bonus_take_02", "HelicopterGame_helicopter_hit_wall_loop_01", "HelicopterGame_przewijanie_komiksu_01",
			"02_collect_coins_sound_01", "HelicopterGame_new_wave_01", "Samples/misja_przegrana");
		for (int k = 1; k <= 5; k++) Assets.Clip("HelicopterGame_car_crash_0" + k);
	}

	// A button: a tap sends fn to target, as an NGUI UIButtonMessage does.
	public static GameObject Button(string name, Transform parent, GameObject target, string fn)
	{
		var go = Scenes.Obj(name, parent, typeof(BoxCollider), typeof(UISprite), typeof(UIButtonMessage));
		var m = go.GetComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = fn;
		return go;
	}

	// Gives each unset public field of c whose type is one of types a new child named after the field
	// (tweens start stopped, as the scripts play them).
	public static void Fill(Component c, params Type[] types)
	{
		// GetFields returns only public fields, so private ones are never filled. For example, an
		// empty public UILabel field "title" gets a child "title" carrying a UILabel, and the
		// field then points at that label. A GameObject field gets a bare child, and the field
		// holds the child itself.
		foreach (var f in c.GetType().GetFields())
		{
			// Fields that already hold an object are skipped, so callers can set some fields by
			// hand first and let Fill create only the rest.
			if (Array.IndexOf(types, f.FieldType) < 0 || f.GetValue(c) as UnityEngine.Object != null) continue;
			var go = Scenes.Obj(f.Name, c.transform, f.FieldType == typeof(GameObject) ? new Type[0] : new[] { f.FieldType });
			if (go.GetComponent<UITweener>() != null) go.GetComponent<UITweener>().enabled = false;
			f.SetValue(c, f.FieldType == typeof(GameObject) ? go : (object)go.GetComponent(f.FieldType));
		}
	}

	static GameObject Panel(string name, Transform parent, List<GameObject> stars, params Type[] types)
	{
		var go = Scenes.Obj(name, parent, types);
		// Only the component of the last type is filled, so callers must list the controller
		// script last in types.
		Fill(go.GetComponent(types[types.Length - 1]), typeof(GameObject), typeof(UILabel));
		// When a list is given, it receives four children named "star0" to "star3"; the caller
		// then hands that list to the panel's controller.
		for (int k = 0; k < 4 && stars != null; k++) stars.Add(Scenes.Obj("star" + k, go.transform));
		// Each panel starts inactive, so nothing shows until a script activates it.
		go.SetActive(false);
		return go;
	}

	static GameObject Hud()
	{
		var root = Scenes.Obj("HUD", null, typeof(HUDController), typeof(MenuInGame));
		var t = root.transform;
		// The UI stands apart from the world, as on its own layer: its button colliders never meet the cars.
		t.position = new Vector3(0f, -10000f, 0f);
		// The selector, elements and pause menu are built before the result panels, and each
		// helper returns its own root to be stored on HUDController.
		var hc = root.GetComponent<HUDController>();
		hc.heliSelector = HeliSelector(t);
		hc.HUD = Elements(t, root);
		hc.pause = Pause(t, root);
		var mc = new List<GameObject>();
		hc.missionCompleted = Panel("missionCompleted", t, mc, typeof(AudioSource), typeof(MissionCompleteGUI), typeof(MissionCompleteController));
		var m = hc.missionCompleted.GetComponent<MissionCompleteController>();
		m.stars = mc;
		m.successSnd = new AudioClip("mission_success");
		m.failSnd = new AudioClip("mission_fail");
		// Continue and Retry are sent to the result controller's own object, while the time-out
		// and gem-race buttons below are sent to the HUD root.
		Button("Continue", m.transform, m.gameObject, "Continue");
		Button("Retry", m.transform, m.gameObject, "Retry");
		hc.timeOut = Panel("timeOut", t, null, typeof(TimeOutController));
		Button("Restart", hc.timeOut.transform, root, "RestartGame");
		Button("MainMenu", hc.timeOut.transform, root, "BackToMainMenu");
		// ChallengeFriend is sent to the time-out panel itself, unlike its two sibling buttons.
		Button("ChallengeFriend", hc.timeOut.transform, hc.timeOut, "ChallengeFriend");
		hc.gemsTutorial = Scenes.Obj("gemsTutorial", t);
		Button("GemsTutorialOK", hc.gemsTutorial.transform, root, "GemsTutorialClicked");
		hc.gemsTutorial.SetActive(false);
		var rfg = new List<GameObject>();
		hc.Rfg = Panel("Rfg", t, rfg, typeof(RfgCompleteController));
		hc.Rfg.GetComponent<RfgCompleteController>().stars = rfg;
		Button("Restart", hc.Rfg.transform, root, "RestartGame");
		Button("MainMenu", hc.Rfg.transform, root, "BackToMainMenu");
		return root;
	}

	// "CHOOSE_HELI": its panels start hidden until RunHeliSelector; OK, Prev and Next sit on their tweened panels.
	static GameObject HeliSelector(Transform parent)
	{
		var sel = Scenes.Obj("CHOOSE_HELI", parent, typeof(HeliSelect)).GetComponent<HeliSelect>();
		Fill(sel, typeof(TweenPosition), typeof(TweenAlpha));
		// locked is the TweenAlpha that Fill created. Its start value is 0, and it gets a sprite
		// at alpha 0 so its fade begins from invisible.
		sel.locked.from = 0f;
		sel.locked.gameObject.AddComponent<UISprite>().alpha = 0f;
		Button("OK", sel.okTween.transform, sel.gameObject, "OK");
		Button("Prev", sel.leftArrow.transform, sel.gameObject, "Prev");
		Button("Next", sel.rightArrow.transform, sel.gameObject, "Next");
		// These are the four level labels, created under the stats panel.
		for (int k = 0; k < 4; k++) sel.levels.Add(Scenes.Obj("level" + k, sel.heliStatsTween.transform, typeof(UILabel)));
		// This runs after all children exist. Deactivating each direct child also hides the
		// buttons nested under the tween panels.
		foreach (Transform c in sel.transform) c.gameObject.SetActive(false);
		return sel.gameObject;
	}

	// The HUD elements: active from the start (HUDElements.Instance is needed before the choice), their
	// children hidden until ShowStartHUD, the bonus and multiplier icons' holders shown.
	static GameObject Elements(Transform parent, GameObject root)
	{
		var go = Scenes.Obj("HUDElements", parent, typeof(HUDElements));
		var e = go.GetComponent<HUDElements>();
		e.calibrate = Button("calibrate", go.transform, go, "Calibrate");
		e.pauseGame = Button("pauseGame", go.transform, root, "Pause");
		e.changeCamera = Button("changeCamera", go.transform, go, "ChangeCamera");
		e.waveCompleted = Scenes.Obj("waveCompleted", go.transform, typeof(TweenPosition));
		e.waveCompletedTween = e.waveCompleted.GetComponent<TweenPosition>();
		e.waveCompletedTween.enabled = false;
		e.bonusSprite = Scenes.Obj("bonusSprite", Scenes.Obj("bonusIcon", go.transform).transform, typeof(UIFilledSprite)).GetComponent<UIFilledSprite>();
		e.multiplierSprite = Scenes.Obj("multiplierSprite", Scenes.Obj("multiplierIcon", go.transform).transform, typeof(UIFilledSprite)).GetComponent<UIFilledSprite>();
		e.timeObject = Scenes.Obj("timeObject", go.transform);
		e.timeText = Scenes.Obj("timeText", e.timeObject.transform, typeof(UILabel)).GetComponent<UILabel>();
		// Fill runs after the explicit assignments, so it creates only the fields still empty,
		// such as labels and sliders.
		Fill(e, typeof(GameObject), typeof(UILabel), typeof(UISlider));
		e.bonusExplanations.AddRange(new[] { "+5 seconds", "+5000 points", "Nothing!", "Speed +25%", "+1000 points", "+10 seconds",
			"Slower suspects", "Speed +50%", "Faster turning" });
		// Only direct children whose names end in "Icon" stay active; all others start hidden.
		foreach (Transform c in go.transform) c.gameObject.SetActive(c.name.EndsWith("Icon"));
		return go;
	}

	// The pause menu: resume, restart, main menu and options on top; the in-game settings below.
	static GameObject Pause(Transform parent, GameObject root)
	{
		var go = Scenes.Obj("pause", parent, typeof(PauseController));
		var p = go.GetComponent<PauseController>();
		p.topElements.Add(Button("Resume", go.transform, root, "PauseMenuFadeOut"));
		// The Resume button carries a second UIButtonMessage, so one tap sends both
		// PauseMenuFadeOut and UnloadMenuInGame to the root.
		var unload = p.topElements[0].AddComponent<UIButtonMessage>();
		unload.target = root;
		unload.functionName = "UnloadMenuInGame";
		p.topElements.Add(Button("Restart", go.transform, root, "RestartGame"));
		p.topElements.Add(Button("MainMenu", go.transform, root, "BackToMainMenu"));
		p.topElements.Add(Button("Options", go.transform, go, "Options"));
		p.backFromOptions = Button("BackFromOptions", go.transform, go, "BackFromOptions");
		p.backFromOptions.SetActive(false);
		p.gameSettings = Scenes.Obj("gameSettings", go.transform, typeof(SettingsController));
		// The settings tween starts disabled, so it stays still until a script plays it.
		Scenes.Obj("tween", p.gameSettings.transform, typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
		var s = p.gameSettings.GetComponent<SettingsController>();
		Fill(s, typeof(UILabel), typeof(UISlider));
		s.slider.eventReceiver = p.gameSettings;
		s.slider.functionName = "ChangeSensitivity";
		// Each button is named after the function it sends to the settings object.
		foreach (var fn in new[] { "ChangeScheme", "ChangeQuality", "ChangeVibration" }) Button(fn, p.gameSettings.transform, p.gameSettings, fn);
		p.gameSettings.SetActive(false);
		// The settings start hidden inside a pause menu that is itself hidden, so both must be
		// activated to show them.
		go.SetActive(false);
		return go;
	}
}
