/*
 * Plays the street missions through TestHost commands: Accepted loads a city, sets every city's
 * mission counter to one index, raises the wave-completed banner and flies into the matching
 * mission trigger, so each test starts inside one accepted mission. Ram lights a suspect and drops
 * its police car onto it until the car goes inactive, serving both truck rams and van catches.
 * Outcomes are read from the success, fail and missionCompleted objects, the PoliceTrigger
 * counters and the clones the scene spawned.
 */
using static TestHost;
using System.Linq;
using UnityEngine;
using Xunit;

// The street missions through the host's city scene: each cell won as the player flies it, then the rams, the bomb
// vans, the rockets and Tony's mode.
public class StreetMissionTests
{
	static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
	static PoliceCarController[] Police() { return Object.FindObjectsOfType(typeof(PoliceCarController)).Cast<PoliceCarController>().ToArray(); }
	/// <summary>
	/// Matches objects named with the "(Clone)" suffix, which Unity gives objects instantiated at
	/// run time.
	/// </summary>
	static GameObject[] Clones(string name) { return Engine.Objects.Where(g => g.name == name + "(Clone)").ToArray(); }

	// A wave's banner offers the city's next mission point; the player flies into it and accepts the briefing.
	static TestHost Accepted(string city, int index)
	{
		var t = new TestHost();
		t.Run("level " + city, "wait 1.5", "tap OK", "wait 1");
		// Setting all three cities' counters makes whichever city loaded offer this index; the
		// index is zero-based while trigger names and missionType are one-based, so index 3 flies
		// MissionTrigger04 and expects type 4.
		MissionTrigger.id = MissionTrigger.id_NY = MissionTrigger.id_LA = index;
		HUDElements.Instance.ShowWaveCompleted();
		t.Run("wait 2", "fly MissionTrigger" + (index + 1).ToString("00"), "tap Accept", "wait 2.5");
		Assert.Equal(index + 1, Pt.missionType);
		return t;
	}


	// The suspect drives into the light and its police car reaches it.
	static PoliceCarController Ram(TestHost t, EnemiesController e)
	{
		e.transform.position = Pt.transform.position;
		t.Run("wait 0.1");
		var car = Police().Single(p => p.thiefCtrl == e);
		// Stops as soon as the car goes inactive, at most six frames; the assert then fails if the
		// ram never landed.
		for (int k = 0; k < 6 && car.bIsActive; k++)
		{
			car.transform.position = e.transform.position;
			t.Run("wait 0.033");
		}
		Assert.False(car.bIsActive);
		return car;
	}

	/// <summary>
	/// Each row gives the city, the zero-based mission, what to fly at, and the ram and van
	/// counters the win leaves; NY index 5 wins after three rams.
	/// </summary>
	[Theory]
	[InlineData("maiami_01", 3, "@policeCars", 0, 0)]
	[InlineData("NY_01", 3, "@missionObj", 0, 0)]
	[InlineData("NY_01", 5, "@missionObj", 3, 0)]
	[InlineData("LA_01", 4, "@missionObj", 3, 0)]
	[InlineData("NY_01", 7, "@missionObj", 0, 3)]
	[InlineData("LA_01", 2, "@missionObj", 0, 2)]
	[InlineData("NY_01", 9, "@missionObj", 3, 0)]
	[InlineData("maiami_01", 9, "@missionObj", 0, 0)]
	[InlineData("LA_01", 9, "@missionObj", 0, 0)]
	public void EachCellIsWonAsThePlayerFliesIt(string city, int index, string target, int rams, int vans)
	{
		using var t = Accepted(city, index);
		t.Run("fly " + target + " 170", "wait 3");
		Assert.True(Go("success").activeSelf);
		Assert.Equal(rams, Pt.thievesCounter);
		Assert.Equal(vans, Pt.snipersCounter);
		Clean(t);
	}

