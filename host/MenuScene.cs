// The menu's parts that the scripts load or look up: the "MenuUI" prefab (screens and buttons wired as the
// scripts expect), the comic prefab "PrefabsSuspect/komiksy", the menu "Main Camera", the "loadingScene"
// builder, and the host commands "ad [interstitial] loaded|failed" (the ad network answers, for the banner or the full-screen ad) and "gui" (what OnGUI drew).
// Screens slide as NGUI menus do: each has TweenPositions, group 0 slides it in and group 1 out.
using System.Linq;
using UnityEngine;

public static class MenuScene
{
	/// <summary>
	/// Off-screen positions one screen width to either side, matching the 960 set in Host.Start.
	/// </summary>
	static readonly Vector3 Left = new Vector3(-960f, 0f, 0f), Right = new Vector3(960f, 0f, 0f);
	/// <summary>
	/// Shared by Move. It is set at the start of MenuUI, before any button gets its sound.
	/// </summary>
	static AudioClip click;

	public static void RegisterAssets()
	{
		Assets.Prefab("MenuUI", MenuUI);
		Assets.Prefab("Main Camera", MenuCamera);
		Assets.Prefab("PrefabsSuspect/komiksy", Comic);
	}

	public static void Register()
	{
		Host.Commands["ad"] = (h, a) =>
		{
			// The "interstitial" word is stripped first. In "ad interstitial failed no fill", a
			// becomes [failed, no, fill], so the error passed on is "no fill". Any first word
			// other than "loaded" counts as a failure.
			bool full = a[0] == "interstitial";
			if (full) a = a.Skip(1).ToArray();
			string error = string.Join(" ", a.Skip(1));
			if (a[0] == "loaded") { if (full) AdMobAndroidManager.RaiseInterstitialReceived(); else AdMobAndroidManager.RaiseReceivedAd(); }
			else if (full) AdMobAndroidManager.RaiseInterstitialFailed(error);
			else AdMobAndroidManager.RaiseFailedToReceiveAd(error);
			// One frame runs so the handlers' effects show before the next command.
			Engine.Frame(Host.FrameTime);
		};
		Host.Commands["gui"] = (h, a) => { foreach (var d in GUI.Drawn) Engine.Emit("gui", "draw", d); };
	}

	// "loadingScene": the spinner and the loader.
	public static void Loading()
	{
		var go = Scenes.Obj("LoadingScene", null, typeof(GUITexture), typeof(AdditionalLoadingIndicator), typeof(SceneLoader));
		go.guiTexture.texture = Assets.Blank("loading_background");
		go.GetComponent<AdditionalLoadingIndicator>().indicator = Assets.Blank("loading_indicator");
	}

	static GameObject MenuCamera()
	{
		var go = Scenes.Obj("Main Camera", null, typeof(Camera), typeof(AudioSource));
		go.tag = "MainCamera";
		return go;
	}

