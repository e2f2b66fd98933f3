/*
 * Plays missions in the city scenes through TestHost and the shared Pt state. City loads a level
 * and taps OK; ToPoint raises the wave-completed banner and flies into the numbered
 * MissionTrigger, which opens the briefing; Accepted also taps Accept and waits 2.5 s for the
 * mission to start. Later tests skip the flying and set Pt fields or call missionComplete,
 * missionEnd and MissionResolve directly, then read labels, star objects and PlayerPrefs keys.
 * MissionTrigger's static id fields choose the mission a point offers, so tests set them before
 * reaching the point.
 */
using static TestHost;
using System.Linq;
using UnityEngine;
using Xunit;

// Missions through the host's city scene: the point a wave offers, the briefing, accept and decline, the chase
// missions to their result, continue and retry; then the rules of missionComplete, stars, XP and saved progress.
public class MissionFlowTests
{
	static string Text(string label) { return Go(label).GetComponent<UILabel>().text; }
	static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	static TestHost City(string city = "maiami_01", string prefs = null)
	{
		var t = new TestHost(prefs);
		// The level gets 1.5 s before OK and one more second before the test acts.
		t.Run("level " + city, "wait 1.5", "tap OK", "wait 1");
		return t;
	}

	// A wave's banner offers the point; the player flies into it.
	static void ToPoint(TestHost t, int index)
	{
		HUDElements.Instance.ShowWaveCompleted();
		// Index 0 flies into MissionTrigger01, index 4 into MissionTrigger05.
		t.Run("wait 2", "fly MissionTrigger" + (index + 1).ToString("00"));
	}

	static TestHost Accepted(string city, int index)
	{
		var t = City(city);
		ToPoint(t, index);
		t.Run("tap Accept", "wait 2.5");
		return t;
	}


	[Fact]
	public void AWaveOffersThePointWhoseBriefingPausesAndDeclineResumes()
	{
		using var t = City();
		Assert.Empty(Tagged("missionObj"));
		int suspects = Tagged("thievesCars").Length;
		ToPoint(t, 0);
		Assert.True(Pt.bPause);
		Assert.False(Go("Helicopter").activeSelf || Go("pauseGame").activeSelf);
		// The briefing clears the suspects' cars, and declining restores the same count.
		Assert.Empty(Tagged("thievesCars"));
		Assert.True(Go("mission01").activeSelf);
		// Mission 1 offers 90 s and at most 600 xp; on a first visit Previous and best stay
		// hidden.
		Assert.Equal("Time to complete:[bd2e2e]\n90s", Text("timeToComplete"));
		Assert.Equal("Max reward:[bd2e2e]\n+ 600xp", Text("reward"));
		Assert.False(Go("Previous").activeSelf || Go("best").activeSelf);
		t.Run("tap Decline", "wait 0.5");
		Assert.Null(GameObject.Find("MissionScreen(Clone)"));
		Assert.False(Pt.bPause);
		Assert.True(Go("Helicopter").activeSelf && Go("pauseGame").activeSelf);
		Assert.Equal(suspects, Tagged("thievesCars").Length);
		// Flying back into the declined point does not reopen the briefing, and missionType stays
		// 0.
		t.Run("tilt 0 0.8 -0.6", "wait 1", "fly MissionTrigger01 3");
		Assert.Null(GameObject.Find("MissionScreen(Clone)"));
		Assert.Equal(0, Pt.missionType);
		Clean(t);
	}

