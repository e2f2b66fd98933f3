/*
 * Drives the bonus gem race end to end through TestHost scripts. Start taps the Gems screen and a
 * path, waits through loading and taps the helicopter choice; the tests then steer with tilt
 * commands and waits. Fly lays out path 1 as a fixed script whose hover argument delays the
 * flight, which sets the finishing time and so the stars and XP tier. Again goes back through the
 * result's main-menu button and restarts path 1 on the same host, so the saved record and XP carry
 * from run to run. Assertions read printed host lines, UILabel texts, PlayerPrefs and the shared
 * Pt state.
 */
using static TestHost;
using System.Linq;
using UnityEngine;
using Xunit;

// The gem race as a player runs it from the menu's gems screen through the host's city.
public class GemsTests
{
	static string Text(string label) { return Go(label).GetComponent<UILabel>().text; }
	/// <summary>
	/// Counts every host line naming the collect clip; the tests use it as the number of gems taken
	/// so far.
	/// </summary>
	static int Collected(TestHost t) { return t.Lines.Count(l => l.Contains("clip=02_collect_coins_sound_01")); }

	// From the menu: the gems screen, a path, the loading and the helicopter choice (the choice calibrates the tilt).
	static TestHost Start(int path, TestHost t = null)
	{
		// Again passes its existing host, so a second run keeps the prefs and XP the first run
		// saved.
		t = t ?? new TestHost();
		// The order matters: Path is tapped a second after the gems screen opens, and OK only
		// after the 3.5 s load.
		t.Run("wait 2", "tap Gems", "wait 1", "tap Path" + path, "wait 3.5", "tap OK", "wait 0.8");
		return t;
	}

	/// <summary>
	/// Hover holds the helicopter in place, Ahead flies forward and Right adds the sideways part
	/// used for path 1's quarter turn.
	/// </summary>
	const string Hover = "tilt 0 -0.29 -0.96", Ahead = "tilt 0 0.8 -0.6", Right = "tilt 0.3 0.8 -0.6";

	// Path 1 as the host lays it out: hover, 1 s ahead (1.8 s from rest), a right quarter turn, ahead to the last gem.
	static void Fly(TestHost t, int hover)
	{
		// With hover 0 the script takes 1 + 1.8 + 1.5 + 5.5 = 9.8 s, and the result test expects a
		// time of 00:09:xx; hover 7 and 15 push the same run into the two- and one-star tiers.
		t.Run(Hover, "wait " + (1 + hover), Ahead, "wait 1.8", Right, "wait 1.5", Ahead, "wait 5.5");
	}

	// The result's main-menu button, then the same path again (the device held flat while loading).
	static void Again(TestHost t)
	{
		// Same host and prefs file, so the record and XP from the run just finished are still
		// there when the path starts again.
		t.Run("tilt 0 0 -1", "tap Rfg/MainMenu", "wait 1");
		Start(1, t);
	}


	/// <summary>
	/// Path 3 loads maiami_01 with 6 gems and path 6 loads NY_01 with 8; the race object is found
	/// as bonus_mode_0 + path + (Clone).
	/// </summary>
	[Theory]
	[InlineData(3, "maiami_01", 6)]
	[InlineData(6, "NY_01", 8)]
	public void PickingAPathLoadsItsCityInBonusModePausedAtZeroWithTheTutorial(int path, string city, int gems)
	{
		using var t = new TestHost();
		t.Run("wait 2", "tap Gems", "wait 1", "tap Path" + path, "wait 3.5");
		Assert.Equal(city, Application.loadedLevelName);
		Assert.Empty(GameObject.FindGameObjectsWithTag("civilCars"));
		Assert.True(Go("okTween").activeInHierarchy);
		t.Run("tap OK", "wait 0.8");
		var race = GameObject.Find("bonus_mode_0" + path + "(Clone)").GetComponent<RaceForGems>();
		Assert.Equal(gems, race.list.Count);
		Assert.True(Go("gemsTutorial").activeSelf);
		// The first visit sets FirstTimeGems to 1, and with no saved time the record reads zero.
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeGems"));
		Assert.Equal("[ffffff]Record: [9fc3ff]00:00:00", Text("points"));
		// While the tutorial is up the clock is frozen: it stopped between 0 and 0.25 s and a
		// further second leaves it unchanged.
		var paused = Pt.worldTime;
		t.Run("wait 1");
		Assert.True(Pt.bPause && C<PlayerController>("HeliControl").bPause);
		Assert.InRange(paused, 0f, 0.25f);
		Assert.Equal(paused, Pt.worldTime);
		t.Run("tap GemsTutorialOK", "wait 1");
		Assert.False(Go("gemsTutorial").activeSelf || Pt.bPause);
		// One second after the tutorial's OK the label reads 00:01:xx, so the clock runs from that
		// tap.
		Assert.Matches(@"^\[9fc3ff\]00:01:\d\d$", Text("timeText"));
		Clean(t);
	}

