/*
 * Runs the boat missions as scripted steps on a TestHost and checks the objects and counters they
 * leave. Mission loads the city, taps OK, writes the index into the MissionTrigger field for that
 * city, calls ShowWaveCompleted, then flies to the matching trigger and accepts it; every test
 * starts from the host it returns. Light puts a boat on Pt's position and Escape moves it 100
 * units toward negative z, each then running a tenth of a second, so a test can switch a boat in
 * and out of the light between asserts.
 */
using static TestHost;
using System.Linq;
using UnityEngine;
using Xunit;

// The boat missions through the host's city scenes: each cell won as a player flies it, then the rules: both
// smugglers wake, the coast-guard boat's speed in and out of the light, the ram only in the light, the drunk
// boat's end of route, the tow boat's two seconds on the goal.
public class BoatMissionTests
{
	static CoastGuardBoat[] Guards() { return Object.FindObjectsOfType(typeof(CoastGuardBoat)).Cast<CoastGuardBoat>().ToArray(); }
	static bool Won() { return Go("success").activeSelf && !Go("fail").activeSelf; }

	// The city's mission point for that index, accepted; the mission objects are out after the start delay.
	static TestHost Mission(string city, int index)
	{
		var t = new TestHost();
		t.Run("level " + city, "wait 1.5", "tap OK", "wait 1");
		// LA_01 sets id_LA, NY_01 sets id_NY, and any other city, maiami_01 in these tests, sets
		// id.
		if (city == "LA_01") MissionTrigger.id_LA = index; else if (city == "NY_01") MissionTrigger.id_NY = index; else MissionTrigger.id = index;
		HUDElements.Instance.ShowWaveCompleted();
		// The trigger name is the index plus one in two digits: index 8 flies to MissionTrigger09,
		// index 0 to MissionTrigger01.
		t.Run("wait 2", "fly MissionTrigger" + (index + 1).ToString("00"), "tap Accept", "wait 2.5");
		return t;
	}

	// The boat runs into the searchlight (where the light meets the water).
	static void Light(TestHost t, Component boat)
	{
		boat.transform.position = Pt.transform.position;
		t.Run("wait 0.1");
	}

	// The boat gets out of the locked light's reach.
	static void Escape(TestHost t, Component boat)
	{
		boat.transform.position += new Vector3(0f, 0f, -100f);
		t.Run("wait 0.1");
	}

	/// <summary>
	/// Each row's play string is split on ';' into steps run in order, so "fly TowBoat 15;tow
	/// TowGoal 25" is two steps; missionType is expected one above the index.
	/// </summary>
	[Theory]
	[InlineData("LA_01", 8, "fly DrugSmugglers(Clone) 30;fly DrugSmugglers2(Clone) 30")]
	[InlineData("LA_01", 0, "fly DrugSmugglers(Clone) 25")]
	[InlineData("LA_01", 7, "fly DrunkBoat 30")]
	[InlineData("maiami_01", 5, "fly Yacht(Clone) 20")]
	[InlineData("NY_01", 4, "fly TowBoat 15;tow TowGoal 25")]
	public void EachBoatCellIsWonAsAPlayerFliesIt(string city, int index, string play)
	{
		using var t = Mission(city, index);
		Assert.Equal(index + 1, Pt.missionType);
		t.Run(play.Split(';'));
		t.Run("wait 1");
		Assert.True(Won());
		Assert.Equal(1, Pt.missionsCompleted);
		Clean(t);
	}

	[Fact]
	public void LightingEitherSmugglerWakesBothAndCallsOneCoastGuardBoatFromItsSlot()
	{
		using var t = Mission("LA_01", 8);
		var one = C<DrugSmuglerrs>("DrugSmugglers(Clone)");
		var two = C<DrugSmuglerrs>("DrugSmugglers2(Clone)");
		Vector3 at = one.transform.position;
		t.Run("wait 1");
		// A second with neither smuggler lit leaves both asleep and the first in place; lighting
		// only the second must then wake both.
		Assert.False(one.bIsActive || two.bIsActive);
		Assert.Equal(at, one.transform.position);
		Light(t, two);
		Assert.True(one.bIsActive && two.bIsActive && two.isInTrigger && !one.isInTrigger);
		Assert.Equal(two.gameObject, C<HeliController>("Helicopter").drugSmuggler);
		var cg = Guards().Single();
		Assert.True(cg.boat == two.gameObject && cg.missionID == 9 && cg.tag == "policeCars");
		Assert.True(Vector3.Distance(cg.transform.position, new Vector3(0f, 0f, -170f)) < 5f);
		t.Run("wait 1");
		Assert.True(Vector3.Distance(at, one.transform.position) > 10f);
		Clean(t);
	}