	[Fact]
	public void EachRamSmokesTheTruckAndPutsThePoliceCarAwayAndOnlyTheThirdWins()
	{
		using var t = Accepted("NY_01", 5);
		var truck = Find<EnemiesController>();
		PoliceCarController last = null;
		for (int ram = 1; ram <= 3; ram++)
		{
			var car = Ram(t, truck);
			// Each ram uses a different police car.
			Assert.NotEqual(last, car);
			last = car;
			Assert.Equal(ram, Pt.thievesCounter);
			// The first two rams put the car away and leave the truck uncaught; only the third
			// catches it.
			Assert.Equal(ram < 3, !car.gameObject.activeSelf && !truck.cought);
			Assert.NotEmpty(Clones("Fire"));
			t.Run("wait 0.5");
			Assert.False(Go("missionCompleted").activeSelf);
		}
		// After three rams the truck's smoke emits at rate 20.
		Assert.Equal(20f, truck.GetComponentInChildren<ParticleSystem>().emissionRate);
		t.Run("wait 1.2");
		// Success shows only some time after the third ram.
		Assert.True(Go("success").activeSelf);
		Clean(t);
	}

	[Fact]
	public void ACaughtVanSendsTheNextAndAVanThatReachesTheLimoLoses()
	{
		using var t = Accepted("NY_01", 7);
		var ss = Find<StreetSystem>();
		var van = Find<VanWithBombController>();
		var limo = Find<PoliceCarController_Mission>();
		Assert.Equal(limo, van.limo);
		Assert.Equal(ss.policeGoal, van.goal);
		Assert.Equal("missionObj", van.tag);
		t.Run("wait 1");
		// The van drives toward the limo's goal node and has left its start within a second.
		Assert.NotEqual(ss.VanStartPos.transform.position, van.transform.position);
		// Ramming the van hangs a swat car under the police car and counts one van.
		Assert.NotNull(Ram(t, van).transform.Find("swat_car(Clone)"));
		Assert.Equal(1, Pt.snipersCounter);
		t.Run("wait 0.5");
		Assert.Equal(Vector3.zero, van.phys.velocity);
		// Half a second later the caught van stands still with its ptr-tagged renderers off.
		Assert.DoesNotContain(van.GetComponentsInChildren<Renderer>(), r => r.tag == "ptr" && r.enabled);
		var next = Object.FindObjectsOfType(typeof(VanWithBombController)).Cast<VanWithBombController>().Single(v => v != van);
		// The next van appears within 10 units of the second start point with its ptr renderer on.
		Assert.True(Vector3.Distance(ss.VanStartPos2.transform.position, next.transform.position) < 10f);
		Assert.Contains(next.GetComponentsInChildren<Renderer>(), r => r.tag == "ptr" && r.enabled);
		next.nextStreetNode = ss.policeGoal.gameObject;
		// Reaching the goal node blows the van up; the fire clone joins the mission objects and
		// after 1.6 s the mission fails.
		next.transform.position = ss.policeGoal.transform.position;
		t.Run("wait 0.1");
		Assert.NotEmpty(Clones("Fire"));
		Assert.Contains(Clones("Fire")[0], Pt.missionObjects);
		Assert.False(Go("missionCompleted").activeSelf);
		t.Run("wait 1.6");
		Assert.True(Go("fail").activeSelf && !Go("success").activeSelf);
		Clean(t);
	}

	// LA 3: the van chases the driving limo; at the limo's start node, which the limo has left, nothing happens.
	[Fact]
	public void TheLA3VanBlowsUpWhereItReachesTheDrivingLimoOnly()
	{
		using var t = Accepted("LA_01", 2);
		t.Run("wait 6");
		var ss = Find<StreetSystem>();
		var van = Find<VanWithBombController>();
		var limo = Find<PoliceCarController_Mission>();
		van.nextStreetNode = ss.policeGoal.gameObject;
		// At the limo's start node, which the limo has left, the van sets off nothing, since its
		// goal follows the limo's previous node.
		van.transform.position = ss.policeGoal.transform.position;
		t.Run("wait 0.05");
		Assert.Empty(Clones("Fire"));
		Assert.Equal(limo.prevStreetNode, van.goal.gameObject);
		// Three units ahead of the limo the van explodes within 5 units of it.
		van.transform.position = limo.transform.position + limo.transform.forward * 3f;
		t.Run("wait 0.05");
		Assert.True(Vector3.Distance(Clones("Fire").Single().transform.position, limo.transform.position) < 5f);
		t.Run("wait 1.6");
		Assert.True(Go("fail").activeSelf);
		Clean(t);
	}