	[Fact]
	public void EachGemDriftsInAndIsTakenNearTheHelicopterAndTheLastEndsTheRun()
	{
		using var t = Start(1);
		t.Run("tap GemsTutorialOK", Hover, "wait 1", Ahead, "wait 1.8");
		var gem = Go("gem1");
		Assert.Equal(1, Collected(t));
		Assert.False(gem.renderer.enabled || gem.collider.enabled);
		// The taken gem has drifted toward the helicopter, lies between z 10 and 23.5, and the
		// particle effect spawns exactly at it.
		Assert.InRange(gem.transform.position.z, 10f, 23.5f);
		Assert.Equal(gem.transform.position, GameObject.Find("bonus_particle(Clone)").transform.position);
		Assert.Equal(5, GameObject.Find("bonus_mode_01(Clone)").GetComponent<RaceForGems>().list.Count);
		Assert.False(Pt.bPause);
		t.Run(Right, "wait 1.5", Ahead, "wait 5.5");
		Assert.Equal(6, Collected(t));
		// After the sixth gem the helicopter's body turns kinematic and play and the bonus timer
		// stop, so worldTime holds between 8.5 and 10 s.
		Assert.True(C<PlayerController>("HeliControl").rigidbody.isKinematic && Pt.bPause && Pt.bonusTimer.stop);
		var end = Pt.worldTime;
		t.Run("wait 1");
		Assert.Equal(end, Pt.worldTime);
		Assert.InRange(end, 8.5f, 10f);
		Clean(t);
	}

	[Fact]
	public void TheResultReplacesTheHudSavesTheRecordAndRestartReplaysThePath()
	{
		using var t = Start(1);
		Assert.False(PlayerPrefs.HasKey("aPointsTotal"));
		t.Run("tap GemsTutorialOK");
		Fly(t, 0);
		var time = Text("Rfg/time");
		Assert.Matches(@"^00:09:\d\d$", time);
		Assert.False(Go("timeObject").activeSelf || Go("pauseGame").activeSelf || C<MiniMap>("Helicopter").enabled);
		Assert.True(Go("Rfg").activeSelf && Go("Rfg/star3").activeSelf && Go("Rfg/Restart").activeSelf);
		// The record label still shows zero because no earlier time was saved; the new time goes
		// to bonus_mode_00, the key for path 1.
		Assert.Equal("00:00:00", Text("Rfg/record"));
		Assert.Equal("400Xp", Text("xpGained"));
		Assert.Equal(400, DataFile.Instance.XpPoints);
		Assert.Equal(Pt.worldTime, PlayerPrefs.GetFloat("bonus_mode_00"));
		Assert.True(PlayerPrefs.HasKey("aPointsTotal"));
		// Restart reloads maiami_01 (a second scene line) without the helicopter choice or
		// tutorial, and the record line now shows the time just set.
		t.Run("tilt 0 0 -1", "tap Rfg/Restart", "wait 2.5");
		Assert.Equal(2, t.Lines.Count(l => l == "scene name=maiami_01"));
		Assert.NotNull(GameObject.Find("bonus_mode_01(Clone)"));
		Assert.False(Go("CHOOSE_HELI").activeSelf || Go("gemsTutorial").activeSelf);
		Assert.Equal("[ffffff]Record: [9fc3ff]" + time, Text("points"));
		// The clock waits for the first gem.
		Assert.Equal("[9fc3ff]00:00:00", Text("timeText"));
		Assert.True(Pt.bPause);
		t.Run(Ahead, "wait 1.5");
		Assert.False(Pt.bPause);
		Clean(t);
	}

	/// <summary>
	/// Hover 0, 7 and 15 give 3, 2 and 1 stars with 400, 200 and 100 XP; with XpGain set to 1 a
	/// three-star run pays 1200, three times as much.
	/// </summary>
	[Theory]
	[InlineData(0, false, 3, 400)]
	[InlineData(7, false, 2, 200)]
	[InlineData(15, false, 1, 100)]
	[InlineData(0, true, 3, 1200)]
	public void StarsAndXpComeFromThePathsTiers(int hover, bool xpGain, int stars, int xp)
	{
		using var t = Start(1);
		DataFile.Instance.SaveIntValue("XpGain", xpGain ? 1 : 0);
		t.Run("tap GemsTutorialOK");
		Fly(t, hover);
		// Of star0 to star3 exactly the one matching the star count is active.
		for (int k = 0; k < 4; k++) Assert.Equal(k == stars, Go("Rfg/star" + k).activeSelf);
		Assert.Equal(xp + "Xp", Text("xpGained"));
		Assert.Equal(xp, DataFile.Instance.XpPoints);
	}

	/// <summary>
	/// Hover 7 first earns 200; a three-star run then adds its full 400 for 600; a later two-star
	/// run earns 0 and the faster saved time stays.
	/// </summary>
	[Fact]
	public void XpOnlyForMoreStarsAndASlowerRunKeepsTheRecord()
	{
		using var t = Start(1);
		t.Run("tap GemsTutorialOK");
		Fly(t, 7);
		var first = Text("Rfg/time");
		Again(t);
		Fly(t, 0);
		var best = Pt.worldTime;
		Assert.Equal(first, Text("Rfg/record"));
		Assert.Equal("400Xp", Text("xpGained"));
		Assert.Equal(600, DataFile.Instance.XpPoints);
		Again(t);
		Fly(t, 7);
		Assert.True(Go("Rfg/star2").activeSelf);
		Assert.Equal("0Xp", Text("xpGained"));
		Assert.Equal(600, DataFile.Instance.XpPoints);
		Assert.Equal(best, PlayerPrefs.GetFloat("bonus_mode_00"));
		Clean(t);
	}
}
