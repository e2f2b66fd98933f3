using static TestHost;
using System.Linq;
using UnityEngine;
using Xunit;

// The objective missions through the host's city scene, from the accepted briefing to the result screen; then the
// rules: the knob's bar and its two directions, leaving a drop early, the race's finish order, the container's cable.
public class ObjectiveMissionTests
{
	static bool Shown(string name) { return Go(name).activeInHierarchy; }
	static PlayerController Heli { get { return Go("HeliControl").GetComponent<PlayerController>(); } }
	static float Bar { get { return Pt.knob.guiTexture.pixelInset.width; } }

	// The city's point offers mission `type` after a wave; the player flies in and accepts it.
	static TestHost Accepted(string city, int type)
	{
		var t = new TestHost();
		t.Run("level " + city, "wait 1.5", "tap OK", "wait 1");
		if (city == "NY_01") MissionTrigger.id_NY = type - 1; else if (city == "LA_01") MissionTrigger.id_LA = type - 1; else MissionTrigger.id = type - 1;
		HUDElements.Instance.ShowWaveCompleted();
		t.Run("wait 2", "fly MissionTrigger" + type.ToString("00"), "tap Accept", "wait 2.5");
		return t;
	}

	static void Won(TestHost t)
	{
		t.Run("wait 1");
		Assert.True(Shown("success"));
		Assert.DoesNotContain(t.Lines, l => l.StartsWith("exception"));
	}

	[Fact]
	public void SpeedCamerasArePlacedOnEntryAndTheLastCompletes()
	{
		using var t = Accepted("maiami_01", 3);
		t.Run("fly SpeedCamera1 10", "fly SpeedCamera2 10");
		Assert.Equal(2, t.Lines.Count(l => l.Contains("clip=polozenie_radaru")));
		Assert.False(Shown("missionCompleted"));
		t.Run("fly SpeedCamera3 10");
		Won(t);
	}

	// Leaving a drop early gives input back and shows its pointer again; the bar keeps what was turned. The mission's
	// clean-up only puts the shared knob away.
	[Fact]
	public void EachSpecOpsDropTakesAFullTurnOfTheKnob()
	{
		using var t = Accepted("NY_01", 3);
		for (int k = 1; k <= 3; k++)
		{
			t.Run("fly SpecOps" + k + " 12");
			var drop = Go("SpecOps" + k);
			Assert.True(Heli.cutInput && Pt.knob.activeSelf);
			Assert.False(drop.transform.Find("ptr").renderer.enabled);
			if (k == 1)
			{
				t.Run("turn 0.4");
				Go("HeliControl").transform.position += new Vector3(0f, 0f, 30f);
				t.Run("wait 0.2");
				Assert.False(Heli.cutInput || Pt.knob.activeSelf);
				Assert.True(drop.transform.Find("ptr").renderer.enabled);
				t.Run("fly SpecOps1 12");
			}
			t.Run(k == 1 ? "turn 0.5" : "turn 1");
			Assert.Equal(k, t.Lines.Count(l => l.Contains("clip=polozenie_swat")));
			Assert.False(Heli.cutInput || Pt.knob.activeSelf || drop.renderer.enabled);
			Assert.Equal("", drop.tag);
		}
		Won(t);
		t.Run("tap Continue", "wait 0.5");
		Assert.True(Pt.knob != null && !Pt.knob.activeSelf);
	}

	// A mission lost in a drop ends with input given back and the knob put away, and Retry starts with both.
	[Fact]
	public void RetryAfterALossInsideADropGivesInputBackAndHidesTheKnob()
	{
		using var t = Accepted("NY_01", 3);
		t.Run("fly SpecOps1 12");
		Assert.True(Heli.cutInput && Pt.knob.activeSelf);
		Pt.worldTime = 0.5f;
		t.Run("wait 1");
		Assert.True(Shown("fail"));
		Assert.False(Pt.knob.activeSelf);
		t.Run("tap Retry", "wait 0.5");
		Assert.False(Heli.cutInput || Pt.knob.activeSelf);
		Clean(t);
	}

	[Theory]
	[InlineData("maiami_01", 5)]
	[InlineData("NY_01", 2)]
	[InlineData("LA_01", 2)]
	public void RammedBalloonsPlaySlowMotionAndTheLastCompletes(string city, int type)
	{
		using var t = Accepted(city, type);
		var sound = Go("HelicopterSound").audio;
		var cam = Go("Main Camera").GetComponent<HeliCamera>();
		float height = cam.height;
		for (int k = 1; k <= 3; k++)
		{
			var b = Go("SpyBalloon" + k);
			var clip = sound.clip;
			for (int i = 0; i < 40 && b.tag != ""; i++) t.Run("fly SpyBalloon" + k + " 0.5");
			Assert.Equal(0.5f, Time.timeScale);
			Assert.Equal("HelicopterGame_helicopter_engine_02_slow_motion_loop", sound.clip.name);
			Assert.Equal(height - 5.5f, cam.height);
			Assert.False(b.transform.Find("ptr").renderer.enabled);
			t.Run("wait 2.5");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(height, cam.height);
			Assert.Equal(clip, sound.clip);
			Assert.False(b.renderer.enabled);
			Assert.True(b.transform.position.y < 1f);
		}
		Won(t);
	}

	[Theory]
	[InlineData("maiami_01", 6f)]
	[InlineData("LA_01", 13.5f)]
	public void SnipersArePlacedBesideThePoliceCarsPath(string city, float speed)
	{
		using var t = Accepted(city, 7);
		var car = Object.FindObjectOfType(typeof(PoliceCarController_Mission)) as PoliceCarController_Mission;
		Assert.Equal(speed, car.currentVelocity);
		for (int k = 1; k <= 3; k++)
		{
			t.Run("fly DeploySniper" + k + " 14", "turn 1");
			Assert.Equal(k, Engine.Objects.Count(o => o.name == "Sniper(Clone)"));
			Assert.Equal(k, t.Lines.Count(l => l.Contains("clip=polozenie_wiezyczki")));
		}
		Assert.True(Vector3.Distance(car.transform.position, car.goal.transform.position) < 3f && !car.bIsActive);
		Won(t);
	}