	// NY 7: the race car, in sight from its start, keeps its speed after the light leaves it.
	[Fact]
	public void TheNY7RaceCarKeepsItsSpeedAfterTheLightLeavesIt()
	{
		using var t = Accepted("NY_01", 6);
		var car = Find<PoliceCarController_Mission>();
		var at = car.transform.position;
		car.transform.position = Pt.transform.position;
		t.Run("wait 0.1");
		// A brief visit to the light puts the car in sight; moving it back must not drop that.
		car.transform.position = at;
		t.Run("wait 0.5");
		Assert.True(car.bIsInSight);
		// Its speed stays three times its drive vector's length, to one decimal.
		Assert.Equal(3f * car.vect.magnitude, car.phys.velocity.magnitude, 1);
		Clean(t);
	}

	[Fact]
	public void TerroristRocketsCostThreeSecondsAndEndTheMissionAtFive()
	{
		using var t = Accepted("NY_01", 3);
		var heli = Go("HeliControl").transform;
		heli.position = new Vector3(100f, 10f, 100f);
		heli.rotation = Quaternion.Euler(0f, 180f, 0f);
		t.Run("tilt 0 -0.3 -1");
		// The terrorists' rockets fly to the helicopter; each hit costs three seconds, at five or less one ends it.
		for (int k = 0; k < 2; k++)
		{
			// The second pass sets the clock to 5, so the next hit ends the mission.
			if (k == 1) Pt.worldTime = 5f;
			float before = Pt.worldTime, penalty = Pt.missionPenaltyTime;
			// Waits up to 150 frames for a penalty change or the clock reaching zero; before keeps
			// the time from the frame before the last wait.
			for (int w = 0; w < 150 && Pt.missionPenaltyTime == penalty && Pt.worldTime > 0f; w++)
			{
				before = Pt.worldTime;
				t.Run("wait 0.033");
			}
			Assert.NotEmpty(Clones("RocketObjCar"));
			Assert.Empty(Clones("RocketObj"));
			// Each hit adds 3 to the penalty, so a rise of 6 means two hits.
			float hits = (Pt.missionPenaltyTime - penalty) / 3f;
			// First pass: at least one hit, the clock down 3 per hit plus up to 0.1 of frame time.
			// Second pass: no penalty, yet the clock drops from above 1 straight to 0.
			Assert.True(k == 0 ? hits >= 1f : hits == 0f && before > 1f);
			Assert.InRange(Pt.worldTime, k == 0 ? before - 3.1f * hits : 0f, k == 0 ? before - 3f * hits : 0f);
		}
		t.Run("wait 0.5");
		Assert.True(Go("fail").activeSelf);
		Clean(t);
	}

	[Fact]
	public void LightingTonyTurnsTheHelicopterToHimUntilTheLightLosesHim()
	{
		using var t = Accepted("maiami_01", 9);
		var tony = Go("Tony(Clone)");
		var car = Find<PoliceCarController_Mission>();
		var cam = Find<HeliCamera>();
		int camSet = cam.currentCamSet;
		var ptr = tony.GetComponentsInChildren<Renderer>().Single(r => r.tag == "ptr");
		// Until Tony is lit, the mission car carries the hidden tag.
		Assert.Equal("policeCarsHide", car.tag);
		Go("HeliControl").transform.position = tony.transform.position + new Vector3(0f, 10f, 0f);
		t.Run("wait 0.2");
		var hc = Find<HeliController>();
		Assert.Equal(tony, hc.tony);
		// Lighting Tony switches the camera to its last set.
		Assert.Equal(cam.camSets.Count - 1, cam.currentCamSet);
		Assert.True(car.tag == "policeCars" && car.currentVelocity == 5f);
		// The trigger collider and Tony's ptr renderer go off while he is lit.
		Assert.False(Pt.collider.enabled || ptr.enabled);
		t.Run("wait 1.5");
		// Within 1.5 s at least three rockets have been fired from Tony.
		Assert.True(Clones("RocketObjTony").Length >= 3);
		tony.transform.position += new Vector3(200f, 0f, 0f);
		t.Run("wait 0.2");
		// Moving Tony 200 units away loses him and restores the earlier camera set.
		Assert.Null(hc.tony);
		Assert.Equal(camSet, cam.currentCamSet);
		// Calling backToNormalMode afterwards keeps that camera set, stops the car and turns the
		// collider and pointer back on.
		Find<PlayerController>().backToNormalMode();
		Assert.Equal(camSet, cam.currentCamSet);
		Assert.True(car.currentVelocity == 0f && Pt.collider.enabled && ptr.enabled);
		Clean(t);
	}
}