	[Fact]
	public void TheCoastGuardBoatChasesAtFullSpeedOnlyWhileItsBoatIsLit()
	{
		using var t = Mission("LA_01", 8);
		var boat = C<DrugSmuglerrs>("DrugSmugglers(Clone)");
		Light(t, boat);
		var cg = Guards().Single();
		// Lit, the guard boat runs at 40; after Escape it stands still for half a second while the
		// smuggler drops to 15; lit again, it matches the smuggler's maxVelocity.
		Assert.Equal(40f, cg.speed);
		Assert.InRange(boat.currentVelocity, boat.minVelocity, boat.maxVelocity);
		Escape(t, boat);
		Assert.Null(C<HeliController>("Helicopter").drugSmuggler);
		Assert.True(cg.speed == 0f && boat.currentVelocity == 15f && !boat.isInTrigger);
		Vector3 at = cg.transform.position;
		t.Run("wait 0.5");
		Assert.Equal(at, cg.transform.position);
		Light(t, boat);
		Assert.Equal(boat.maxVelocity, cg.speed);
		Assert.Single(Guards());
		Clean(t);
	}

	[Fact]
	public void TheYachtsPointerComesBackWhenTheLightLetsGo()
	{
		using var t = Mission("maiami_01", 5);
		var yacht = C<Yacht>("Yacht(Clone)");
		Light(t, yacht);
		Assert.True(yacht.isInTrigger && !Go("Yacht(Clone)/ptr").renderer.enabled);
		Escape(t, yacht);
		Assert.True(!yacht.isInTrigger && Go("Yacht(Clone)/ptr").renderer.enabled);
		Clean(t);
	}

	[Fact]
	public void ARamCountsOnlyInTheLightAndPlaysTheSlowMotionCrash()
	{
		using var t = Mission("LA_01", 0);
		var shark = C<SharkController>("DrugSmugglers(Clone)");
		Light(t, shark);
		var cg = Guards().Single();
		Escape(t, shark);
		// This first ram comes while the shark is out of the light and must not kill it.
		cg.transform.position = shark.transform.position;
		t.Run("wait 0.1");
		Assert.False(shark.dead);
		cg.transform.position += new Vector3(20f, 0f, 0f);
		Light(t, shark);
		cg.transform.position = shark.transform.position;
		t.Run("wait 0.1");
		// The lit ram kills the shark, halves Time.timeScale and swaps the engine clip; the win
		// shows only after 4 s more, with timeScale back at 1.
		Assert.True(shark.dead && !shark.bIsActive && Pt.thievesCounter == 1);
		Assert.Equal(Vector3.zero, shark.phys.velocity);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal("HelicopterGame_helicopter_engine_02_slow_motion_loop", C<AudioSource>("HelicopterSound").clip.name);
		Assert.False(Won());
		t.Run("wait 4");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Won());
		Clean(t);
	}

	[Fact]
	public void TheDrunkBoatExplodesAtItsRouteEndAndTheMissionIsLost()
	{
		using var t = Mission("LA_01", 7);
		var boat = C<DrunkBoatController>("DrunkBoat");
		t.Run("wait 2");
		// Two seconds in, the boat is past z 30 with its sound on; 28 s later it lies within 5
		// units of DrunkNode5, has exploded and the mission has failed.
		Assert.True(boat.vect.z > 30f && boat.audio.isPlaying);
		t.Run("wait 28");
		Assert.True(boat.dead);
		Assert.True(Vector3.Distance(Go("DrunkNode5").transform.position, boat.transform.position) < 5f);
		Assert.NotNull(GameObject.Find("ExplosionDrunk(Clone)"));
		Assert.True(t.Printed("clip=trafienie_rakieta_2 obj=DrunkBoat"));
		Assert.True(Go("fail").activeSelf && !Go("success").activeSelf);
		Clean(t);
	}

	[Fact]
	public void TwoSecondsOfTheTowBoatOnTheGoalDropTheCarOntoIt()
	{
		using var t = Mission("NY_01", 4);
		t.Run("fly TowGoal 15");
		var car = C<Suicide>("FallingCar");
		Assert.False(Go("TowGoal").renderer.enabled);
		// The marker stays hidden until the tow boat sits on it; 1.8 s later it shows green with
		// the car still up, by 2.2 s the car falls, and 1.5 s after that the splash has played and
		// the mission is won.
		Go("TowBoat").transform.position = Go("TowGoal").transform.position;
		t.Run("wait 1.8");
		Assert.True(Go("TowGoal").renderer.enabled && !car.bAnimate);
		Assert.Equal(Color.green, Go("TowGoal").renderer.material.GetColor("_TintColor"));
		Assert.Equal("missionObj", car.tag);
		t.Run("wait 0.4");
		Assert.True(car.bAnimate);
		t.Run("wait 1.5");
		Assert.True(t.Printed("clip=auto_wpada_do_wody"));
		Assert.True(Won());
		Clean(t);
	}
}
