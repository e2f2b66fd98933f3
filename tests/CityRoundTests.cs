/*
 * Plays city rounds as scripted steps on a TestHost and checks game objects, UI labels,
 * PlayerPrefs, DataFile values and the lines the host prints. City creates the host, runs the
 * before action ahead of the level step, waits 1.5 s and taps OK unless choose is false, which
 * leaves the helicopter choice on screen. Tests write settings on DataFile.Instance and
 * SetOfOptions.Instance directly, before or during a round.
 */
using static TestHost;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A city round through the host's city scene: loading, helicopter choice, flight, camera, clock, HUD, pause.
public class CityRoundTests
{
	static string Text(string label) { return C<UILabel>(label).text; }

	// A host in a loaded city; before runs ahead of the first frame (saved settings), then OK is tapped.
	static TestHost City(string city = "maiami_01", bool choose = true, Action before = null)
	{
		var t = new TestHost();
		// Running before ahead of the level step means the prefs and DataFile values it writes are
		// set before the city loads.
		before?.Invoke();
		t.Run("level " + city, "wait 1.5");
		if (choose) t.Run("tap OK", "wait 1");
		return t;
	}


	/// <summary>
	/// Quality 0 expects 15 civil cars, shader LOD 200 and low-end art; quality 1 expects 30, 600
	/// and high-end art; bonus mode expects no civil cars and is not taken past OK.
	/// </summary>
	[Theory]
	[InlineData(0, false, 15, 200, "Asset_Art_lowend_only")]
	[InlineData(1, false, 30, 600, "Assets_Art_highend_only")]
	[InlineData(0, true, 0, 200, "Asset_Art_lowend_only")]
	public void LoadingACityRunsTheStartUpToItsEnd(int quality, bool bonus, int cars, int lod, string art)
	{
		using var t = new TestHost();
		DataFile.Instance.Quality = quality;
		SetOfOptions.Instance.bonusMode = bonus;
		t.Run("level maiami_01", "wait 0.2");
		Assert.NotNull(GameObject.Find("HUD").GetComponent<HUDController>());
		Assert.NotNull(GameObject.Find("AdditionalLoadingIndicator(Clone)"));
		// At 0.2 s the round is still loading and may not start; by 1.5 s the indicator is gone
		// and both start flags are set.
		Assert.False(Pt.canStart);
		t.Run("wait 1.3");
		Assert.Null(GameObject.Find("AdditionalLoadingIndicator(Clone)"));
		Assert.NotNull(GameObject.Find("AssetsMiami04a(Clone)"));
		Assert.NotNull(GameObject.Find(art + "(Clone)"));
		Assert.Equal(cars, GameObject.FindGameObjectsWithTag("civilCars").Length);
		Assert.Equal(lod, Shader.globalMaximumLOD);
		Assert.True(Go("okTween").activeInHierarchy);
		Assert.True(Pt.canStart && C<PlayerController>("HeliControl").canStart);
		if (!bonus)
		{
			t.Run("tap OK", "wait 1");
			Assert.True(C<MiniMap>("Helicopter").enabled);
		}
		// bonusMode is held on SetOfOptions.Instance, so it is set back to false before the next
		// test runs.
		SetOfOptions.Instance.bonusMode = false;
		Clean(t);
	}

	[Fact]
	public void ChoosingKeepsOnlyThatModelAppliesItsStatsRestoresTheCameraAndShowsTheHud()
	{
		using var t = City(choose: false, before: () => PlayerPrefs.SetInt("CamSet", 1));
		Assert.True(Go("level0").activeSelf);
		// The first model shows unlocked and the second locked; OK on the locked one leaves the
		// choice open until Prev and OK keep only heli_00, saved as ChopperModel 0 with
		// maxVelocity 80.
		Assert.Equal(0f, C<UISprite>("locked").alpha);
		t.Run("tap Next", "wait 1.2");
		Assert.True(Go("level1").activeSelf && !Go("level0").activeSelf);
		Assert.True(C<UISprite>("locked").alpha > 0.9f);
		t.Run("tap OK", "wait 1");
		Assert.True(Go("CHOOSE_HELI").activeSelf);
		t.Run("tap Prev", "wait 1.2", "tap OK", "wait 1");
		Assert.False(Go("CHOOSE_HELI").activeSelf);
		Assert.Equal("heli_00", Go("HeliModel").transform.GetChild(0).name);
		Assert.Single(GameObject.FindGameObjectsWithTag("helicopters"));
		Assert.Equal(0, PlayerPrefs.GetInt("ChopperModel", -1));
		Assert.Equal(80, C<PlayerController>("HeliControl").maxVelocity);
		Assert.Equal(1, C<HeliCamera>("Main Camera").currentCamSet);
		Assert.True(Go("pauseGame").activeSelf && Go("timeObject").activeSelf);
		Clean(t);
	}

