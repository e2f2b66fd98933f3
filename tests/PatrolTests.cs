/*
 * Drives whole game rounds through the shared TestHost with text commands such as level, wait, tap
 * and touch, then checks the outcome through the PoliceTrigger singleton, scene lookups and the
 * lines the host printed. Round starts a running level, and Spot and Catch move a suspect into the
 * light and its police car onto it, so each test stages only the case it checks. Most tests end
 * with Clean, which fails if a script threw or a message found no receiver.
 */
using static TestHost;
using System.Linq;
using UnityEngine;
using Xunit;

// The patrol round through the host's city: spotting and chasing, catches and waves, bonuses,
// crash-point gems, traffic at a crossing, achievements.
public class PatrolTests
{
	/// <summary>
	/// Looks the suspects up by tag on every call, so the result counts cars spawned or removed
	/// since the last call.
	/// </summary>
	static EnemiesController[] Thieves() { return GameObject.FindGameObjectsWithTag("thievesCars").Select(g => g.GetComponent<EnemiesController>()).ToArray(); }
	static PoliceCarController[] Police() { return GameObject.FindGameObjectsWithTag("policeCars").Select(g => g.GetComponent<PoliceCarController>()).ToArray(); }

	// A round in Miami once the helicopter is chosen.
	static TestHost Round()
	{
		var t = new TestHost();
		// Loads the level, waits out the intro, taps OK to choose the helicopter and waits a
		// second more, so the round is running before a test moves anything.
		t.Run("level maiami_01", "wait 1.5", "tap OK", "wait 1");
		return t;
	}


	// The suspect drives into the light (where the light meets the ground).
	static void Spot(TestHost t, EnemiesController e)
	{
		// Teleports the suspect onto the trigger itself; the short wait lets the engine register
		// the overlap before the caller checks state.
		e.transform.position = Pt.transform.position;
		t.Run("wait 0.1");
	}

	// The lit suspect's police car reaches it.
	static void Catch(TestHost t, EnemiesController e)
	{
		Spot(t, e);
		// Single fails the test unless exactly one police car chases this suspect, so the helper
		// also checks the one-car rule.
		var car = Police().Single(p => p.thiefCtrl == e);
		// Puts the car back on the suspect for at most six frames of about 0.033 s, stopping once
		// the suspect is caught; the assert below fails if that never happens.
		for (int k = 0; k < 6 && !e.cought; k++)
		{
			car.transform.position = e.transform.position;
			t.Run("wait 0.033");
		}
		Assert.True(e.cought);
	}

	[Fact]
	public void ALitSuspectIsChasedByOnePoliceCarUntilTheLightLetsGo()
	{
		using var t = Round();
		var e = Thieves()[0];
		// A fresh round starts with exactly two suspects.
		Assert.Equal(2, Thieves().Length);
		Spot(t, e);
		Assert.Equal(e.gameObject, C<HeliController>("Helicopter").thief);
		Assert.True(Pt.bIsInTrigger1 && !Pt.collider.enabled);
		// Once lit, the suspect drives at least at its minimum speed plus its boost.
		Assert.True(e.tempVelocity >= e.minVelocity + e.boostV);
		Assert.True(t.Printed("clip=radio_spotted_"));
		var car = Police().Single();
		Assert.Equal(e, car.thiefCtrl);
		Assert.Equal(car.gameObject, Pt.policeCar1);
		// Moving the suspect 100 units along x takes it out of the light, which must clear the
		// helicopter's target, re-enable the trigger collider and make the car lose sight.
		e.transform.position += new Vector3(100f, 0f, 0f);
		t.Run("wait 0.1");
		Assert.Null(C<HeliController>("Helicopter").thief);
		Assert.True(!Pt.bIsInTrigger1 && Pt.collider.enabled && !car.bSuspectInSight);
		Spot(t, e);
		// Lighting it again reuses the same car rather than sending a second one.
		Assert.Single(Police());
		Assert.True(car.bSuspectInSight);
		Clean(t);
	}

	[Fact]
	public void ASuspectInSightSwervesRoundACarAhead()
	{
		using var t = Round();
		var e = Thieves()[0];
		Go("HeliControl").transform.position = e.transform.position + new Vector3(0f, 10f, -20f);
		t.Run("wait 0.1");
		// The helicopter was placed 10 up and 20 back so the suspect is lit; an enabled civil car
		// is then dropped into the suspect's trigger.
		GameObject.FindGameObjectsWithTag("civilCars").First(c => c.collider.enabled).transform.position = e.trigger.transform.position;
		t.Run("wait 0.1");
		Assert.True(e.tryToAvoid);
		Clean(t);
	}

