// Builds, in code, each scene the scripts load; the engine's scene files are not written.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	static bool persistentMade;
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

	static Scenes()
	{
		builders["menu"] = Menu;
		CityScene.Register(builders);
		builders["loadingScene"] = MenuScene.Loading;
		MenuScene.Register();
		MissionAssets.Register();
		BoatMissionAssets.Register();
	}

	public static void Reset() { persistentMade = false; }

	public static void Build(string name)
	{
		if (!persistentMade) { persistentMade = true; Persistent(); }
		if (builders.TryGetValue(name, out var b)) b();
		else Engine.Emit("error", "msg", "no scene " + name);
	}

	// An object with components added and, optionally, fields set by the caller.
	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	// The persistent singletons, made once as the first scene holds them, kept by their own DontDestroyOnLoad.
	static void Persistent()
	{
		foreach (var t in new[] { typeof(SetOfOptions), typeof(QualityManager), typeof(Achievements), typeof(GameServices),
			typeof(AdsManager), typeof(MissionProperties), typeof(RfgProperties), typeof(SiSProperties) })
		{
			var c = Obj(t.Name, null, t).GetComponent(t);
			GameData.Apply(c);
			// The gem race's timer lives on with RfgProperties: it remembers the first run and the stars across loads.
			if (c is RfgProperties) c.gameObject.AddComponent<HUDbonusTimer>();
		}
	}

	static void Menu()
	{
		var load = Obj("MainMenuLoad", null, typeof(GUITexture), typeof(MainMenuLoad));
		load.guiTexture.texture = Assets.Blank("menu_background");
		var m = load.GetComponent<MainMenuLoad>();
		m.indicator = Assets.Blank("loading_indicator");
		m.menuPath = "MenuUI";
		var cam = Obj("LoadingCamera", null, typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		m.cam = cam.GetComponent<Camera>();
		Obj("Logo", null, typeof(LogoSound)).GetComponent<LogoSound>().slideInSound = new AudioClip("logo_slide_in");
	}
}