	/// <summary>
	/// Model 1 opens at 15000 XP but not at 0; model 3 stays shut even at 100000 XP and opens in
	/// these rows only through Nightwolf or EverythingUnlocked. Open means the choice is closed and
	/// HeliModel holds one child, shut means no child.
	/// </summary>
	[Theory]
	[InlineData(1, 0, false, 0, false)]
	[InlineData(1, 15000, false, 0, true)]
	[InlineData(3, 100000, false, 0, false)]
	[InlineData(3, 0, true, 0, true)]
	[InlineData(3, 0, false, 1, true)]
	public void LockedModelsNeedTheirLevelOrNightwolf(int model, int xp, bool nightwolf, int unlocked, bool open)
	{
		using var t = City(before: () =>
		{
			DataFile.Instance.ChopperModel = model;
			DataFile.Instance.XpPoints = xp;
			DataFile.Instance.WatchedTutorial = true;
			DataFile.Instance.SaveIntValue("Nightwolf", nightwolf ? 1 : 0);
			DataFile.Instance.SaveIntValue("EverythingUnlocked", unlocked);
		});
		Assert.Equal(open, !Go("CHOOSE_HELI").activeSelf);
		Assert.Equal(open ? 1 : 0, Go("HeliModel").transform.childCount);
	}

	[Fact]
	public void PlayingAgainSkipsTheChoice()
	{
		using var t = City("NY_01", false, () => SetOfOptions.Instance.playAgain = true);
		t.Run("wait 0.5");
		Assert.False(Go("CHOOSE_HELI").activeSelf);
		Assert.Equal("heli_00", Go("HeliModel").transform.GetChild(0).name);
		Assert.False(Pt.bPause);
		Clean(t);
	}

	[Fact]
	public void TiltingFliesOverLowBuildingsAndIntoWalls()
	{
		using var t = City();
		var pc = C<PlayerController>("HeliControl");
		// This tilt leaves v at 0.3, the same cap the joystick test applies with Mathf.Min, and
		// forward speed under 30% of maxVelocity.
		t.Run("tilt 0 0.8 -0.6", "wait 1");
		Assert.Equal(0.3f, pc.v);
		Assert.InRange(pc.rigidbody.velocity.z, 10f, pc.maxVelocity * 0.3f);
		t.Run("wait 1");
		// Second 2 is over a low building, at height 15 and above y 11; by second 3 the height is
		// back to originalHeight, and only the wall hit 1.2 s later vibrates.
		Assert.Equal(15f, pc.currentHeight);
		Assert.True(pc.transform.position.y > 11f);
		t.Run("wait 1");
		Assert.Equal(pc.originalHeight, pc.currentHeight);
		Assert.False(t.Printed("vibrate"));
		t.Run("wait 1.2");
		Assert.True(t.Printed("sound op=play clip=HelicopterGame_helicopter_hit_wall_loop_01 obj=HighBuilding"));
		Assert.True(t.Printed("vibrate"));
		Assert.InRange(Go("Particle System").transform.position.z, 84f, 96f);
		t.Run("tilt 0.5 -0.3 -1", "wait 1");
		Assert.True(pc.h > 0.5f && pc.transform.eulerAngles.y > 20f);
		t.Run("tap calibrate", "wait 0.2");
		Assert.True(pc.h < 0.1f);
		Clean(t);
	}