	[Fact]
	public void CatchesScoreWithAGrowingMultiplierAndEndWavesWithABiggerOne()
	{
		using var t = Round();
		// Zeroing the per-second points leaves only catch and wave points in the differences
		// measured below.
		Pt.pointsForSeconds = 0;
		var multipliers = new System.Collections.Generic.List<int>();
		for (int wave = 1; wave <= 2; wave++)
			foreach (var e in Thieves())
			{
				int points = Pt.points, left = Pt.thievesOnMap;
				float time = Pt.worldTime;
				Catch(t, e);
				multipliers.Add(Pt.multiplier);
				// The catch that leaves one suspect ends the wave, so it adds wave points times
				// the multiplier; with multiplier 4 the gain is 4·POINT + 4·WAVEPOINT.
				int waveEnd = left == 1 ? Pt.WAVEPOINT * Pt.multiplier : 0;
				Assert.Equal(Pt.POINT * Pt.multiplier + waveEnd, Pt.points - points);
				// Added time must be at least the catch bonus, plus the wave bonus on a wave's
				// last catch, less half a second for frames that passed; 100 is only a loose upper
				// bound.
				Assert.InRange(Pt.worldTime - time, Pt.bonusTime + (waveEnd > 0 ? Pt.waveBonus : 0) - 0.5f, 100f);
				Assert.True(left == 1 || Pt.thievesOnMap == left - 1);
				Assert.True(t.Printed("vibrate") && t.Printed("clip=radio_nabbed_"));
				t.Run("wait 2");
			}
		// Two suspects in wave 1 and three in wave 2 give five catches: the multiplier rises by 2
		// per catch and stays at 8.
		Assert.Equal(new[] { 2, 4, 6, 8, 8 }, multipliers);
		Assert.Equal(2, Pt.wavesCompleted);
		// After two waves the third holds four suspects.
		Assert.Equal(4, Pt.num);
		Assert.Equal(4, Thieves().Length);
		Assert.Equal("Wave: [9fc3ff]3", C<UILabel>("waves").text);
		Assert.Equal("_8x_multiplier", C<UIFilledSprite>("multiplierSprite").spriteName);
		Assert.True(t.Printed("clip=HelicopterGame_new_wave_01"));
		Clean(t);
	}