	static GameObject MenuUI()
	{
		click = new AudioClip("menu_click");
		var root = Scenes.Obj("MenuUI", null, typeof(MainMenu));
		var r = root.transform;
		var menu = root.GetComponent<MainMenu>();
		// The two background sprites are kept so UnlockablesController can reach them.
		var background = Sprite("Background", r, "menu_background").gameObject;
		var layer = Sprite("BackgroundLayer", r, "menu_layer").gameObject;
		var start = Scenes.Obj("Menu_startowe", r, typeof(StartMenu));
		// Group 0 slides the start screen in from the left, and group 1 slides it back out to the
		// left.
		Slide(start, 0, Left, Vector3.zero);
		Slide(start, 1, Vector3.zero, Left);
		Sprite("SlicedSprite (tlo_gradient)", r, "tlo_gradient");
		var loading = Scenes.Obj("LoadingScreen", r, typeof(LoadingScreen));
		var overlay = Label("LoadingOverlay", loading.transform, "Loading...").gameObject;
		// The overlay waits inactive; LoadingScreen holds the reference.
		overlay.SetActive(false);
		loading.GetComponent<LoadingScreen>().overlay = overlay;

		// Bottom corners: they make room for the ad banner, and slide in when the menu appears.
		var left = Corner("wjazd z lewej", start.transform, -1f);
		var fb = Button("Facebook", left, root, "Facebook");
		menu.fbLike = Sprite("LikeSprite", fb.transform, "fb_like");
		menu.facebook = Sprite("FacebookSprite", fb.transform, "facebook");
		// The like sprite is left on and the plain Facebook sprite starts hidden.
		menu.facebook.enabled = false;
		var news = Button("News", left, root, "WeldedexNews");
		menu.jujuNews = news.AddComponent<WeldedexNews>();
		Button("MoreGames", left, root, "MoreGames");
		var right = Corner("wjazd z prawej", start.transform, 1f);
		// Overrides the sprite name Button derived ("btn_leaderboard").
		menu.gcIcon = Button("Leaderboard", right, root, "GameCenter").GetComponent<UISprite>();
		menu.gcIcon.spriteName = "gs_login";
		menu.achievementsObject = Button("AchievementsButton", right, root, "Achievements");
		// No billing is written: the button does nothing, and the full version stays unbought.
		menu.buyFull = Button("BuyFull", right, null, null);
		menu.shop = Label("Shop", right, "Full version").gameObject;
		menu.shop.SetActive(false);

		var city = Screen("CityChoice", r, start, root, "Play", null);
		// City buttons message the loading screen, not MainMenu.
		Button("CityMiami", city.transform, loading, "LoadMiami");
		Button("CityNY", city.transform, loading, "LoadNY");
		Button("CityLA", city.transform, loading, "LoadLA");

		var set = Screen("SettingsScreen", r, start, root, "Settings", "SetSettings");
		var sc = set.AddComponent<SettingsController>();
		// Each setting's label is a child of its button. The buttons message the screen, which
		// carries SettingsController.
		sc.scheme = Label("SchemeLabel", Button("Scheme", set.transform, set, "ChangeScheme").transform, "");
		sc.quality = Label("QualityLabel", Button("Quality", set.transform, set, "ChangeQuality").transform, "");
		sc.vibration = Label("VibrationLabel", Button("Vibration", set.transform, set, "ChangeVibration").transform, "");
		sc.slider = Scenes.Obj("Sensitivity", set.transform, typeof(UISlider)).GetComponent<UISlider>();
		// The slider reports to the same screen through ChangeSensitivity.
		sc.slider.eventReceiver = set;
		sc.slider.functionName = "ChangeSensitivity";

		var unl = Screen("UnlockablesScreen", r, start, root, "Unlockables", "PreSetup");
		// Screen named the back button name + "Back"; here it also sends PostSetup to the screen,
		// on top of MenuIn to the root.
		Msg(unl.transform.Find("UnlockablesScreenBack").gameObject, unl, "PostSetup");
		var uc = unl.AddComponent<UnlockablesController>();
		uc.background = background;
		uc.backgroundLayer = layer;
		start.GetComponent<StartMenu>().unlockables = uc;
		// Each item is a name, its message and its required level. Nightwolf's null message leaves
		// its button with no UIButtonMessage, and level 0 gets its own locked text.
		var items = new (string, string, int)[] { ("Nightwolf", null, 0), ("MiamiComic", "MiamiIntro", 1), ("NYComic", "NewYorkIntro", 3),
			("LAComic", "LosAngelesIntro", 5), ("EndingComic", "TheEnding", 10) };
		foreach (var (name, fn, level) in items)
		{
			var b = Button(name, unl.transform, unl, fn);
			b.AddComponent<BoxCollider>();
			uc.items.Add(new UnlockablesController.ShopItem { name = name, itemMessage = b.GetComponent<UIButtonMessage>(), levelRequired = level,
				lockedMessage = level == 0 ? "[ffff00]Nightwolf" : "[ff0000]Reach level " + level, unlockedMessage = "[00ff00]Unlocked",
				messageLabel = Label(name + "Label", b.transform, "") });
		}
		uc.AC130Label = Label("AC130Label", Button("AC130", unl.transform, unl, "AC130").transform, "[ff0000]Reach level 7");
		Button("TutorialButton", unl.transform, unl, "Tutorial");
		uc.tutorial = Button("TutorialScreen", r, null, "Next");
		var tc = uc.tutorial.AddComponent<TutorialController>();
		tc.unlockables = unl;
		foreach (var text in new[] { "Tilt the device to fly the helicopter", "Keep the suspects in the searchlight until the police catch them",
			"Catch them fast for more XP: levels unlock the rest" })
			tc.pages.Add(Label("Page" + (tc.pages.Count + 1), uc.tutorial.transform, text).gameObject);
		// All pages start inactive, and then the whole tutorial screen is hidden.
		foreach (var p in tc.pages) p.SetActive(false);
		uc.tutorial.SetActive(false);

		var gems = Screen("GemsScreen", r, start, root, "Gems", "Presetup");
		var gm = gems.AddComponent<GemsMenu>();
		for (int i = 0; i < 8; i++)
		{
			// Path buttons send StartGems0 to StartGems7, and path i + 1 needs level i + 1.
			var b = Button("Path" + (i + 1), gems.transform, gems, "StartGems" + i);
			gm.items.Add(new UnlockablesController.ShopItem { levelRequired = i + 1, lockedMessage = "[ff0000]Reach level " + (i + 1),
				messageLabel = Label("Path" + (i + 1) + "Label", b.transform, "") });
		}
		return root;
	}