	/// <summary>
	/// Scheme 1: (197,130) is inside the dead zone and (245,175) clamps to 1,1; scheme 2: (788,148)
	/// gives 0.375 and 0.444, and (100,300) gives nothing. pc.v takes at most 0.3.
	/// </summary>
	[Theory]
	[InlineData(1, 197, 130, 0f, 0f)]
	[InlineData(1, 245, 175, 1f, 1f)]
	[InlineData(2, 788, 148, 0.375f, 0.444f)]
	[InlineData(2, 100, 300, 0f, 0f)]
	public void JoysticksHaveADeadZoneAndClamp(int scheme, int x, int y, float h, float v)
	{
		using var t = City(before: () => DataFile.Instance.ControlScheme = scheme);
		var joy = C<Joystick>(scheme == 1 ? "Joystick" : "Joystick2");
		var pc = C<PlayerController>("HeliControl");
		t.Run($"touch {x} {y} began", "wait 0.3");
		Assert.Equal(h, joy.InputValue.x, 3);
		Assert.Equal(v, joy.InputValue.y, 3);
		Assert.Equal(h, pc.h, 3);
		Assert.Equal(Mathf.Min(v, 0.3f), pc.v, 3);
		t.Run($"touch {x} {y} ended", "wait 0.1");
		Assert.Equal(Vector2.zero, joy.InputValue);
	}

	[Fact]
	public void CameraFollowsCyclesItsSavedSetsAndTheStickTiltsTheSearchlight()
	{
		using var t = City(before: () => DataFile.Instance.AC_130 = true);
		var cam = C<HeliCamera>("Main Camera");
		var look = Go("CameraLookingPoint").transform;
		t.Run("tilt 0 -0.3 -1", "wait 1");
		Assert.True(cam.transform.position.y > look.position.y + 15f && cam.transform.position.z < look.position.z);
		Assert.True(cam.GetComponent<GrayscaleEffect>().enabled);
		// Three taps from the starting set go to 1, 2 and back to 0, each saved as CamSet and
		// giving the camera that set's FOV.
		foreach (var set in new[] { 1, 2, 0 })
		{
			t.Run("tap changeCamera");
			Assert.Equal(set, cam.currentCamSet);
			Assert.Equal(set, PlayerPrefs.GetInt("CamSet"));
			Assert.Equal(cam.camSets[set].FOV, cam.camera.fieldOfView);
		}
		var heli = Go("Helicopter").transform;
		// offset is the helicopter's distance from Pt on the x-z plane only: under 0.5 flying
		// straight, over 3 after a sideways tilt.
		Func<float> offset = () => Vector2.Distance(new Vector2(heli.position.x, heli.position.z), new Vector2(Pt.transform.position.x, Pt.transform.position.z));
		Assert.True(offset() < 0.5f);
		t.Run("tilt 0.4 -0.3 -1", "wait 0.2");
		Assert.True(offset() > 3f);
		// Leaning into a turn, the light's trigger goes no farther along the beam than the light reaches.
		t.Run("tilt 0.9 0.5 -0.6", "wait 1.5");
		float reach = Vector3.Distance(Go("Blob Light Projector").transform.position, Pt.transform.position);
		Assert.InRange(reach, 29f, C<HeliController>("Helicopter").lightRange + 0.01f);
		// Two catches in quick succession dip the camera once and put it back as it was.
		float damping = cam.heightDamping, height = cam.height;
		cam.setTempHeight(-3, look);
		cam.setTempHeight(-3, look);
		t.Run("wait 1.5");
		Assert.True(cam.heightDamping == damping && cam.height == height);
		Clean(t);
	}

	[Fact]
	public void TheClockStartsWithTheChoiceTurnsRedAndTimesOutOnce()
	{
		using var t = City(choose: false);
		t.Run("wait 2");
		Assert.True(Pt.bPause);
		// Before OK the clock holds at 120; 3 s after OK it reads 117 to 119.5, and timeSummary is
		// the time used, 120 minus the clock.
		Assert.Equal(120f, Pt.worldTime);
		t.Run("tap OK", "wait 3");
		Assert.False(Pt.bPause);
		Assert.InRange(Pt.worldTime, 117f, 119.5f);
		Assert.Equal(120f - Pt.worldTime, Pt.timeSummary, 3);
		Assert.StartsWith("[9fc3ff]01:5", Text("timeText"));
		Pt.worldTime = 11.5f;
		t.Run("wait 2");
		// 11.5 less 2 s is 9.5, shown red as 00:09, so the seconds are cut, not rounded.
		Assert.Equal("[ff0000]00:09", Text("timeText"));
		Pt.additionalXP = 70;
		t.Run("wait 10");
		// The saved XP is ComputeXP less the 70 of additionalXP, the score is submitted once, and
		// the level 1 label shows it out of 1000.
		int xp = Pt.ComputeXP() - 70;
		Assert.Equal(xp, DataFile.Instance.XpPoints);
		Assert.Single(t.Lines, l => l.StartsWith("service call=submitScore id=YOUR_LEADERBOARD_ID score=" + Pt.points));
		Assert.True(Go("timeOut").activeSelf);
		Assert.Equal("[f3ce74] " + xp + "/1000", Text("xpNextLvlXP"));
		Assert.Equal("LEVEL: 1", Text("level"));
		Assert.Equal("[acacac]Time Played (" + (int)Pt.timeSummary + "):", Text("timePlayed"));
		Assert.Equal(Pt.timeSummary, PlayerPrefs.GetFloat("aAmountOfTimePlayed"));
		Assert.Contains("XpPoints", System.IO.File.ReadAllText(t.Prefs));
		// A pause and resume after the time-out keeps the round paused at clock 0, with no second
		// XP save or score.
		t.Run("tap pauseGame", "tap Resume", "wait 2");
		Assert.True(Pt.bPause);
		Assert.Equal(0f, Pt.worldTime);
		Assert.Equal(xp, DataFile.Instance.XpPoints);
		Assert.Single(t.Lines, l => l.StartsWith("service call=submitScore"));
		Clean(t);
	}