	[Fact]
	public void ACrashPointGemIsPickedUpAndScoredOnce()
	{
		using var t = Round();
		Pt.pointsForSeconds = 0;
		Catch(t, Thieves()[0]);
		t.Run("wait 0.2");
		var gem = C<CrashPoints>("crash_points");
		// The catch drops a gem at the crash point, which must be pickable with its icon shown.
		Assert.True(gem.pickable && C<GUITexture>("PickUpPoints").enabled);
		int points = Pt.points;
		Vector3 s = Camera.main.WorldToScreenPoint(gem.transform.position);
		// Touches the gem at its projected screen position; the invariant culture writes the
		// coordinates with a dot whatever the machine's locale.
		t.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0} {1} began", s.x, s.y), "wait 3");
		// The pickup scores gemsCatchPoints times the multiplier and adds the multiplier to the
		// gem count.
		Assert.Equal(Pt.gemsCatchPoints * Pt.multiplier, Pt.points - points);
		Assert.Equal(Pt.multiplier, Pt.gems);
		// A button press and more time must not collect the gem again: the unchanged count and the
		// single collect sound show one pickup.
		t.Run("key joystick1button0", "wait 3");
		Assert.Equal(Pt.multiplier, Pt.gems);
		Assert.Single(t.Lines, l => l.Contains("clip=02_collect_coins_sound_01"));
		Clean(t);
	}

	[Fact]
	public void FlyingThroughABonusSpinsTheLuckMachineForAPowerUp()
	{
		using var t = Round();
		var bonus = C<BonusNode>("BonusNode").bonus[0];
		Assert.True(bonus.collider.enabled);
		// Placing the helicopter on the node's first bonus makes its collider fire.
		Host.FindAny("HeliControl").transform.position = bonus.transform.position;
		t.Run("wait 0.2");
		Assert.True(C<Camera>("BonusCamera").enabled && !C<LuckMachine>("Luck").stopped);
		// The luck machine spins for under 2.5 s, then stops and shows its power-up sprite.
		t.Run("wait 2.5");
		Assert.True(C<LuckMachine>("Luck").stopped);
		Assert.True(C<UIFilledSprite>("bonusSprite").enabled);
		Assert.True(t.Printed("clip=HelicopterGame_bonus_take_02"));
		Clean(t);
	}

	// Each power-up the luck machine lands on changes its value at once and, when timed, undoes it.
	[Theory]
	[InlineData(0, "time", 5f, 0f)]
	[InlineData(5, "time", 10f, 0f)]
	[InlineData(4, "points", 1000f, 0f)]
	[InlineData(1, "points", 5000f, 0f)]
	[InlineData(3, "speed", 40f, 10f)]
	[InlineData(7, "speed", 20f, 10f)]
	[InlineData(2, "speed", -16f, 10f)]
	[InlineData(8, "turn", 0.225f, 10f)]
	[InlineData(6, "suspect", -2f, 30f)]
	public void PowerUpsApplyAndUndo(int goal, string what, float delta, float lasts)
	{
		using var t = Round();
		// Pausing keeps the compared values from moving on their own, so before and after differ
		// only by the power-up.
		Pt.bPause = true;
		var pc = C<PlayerController>("HeliControl");
		var e = Thieves()[0];
		// Fixing the suspect's top speed at 8 makes the suspect row land on 6 while the power-up
		// lasts.
		e.maxVelocity = 8;
		// Any what other than time, points, speed or turn reads the suspect's top speed.
		System.Func<float> value = () => what == "time" ? Pt.worldTime : what == "points" ? Pt.points
			: what == "speed" ? pc.maxVelocity : what == "turn" ? pc.rotateModifier : e.maxVelocity;
		float before = value();
		// Applies the power-up by index without a spin; the same index picks the HUD explanation
		// checked below.
		C<BonusNode>("BonusNode").bonus[0].ApplyBonus(goal);
		t.Run("wait 2.5");
		// For the speed row with -16, the player's top speed must be 16 lower, compared to 3
		// decimals.
		Assert.Equal(before + delta, value(), 3);
		Assert.Equal("[9fc3ff]" + C<HUDElements>("HUDElements").bonusExplanations[goal], C<UILabel>("bonusMessage").text);
		Assert.Equal(lasts > 0f, C<GUITexture>("PowerUpTimer").enabled);
		// Only timed power-ups show the timer; once their duration passes it hides and the value
		// is back to before.
		if (lasts > 0f)
		{
			t.Run("wait " + lasts);
			Assert.False(C<GUITexture>("PowerUpTimer").enabled);
			Assert.Equal(before, value(), 3);
		}
		Clean(t);
	}

	[Fact]
	public void ARedCrossingStopsACivilCarUntilItsTurn()
	{
		using var t = new TestHost();
		DataFile.Instance.Quality = 1;
		t.Run("level maiami_01", "wait 1.5", "tap OK", "wait 1");
		var cross = C<SyncCrossTrigger>("Crossing01");
		var west = cross.triggers[0];
		while (cross.switcher == 1) t.Run("wait 0.033");
		var car = GameObject.FindGameObjectsWithTag("civilCars")[0].GetComponent<CarController>();
		car.prevStreetNode = Host.FindAny("Node3_4");
		car.nextStreetNode = Host.FindAny("Node4_4");
		car.bReachedNode = false;
		// Routes the car between two named nodes and drops it on the west trigger as if it drove
		// into the crossing.
		car.transform.position = west.transform.position;
		t.Run("wait 0.1");
		// A held car has zero forward vector and waits in the trigger's queue.
		Assert.True(car.bOnCrossRoad && car.vect.z == 0f && west.queue.Contains(car));
		Vector3 stopped = car.transform.position;
		while (cross.switcher != 1) t.Run("wait 0.033");
		t.Run("wait 1.5");
		Assert.False(car.bOnCrossRoad);
		Assert.True(car.transform.position.x > stopped.x + 2f);
		Clean(t);
	}

	[Fact]
	public void EachAchievementReportsOnceShowsItsPopupAndSurvivesARestart()
	{
		string prefs;
		System.Action<Achievements> reach = a =>
		{
			// Pushes the wave, multiplier, time and points progressions past their thresholds,
			// each with the same arguments whenever called.
			foreach (int w in new[] { 3, 5, 10, 15 }) a.updateWavesProgression(w);
			foreach (int m in new[] { 4, 6, 8 }) a.updatePointsMultiplierLevelProgression(m);
			a.updateAmountOfTimePlayedProgression(Achievements.THREE_HOURS);
			a.updateAmountOfPointsProgression(500000, Achievements.pointsSummaryFive);
			a.updateAmountOfPointsProgression(500000, Achievements.pointsSummaryFive);
		};
		using (var t = new TestHost())
		{
			prefs = t.Prefs;
			foreach (var city in CityScene.Cities)
			{
				t.Run("level " + city, "wait 0.2");
				// Every progression is pushed twice per city, so a repeated report would show as
				// an extra unlock line.
				for (int k = 0; k < 2; k++)
				{
					reach(Achievements.Instance);
					Achievements.Instance.updateThievesCatchedProgression(Achievements.sumThievesCatched);
					Achievements.Instance.updateCatchedTimeProgression(2f);
				}
			}
			var ids = t.Lines.Where(l => l.Contains("call=unlockAchievement")).ToList();
			// Twenty unlock lines, all different, means each achievement reported once.
			Assert.Equal(20, ids.Count);
			Assert.Equal(20, ids.Distinct().Count());
			Assert.Equal("achievement_" + HeyZap.getIdFromAchievementName(Achievements.aThievesCatchedInLosAngeles), C<UISprite>("AchievementsPopup/icon").spriteName);
			// The per-city points achievements must map to different ids.
			Assert.NotEqual(HeyZap.getIdFromAchievementName(Achievements.aPointsInMiami), HeyZap.getIdFromAchievementName(Achievements.aPointsInNewYork));
		}
		// A new host on the same progress file acts as a restart; pushing everything again, some
		// values past the thresholds, must unlock nothing.
		using (var t = new TestHost(prefs))
		{
			t.Run("level LA_01", "wait 0.2");
			reach(Achievements.Instance);
			Achievements.Instance.updateThievesCatchedProgression(1);
			Achievements.Instance.updateWavesProgression(16);
			Achievements.Instance.updateCatchedTimeProgression(2f);
			Assert.False(t.Printed("call=unlockAchievement"));
		}
	}
}