	[Fact]
	public void AcceptingStartsTheMissionAfterItsDelayWithPointedSuspects()
	{
		using var t = City();
		ToPoint(t, 0);
		// The counter is preset to 4 so the test shows accepting resets it to 0.
		Pt.thievesCounter = 4;
		t.Run("tap Accept", "tap pauseGame", "wait 0.5");
		Assert.Equal(1, Pt.missionType);
		Assert.Equal(0, Pt.thievesCounter);
		Assert.Equal(90f, Pt.worldTime);
		Assert.False(Pt.bPause || Go("MissionTrigger01").activeSelf);
		Assert.Empty(Pt.missionObjects);
		// Two seconds on, two suspects appear, each with its last child tagged ptr, and
		// missionObjects holds 4 entries.
		t.Run("wait 2");
		var suspects = Tagged("missionObj");
		Assert.Equal(2, suspects.Length);
		Assert.All(suspects, s => Assert.Equal("ptr", s.transform.GetChild(s.transform.childCount - 1).tag));
		Assert.Equal(4, Pt.missionObjects.Count);
		float clock = Pt.worldTime;
		t.Run("wait 0.5");
		// The mission clock counts down: 0.5 s later it reads 0.5 less.
		Assert.Equal(clock - 0.5f, Pt.worldTime, 2);
		t.Run("tap Resume", "tap pauseGame", "wait 0.5");
		Assert.True(Pt.bPause);
		Clean(t);
	}

	[Theory]
	[InlineData("maiami_01", 0, 2)]
	[InlineData("maiami_01", 1, 1)]
	[InlineData("NY_01", 0, 1)]
	public void ChaseMissionsAreWonByCatchesAndLostOnTime(string city, int index, int catches)
	{
		using var t = City(city);
		// The city decides which static id field picks the mission; Miami index 0 needs 2 catches,
		// Miami index 1 and NY index 0 need 1.
		if (city == "NY_01") MissionTrigger.id_NY = index; else MissionTrigger.id = index;
		ToPoint(t, index);
		t.Run("tap Accept", "wait 2.5", "fly @missionObj 60");
		Assert.Equal(catches, Pt.thievesCatchedNum);
		Assert.True(Go("success").activeSelf && !Go("fail").activeSelf);
		Assert.False(Go("Joystick").GetComponent<Joystick>().enabled);
		Assert.Equal(1, Pt.missionsCompleted);
		t.Run("tap Retry", "wait 2.5");
		Assert.Equal(index + 1, Pt.missionType);
		Assert.Equal(0, Pt.thievesCounter);
		// Retry restarts mission index + 1; with 0.5 s left, a second of play ends it in failure.
		Pt.worldTime = 0.5f;
		t.Run("wait 1");
		Assert.True(Go("fail").activeSelf && !Go("success").activeSelf);
		Clean(t);
	}

	[Fact]
	public void ContinueReturnsToFreePlayAtTheSpawnPoint()
	{
		using var t = City();
		int suspects = Tagged("thievesCars").Length;
		ToPoint(t, 0);
		// The free-play clock is read while the briefing is open; after Continue it is back within
		// 0.1 of this value minus 0.5.
		float free = Pt.worldTime;
		t.Run("tap Accept", "wait 2.5");
		var spawned = Pt.missionObjects.ToList();
		Pt.missionEnd(0.5f);
		t.Run("wait 1", "tap Continue", "wait 0.5");
		Assert.Equal(0, Pt.missionType);
		Assert.All(spawned, o => Assert.True(o == null));
		Assert.Empty(Pt.missionObjects);
		Assert.Equal(suspects, Tagged("thievesCars").Length);
		Assert.InRange(Pt.worldTime, free - 0.6f, free - 0.4f);
		Assert.False(Pt.bPause || Go("missionCompleted").activeSelf);
		var pos = Go("HeliControl").transform.position;
		// Continue puts the helicopter back within a unit of the origin on x and z.
		Assert.True(Mathf.Abs(pos.x) < 1f && Mathf.Abs(pos.z) < 1f);
		Clean(t);
	}