	// On Low quality the round arms the banner's auto-hide, so a banner that loads hides 55 s later; the time-out
	// requests a full-screen ad, which shows when it loads.
	[Fact]
	public void TheRoundHidesTheBannerAndShowsAFullScreenAdAfterTheTimeOut()
	{
		using var t = City();
		// The banner hides between 54 and 56 s after it loads; a clock of 1 runs out within 2 s,
		// and the interstitial asked for then shows only once it reports loaded.
		t.Run("ad loaded", "wait 54");
		Assert.False(t.Printed("hideBanner"));
		t.Run("wait 2");
		Assert.True(t.Printed("ad call=hideBanner hide=True"));
		Pt.worldTime = 1f;
		t.Run("wait 2");
		Assert.True(t.Printed("ad call=requestInterstitial"));
		Assert.False(t.Printed("displayInterstitial"));
		t.Run("ad interstitial loaded");
		Assert.True(t.Printed("ad call=displayInterstitial loaded=True"));
		Clean(t);
	}

	/// <summary>
	/// With XpGain 0 the factor is 1, with XpGain 1 it is 3: 3 arrests give 150, 2 waves 200 and
	/// 61.5 s 30, each times the factor, plus an unscaled 70, so the gain row totals 1210; XpPoints
	/// stays 0.
	/// </summary>
	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 3)]
	public void XpComesFromArrestsWavesAndTime(bool gain, int factor)
	{
		using var t = City(choose: false);
		DataFile.Instance.SaveIntValue("XpGain", gain ? 1 : 0);
		Pt.thievesCatchedNum = 3;
		Pt.wavesCompleted = 2;
		Pt.timeSummary = 61.5f;
		Pt.additionalXP = 70;
		Assert.Equal(150 * factor, Pt.ComputeSuspectsXP());
		Assert.Equal(200 * factor, Pt.ComputeWavesXP());
		Assert.Equal(30 * factor, Pt.ComputeTimeXP());
		Assert.Equal(380 * factor + 70, Pt.ComputeXP());
		Assert.Equal(0, DataFile.Instance.XpPoints);
	}

	[Fact]
	public void TheHudShowsPointsWaveSuspectsFpsAndTheRadar()
	{
		using var t = City();
		t.Run("tilt 0.4 -0.3 -1", "wait 1", "tilt 0 -0.3 -1", "wait 0.5");
		Assert.True(Pt.points > 0);
		// Points are padded to nine digits and grouped with dots: 1234 shows as 000.001.234.
		Assert.Matches(@"^Points: \[9fc3ff\]\d{3}\.\d{3}\.\d{3}$", Text("points"));
		Assert.EndsWith(Pt.points.ToString("000,000,000").Replace(',', '.'), Text("points"));
		Assert.Equal("Wave: [9fc3ff]1", Text("waves"));
		Assert.Equal("Suspect: [9fc3ff]" + Pt.num, Text("suspects"));
		Assert.Contains(GUI.Drawn, d => d.StartsWith("Label") && d.Contains("\"FPS: "));
		Assert.Contains(GUI.Drawn, d => d.Contains(" rot="));
		// Each blip is a 6 by 6 texture whose corner plus 3 gives its centre; there is one per
		// civil and thief car plus one more, all within 95.01 of the first.
		var blips = GUI.Drawn.Select(d => Regex.Match(d, @"^Texture \[([-\d.]+),([-\d.]+),6,6\]")).Where(m => m.Success)
			.Select(m => new Vector2(float.Parse(m.Groups[1].Value) + 3f, float.Parse(m.Groups[2].Value) + 3f)).ToList();
		var cars = GameObject.FindGameObjectsWithTag("civilCars").Concat(GameObject.FindGameObjectsWithTag("thievesCars")).ToArray();
		Assert.Equal(cars.Length + 1, blips.Count);
		var centre = Go("HeliControl").transform.position;
		// For every car farther than 95 / 0.6, about 158.3 units, from HeliControl there must be a
		// blip past 94 from the first.
		int far = cars.Count(c => Vector3.Distance(c.transform.position, centre) > 95f / 0.6f);
		Assert.All(blips, b => Assert.True(Vector2.Distance(b, blips[0]) <= 95.01f));
		Assert.True(blips.Count(b => Vector2.Distance(b, blips[0]) > 94f) >= far);
		Clean(t);
	}

	[Fact]
	public void PauseFreezesTheRoundOptionsFadeTheTopButtonsAndResumeUndoesIt()
	{
		using var t = City();
		t.Run("tap pauseGame", "wait 0.5");
		var body = C<PlayerController>("HeliControl").rigidbody;
		var cars = GameObject.FindGameObjectsWithTag("civilCars").Select(c => c.GetComponent<CarController>()).ToList();
		// Pausing makes the helicopter body and every civil car kinematic and hides the Helicopter
		// object; resuming must undo each and let the clock run again.
		Assert.True(Pt.bPause && body.isKinematic && Go("pause").activeSelf && !Go("pauseGame").activeSelf);
		Assert.Null(GameObject.Find("Helicopter"));
		Assert.All(cars, c => Assert.True(c.phys.isKinematic));
		float clock = Pt.worldTime;
		t.Run("tap Options", "wait 1");
		Assert.True(Go("gameSettings").activeSelf && Go("BackFromOptions").activeSelf);
		Assert.Equal("Accelerometer", Text("scheme"));
		// While options are open Resume is faded to alpha 0; after leaving them it is back at 1
		// and the clock has not moved.
		Assert.Equal(0f, C<UISprite>("Resume").alpha);
		t.Run("tap BackFromOptions", "wait 1.5");
		Assert.False(Go("gameSettings").activeSelf);
		Assert.Equal(1f, C<UISprite>("Resume").alpha);
		Assert.Equal(clock, Pt.worldTime);
		t.Run("tap Resume", "wait 0.5");
		Assert.False(Pt.bPause || body.isKinematic || Go("pause").activeSelf);
		Assert.NotNull(GameObject.Find("Helicopter"));
		Assert.All(cars, c => Assert.False(c.phys.isKinematic));
		Assert.True(Pt.worldTime < clock);
		Clean(t);
	}

	[Fact]
	public void TheLeftStickChosenInThePauseOptionsSteers()
	{
		using var t = City();
		t.Run("tap pauseGame", "tap Options", "wait 1", "tap ChangeScheme", "tap BackFromOptions", "wait 1.5", "tap Resume", "wait 0.5");
		// With the left stick chosen, touching at (240,160) and moving 40 along y gives v 0.3.
		t.Run("touch 240 160 began", "touch 240 200 moved", "wait 0.3");
		Assert.Equal(0.3f, C<PlayerController>("HeliControl").v);
		Clean(t);
	}

	/// <summary>
	/// Restart from NY_01 expects scene index 2, playAgain and NY_01 next; MainMenu from LA_01
	/// expects 0, no replay and menu. Both save the time played and go through loadingScene first.
	/// </summary>
	[Theory]
	[InlineData("NY_01", "Restart", 2, true, "NY_01")]
	[InlineData("LA_01", "MainMenu", 0, false, "menu")]
	public void RestartAndMainMenuSaveAndGoThroughTheLoadingScene(string city, string button, int index, bool again, string next)
	{
		using var t = City(city);
		t.Run("tap pauseGame", "tap " + button);
		Assert.Equal(index, SetOfOptions.Instance.sceneIndex);
		Assert.Equal(again, SetOfOptions.Instance.playAgain);
		Assert.True(PlayerPrefs.HasKey("aAmountOfTimePlayed"));
		Assert.True(t.Printed("scene name=loadingScene"));
		t.Run("wait 2");
		Assert.EndsWith("scene name=" + next, t.Lines.Last(l => l.StartsWith("scene ")));
		Clean(t);
	}
}