	// A corner group of buttons placed by AdsGuiPlacement: group 0 slides it in, group 1 moves it down when ads go.
	static Transform Corner(string name, Transform parent, float side)
	{
		// side is -1 for the left corner and 1 for the right. The left one starts at (-900, -170),
		// with offsets of (-330, -170) with ads and (-330, -250) without.
		var go = Scenes.Obj(name, parent, typeof(AdsGuiPlacement));
		var p = go.GetComponent<AdsGuiPlacement>();
		p.withAdsOffset = new Vector2(330f * side, -170f);
		p.withoutAdsOffset = new Vector2(330f * side, -250f);
		go.transform.localPosition = new Vector3(900f * side, -170f, 0f);
		// Only this slide is enabled at once, so the corner moves in as soon as it exists. The
		// other waits for group 1.
		Slide(go, 0, go.transform.localPosition, Vector3.zero).enabled = true;
		Slide(go, 1, p.withAdsOffset, Vector3.zero);
		return go.transform;
	}

	// A sub-screen, the main-screen button that opens it and its back element (what the back key replays).
	static GameObject Screen(string name, Transform parent, GameObject start, GameObject root, string opener, string setup)
	{
		// A screen starts off to the right. Its opener on the start screen tweens start out (group
		// 1) and this screen in (group 0), and the back button does the reverse.
		var s = Scenes.Obj(name, parent);
		s.transform.localPosition = Right;
		Slide(s, 0, Right, Vector3.zero);
		Slide(s, 1, Vector3.zero, Right);
		var back = Button(name + "Back", s.transform, root, "MenuIn");
		back.AddComponent<BackObjectSetuper>().mainMenuReciver = root.GetComponent<MainMenu>();
		Move(back, s, start);
		var open = Button(opener, start.transform, root, "MainLeft");
		Move(open, start, s);
		// The opener also tells the back button to register itself, and sends the screen's setup
		// message when one is given.
		Msg(open, back, "SetupBackElement");
		if (setup != null) Msg(open, s, setup);
		return s;
	}

	static void Move(GameObject button, GameObject from, GameObject to)
	{
		foreach (var (target, group) in new[] { (from, 1), (to, 0) })
		{
			// One tween per target: the screen left behind plays group 1 (out) and the one shown
			// plays group 0 (in).
			var t = button.AddComponent<UIButtonTween>();
			t.tweenTarget = target;
			t.tweenGroup = group;
		}
		button.AddComponent<UIButtonSound>().audioClip = click;
	}

	static TweenPosition Slide(GameObject go, int group, Vector3 from, Vector3 to)
	{
		var t = go.AddComponent<TweenPosition>();
		t.tweenGroup = group;
		t.from = from;
		t.to = to;
		t.duration = 0.5f;
		// Slides wait disabled until a button tween plays their group.
		t.enabled = false;
		return t;
	}

	static GameObject Button(string name, Transform parent, GameObject target, string fn)
	{
		// The sprite name comes from the button name, e.g. "Facebook" gives "btn_facebook".
		var b = Sprite(name, parent, "btn_" + name.ToLowerInvariant()).gameObject;
		// A null function gives a plain sprite with no message, as for BuyFull.
		if (fn != null) Msg(b, target, fn);
		return b;
	}

	static void Msg(GameObject b, GameObject target, string fn)
	{
		var m = b.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = fn;
	}

	static UISprite Sprite(string name, Transform parent, string sprite)
	{
		var s = Scenes.Obj(name, parent, typeof(UISprite)).GetComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		var l = Scenes.Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
		l.text = text;
		return l;
	}

	// The comic: root/Anchor/Panel/<city>/<page>/<panel>. Pages wait inactive; panels other than
	// "background1" are transparent until their tap. A tap anywhere sends "Next" to the root.
	static GameObject Comic()
	{
		var root = Scenes.Obj("komiksy", null, typeof(ComicController), typeof(BoxCollider));
		// The root messages itself, and its BoxCollider gives the tap something to hit.
		Msg(root, root, "Next");
		var panel = Scenes.Obj("Panel", Scenes.Obj("Anchor", root.transform).transform);
		foreach (var city in new[] { "Miami", "NY", "LA", "Ending" })
		{
			var c = Scenes.Obj(city, panel.transform);
			for (int p = 1; p <= 2; p++)
			{
				var page = Scenes.Obj("Page" + p, c.transform);
				Sprite("background1", page.transform, city + "_page" + p);
				// Each city gets two pages, each with a background and two panels at alpha 0,
				// named like "NY_page2_1".
				for (int k = 1; k <= 2; k++) Sprite("panel" + k, page.transform, city + "_page" + p + "_" + k).alpha = 0f;
				page.SetActive(false);
			}
		}
		return root;
	}
}