	[Theory]
	[InlineData("maiami_01", 8)]
	[InlineData("LA_01", 6)]
	public void CheckpointRingsShowOneAtATime(string city, int type)
	{
		using var t = Accepted(city, type);
		Assert.Single(Object.FindObjectsOfType(typeof(CoastGuardCheckpoints)));
		for (int k = 1; k <= 4; k++)
		{
			t.Run("fly CoastGuardCheckpoints" + k + " 6");
			Assert.True(k == 4 || Shown("CoastGuardCheckpoints" + (k + 1)));
			Assert.False(Go("CoastGuardCheckpoints" + k).collider.enabled);
		}
		Assert.Equal(4, t.Lines.Count(l => l.Contains("clip=zebranie_okregu")));
		Won(t);
	}

	// The rings lead to the finish, where the police car ends its path: the first of the two to get there decides.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheRaceIsWonByThePlayerFirstAndLostToThePoliceCar(bool playerFirst)
	{
		using var t = Accepted("NY_01", 7);
		t.Run("fly CoastGuardCheckpoints1 5", "fly CoastGuardCheckpoints2 5", "fly CoastGuardCheckpoints3 5");
		Assert.Equal(4, Engine.Objects.Count(o => o.name == "FireMovie(Clone)"));
		Assert.Equal(4, Engine.Objects.Count(o => o.name == "SmokeMovie(Clone)"));
		if (playerFirst)
		{
			t.Run("fly RaceFinish 5");
			Won(t);
			return;
		}
		// A car of the traffic crossing the line first decides nothing.
		GameObject.FindGameObjectsWithTag("civilCars").First(c => c.collider.enabled).transform.position = Go("RaceFinish").transform.position;
		t.Run("wait 20");
		Assert.True(Shown("fail"));
	}

	// A full turn at the pickup hangs the container below; carried gently to the goal, a full turn puts it down.
	[Fact]
	public void ThreeContainersCarriedToTheGoalComplete()
	{
		using var t = Accepted("NY_01", 9);
		var goal = Go("ContainerGoal");
		for (int k = 1; k <= 3; k++)
		{
			Assert.False(goal.activeSelf);
			t.Run("fly GetContainer 12", "turn -1");
			Assert.NotNull(GameObject.Find("ContainerPhys(Clone)"));
			Assert.True(goal.activeSelf);
			var x = goal.transform.position.x;
			for (int i = 0; i < 12 && !Pt.knob.activeSelf; i++) t.Run("fly ContainerGoal 1", "wait 1");
			t.Run("turn 1");
			Assert.Null(GameObject.Find("ContainerPhys(Clone)"));
			Assert.Equal(k, Engine.Objects.Count(o => o.name == "Container(Clone)"));
			Assert.Equal(x + 4f, goal.transform.position.x);
		}
		Won(t);
	}

	[Fact]
	public void FlyingOffFastWithTheContainerSnapsItsCableAndFails()
	{
		using var t = Accepted("NY_01", 9);
		t.Run("fly GetContainer 12", "turn -1", "fly ContainerGoal 3");
		Assert.Null(GameObject.Find("ContainerPhys(Clone)").GetComponent<SpringJoint>());
		t.Run("wait 1.5");
		Assert.True(Shown("fail"));
	}

	[Fact]
	public void DonutsAreTakenThenDeliveredToTheGoalAndTwoPoliceModelCars()
	{
		using var t = Accepted("LA_01", 4);
		t.Run("fly DonutsGet1 12", "turn -1");
		var cars = GameObject.FindGameObjectsWithTag("missionCar");
		Assert.Equal(2, cars.Length);
		Assert.All(cars, c => Assert.NotNull(c.GetComponentInChildren<DonutsDeploy>()));
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("missionObj").Length);
		for (int k = 0; k < 3; k++)
		{
			t.Run("fly @missionObj 15");
			var goal = Pt.knob.GetComponent<Knob>().receiver;
			Assert.True(Heli.cutInput && goal.GetComponent<DonutsDeploy>() != null);
			t.Run("wait 0.5");
			Assert.Equal(goal.transform.position.x, Heli.transform.position.x, 1);
			t.Run("turn 1");
			Assert.Equal("", goal.tag);
		}
		Won(t);
	}

	// The bar fills only while the knob turns the spot's way (anticlockwise at a pickup, clockwise at the goal) and
	// empties after a full turn.
	[Fact]
	public void TheKnobBarFillsOnlyTheSpotsWayAndResetsWhenFull()
	{
		using var t = Accepted("NY_01", 9);
		t.Run("fly GetContainer 12", "turn 0.4");
		Assert.Equal(0.3f, Bar);
		t.Run("turn -0.4");
		float part = Bar;
		Assert.InRange(part, 40f, 100f);
		t.Run("turn 0.4");
		Assert.Equal(part, Bar);
		t.Run("turn -0.5");
		Assert.Equal(0.3f, Bar);
		Assert.NotNull(GameObject.Find("ContainerPhys(Clone)"));
		for (int i = 0; i < 12 && !Pt.knob.activeSelf; i++) t.Run("fly ContainerGoal 1", "wait 1");
		t.Run("turn -0.4");
		Assert.True(Bar < 6f);
		t.Run("turn 1");
		Assert.Equal(0.3f, Bar);
		Assert.Equal(1, Pt.baloonsCounter);
	}
}