	[Theory]
	[InlineData(30f, 3, 600, false)]
	[InlineData(70f, 1, 200, true)]
	public void AWinGivesStarsByTimeTakenXpAndSavesTheNextIndex(float taken, int stars, int xp, bool gain)
	{
		using var t = Accepted("maiami_01", 0);
		DataFile.Instance.SaveIntValue("XpGain", gain ? 1 : 0);
		int factor = gain ? 3 : 1;
		// Worked: taken 30 s leaves 60 on the clock for 3 stars and 600 xp; taken 70 gives 1 star
		// and 200, tripled to 600 with XpGain.
		Pt.worldTime = 90f - taken;
		Pt.missionComplete(1);
		Assert.True(Go("star" + stars).activeSelf);
		Assert.Equal("+" + xp * factor + "xp", Text("missionCompleted/reward"));
		Assert.Equal(xp * factor, DataFile.Instance.XpPoints);
		Assert.Equal(xp * factor, Pt.additionalXP);
		Assert.Equal(stars, PlayerPrefs.GetInt("Miami_mission_01"));
		Assert.Equal(1, PlayerPrefs.GetInt("missionID"));
		Assert.Equal(1, MissionTrigger.id);
		// A second call for the same mission does not count again: missionsCompleted stays 1.
		Pt.missionComplete(1);
		t.Run("wait 0.5");
		Assert.Equal(1, Pt.missionsCompleted);
	}

	[Fact]
	public void ObjectiveEventsFollowTheCellsRule()
	{
		using var t = Accepted("NY_01", 0);
		// An event for mission 2 while mission 1 runs saves nothing, so NY_mission_01 stays 0.
		Pt.missionComplete(2);
		Pt.missionType = 6;
		Pt.thievesCounter = 1;
		Pt.missionComplete(6);
		Assert.False(Go("missionCompleted").activeSelf);
		// The delayed call checks the counter when it fires: it is 3 by then, so success shows
		// after 0.4 s but not 0.2 s, and 3 stars go to NY_mission_06.
		Pt.missionComplete(6, 0.3f);
		Pt.thievesCounter = 3;
		t.Run("wait 0.2");
		Assert.False(Go("missionCompleted").activeSelf);
		t.Run("wait 0.2");
		Assert.True(Go("success").activeSelf);
		Assert.Equal(6, PlayerPrefs.GetInt("missionID_NY"));
		Assert.Equal(0, PlayerPrefs.GetInt("NY_mission_01"));
		Assert.Equal(3, PlayerPrefs.GetInt("NY_mission_06"));
	}

	[Fact]
	public void TheTenthSetsRepeatAndTheProgressSurvivesARestart()
	{
		string prefs;
		using (var t = Accepted("maiami_01", 0))
		{
			prefs = t.Prefs;
			Pt.missionType = 10;
			// Resolving mission 10 sets Miami_Repeat to 1.
			Pt.MissionResolve(0);
			Pt.MissionResolve(9);
			t.Run("wait 0.5");
			Assert.Equal(1, PlayerPrefs.GetInt("Miami_Repeat"));
		}
		// The new host on the same prefs resets the static id from 5 to 0, and the point then
		// offers Previous and Next.
		MissionTrigger.id = 5;
		using var t2 = City(prefs: prefs);
		Assert.Equal(0, MissionTrigger.id);
		ToPoint(t2, 0);
		Assert.True(Go("Previous").activeSelf && Go("Next").activeSelf);
	}

	[Fact]
	public void TheDebugSliderChoosesTheMiamiMission()
	{
		using var t = new TestHost();
		// With selection on, the slider dragged to 4 sets id 4, the point offers mission05, and
		// Next moves to 5 and mission06.
		MissionProperties.Instance.enableMissionSelection = true;
		t.Run("level maiami_01", "wait 1.5", "tap OK", "wait 1", "drag 4");
		Assert.Equal(4, MissionTrigger.id);
		ToPoint(t, 4);
		Assert.True(Go("mission05").activeSelf && Go("Next").activeSelf);
		t.Run("tap Next");
		Assert.Equal(5, MissionTrigger.id);
		Assert.True(Go("mission06").activeSelf);
	}

	[Fact]
	public void LeavingThePauseMenuUnloadsAssetsASecondLater()
	{
		using var t = City();
		// Assets unload once, between 0.8 and 1.2 s after Resume.
		System.Func<int> unloads = () => t.Lines.Count(l => l == "assets op=unload");
		int before = unloads();
		t.Run("tap pauseGame", "wait 0.5", "tap Resume", "wait 0.8");
		Assert.Equal(before, unloads());
		t.Run("wait 0.4");
		Assert.Equal(before + 1, unloads());
	}
}
