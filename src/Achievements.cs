/*
 * Tracks player progress toward fixed achievement thresholds and reports each one as it is
 * reached. Gameplay code calls the update methods with new waves, catch times, multipliers, play
 * time, catches and points. Each method compares the value with a stored counter and, on crossing
 * a threshold, calls ReportAchievement. That method pushes the ID, shows the popup when a
 * controller exists, and writes every counter through SaveProfile. Start restores the counters
 * with LoadProfile, after an optional ResetProfile, so the one instance returned by Instance
 * carries progress across scenes and sessions.
 */
using UnityEngine; 
using System.Collections.Generic;

public class Achievements: MonoBehaviour {
	//waves
	[System.NonSerialized]
	public const string aThreeWaves = "YOUR_ACHIEVEMENT_ID_THREE_WAVES";
	[System.NonSerialized]
	public const string aFiveWaves = "YOUR_ACHIEVEMENT_ID_FIVE_WAVES";
	[System.NonSerialized]
	public const string aTenWaves = "YOUR_ACHIEVEMENT_ID_TEN_WAVES";
	[System.NonSerialized]
	public const string aFifteenWaves = "YOUR_ACHIEVEMENT_ID_FIFTEEN_WAVES";
	[System.NonSerialized]
	public const int wavesLvl1 = 3;
	[System.NonSerialized]
	public const int wavesLvl2 = 5;
	[System.NonSerialized]
	public const int wavesLvl3 = 10;
	[System.NonSerialized]
	public const int wavesLvl4 = 15;
	/// <summary>
	/// Highest wave counted so far; after a report it is raised past the reported level, so it no
	/// longer equals the last wave actually reached.
	/// </summary>
	[System.NonSerialized]
	public int wavesCompleted = 0;
	
	//catched time
	[System.NonSerialized]
	public const string aCatchedTimeLTFive = "YOUR_ACHIEVEMENT_ID_CATCHED_TIME_LT_FIVE";
	[System.NonSerialized]
	public const string aCatchedTimeLTFour = "YOUR_ACHIEVEMENT_ID_CATCHED_TIME_LT_FOUR";
	[System.NonSerialized]
	public const string aCatchedTimeLTThree = "YOUR_ACHIEVEMENT_ID_CATCHED_TIME_LT_THREE";
	[System.NonSerialized]
	public const int minCatchedTimeLvl1 = 5;
	[System.NonSerialized]
	public const int minCatchedTimeLvl2 = 4;
	[System.NonSerialized]
	public const int minCatchedTimeLvl3 = 3;
	/// <summary>
	/// Best (lowest) catch time; LoadProfile turns a stored 0 into 999 so a fresh profile accepts
	/// the first real time as an improvement.
	/// </summary>
	[System.NonSerialized]
	public float minCatchedTime = 0f;
	
	//points multiplier
	[System.NonSerialized]
	public const string aPointsMultiplierFour = "YOUR_ACHIEVEMENT_ID_POINTS_MULTIPLIER_FOUR";
	[System.NonSerialized]
	public const string aPointsMultiplierSix = "YOUR_ACHIEVEMENT_ID_POINTS_MULTIPLIER_SIX";
	[System.NonSerialized]
	public const string aPointsMultiplierEight = "YOUR_ACHIEVEMENT_ID_POINTS_MULTIPLIER_EIGHT";
	[System.NonSerialized]
	public const int pointsMultiplierLvl1 = 4;
	[System.NonSerialized]
	public const int pointsMultiplierLvl2 = 6;
	[System.NonSerialized]
	public const int pointsMultiplierLvl3 = 8;
	/// <summary>
	/// Highest multiplier seen; LoadProfile raises a stored 0 to 1.
	/// </summary>
	[System.NonSerialized]
	public int pointsMultiplier = 0;
	
	//amount of time played
	[System.NonSerialized]
	public const string aAmountOfTimePlayed = "YOUR_ACHIEVEMENT_ID_AMOUNT_OF_TIME_PLAYED";
	[System.NonSerialized]
	public const int THREE_HOURS = 10800;//3h = 10800 s
	/// <summary>
	/// Accumulated seconds of play; it stops growing once it reaches THREE_HOURS.
	/// </summary>
	[System.NonSerialized]
	public float amountOfTimePlayed = 0;
	
	//thieves catched in all city
	[System.NonSerialized]
	public const string aThievesCatchedInMiami = "YOUR_ACHIEVEMENT_ID_THIEVES_CATCHED_MIAMI";
	[System.NonSerialized]
	public const string aThievesCatchedInNewYork = "YOUR_ACHIEVEMENT_ID_THIEVES_CATCHED_NEW_YORK";
	[System.NonSerialized]
	public const string aThievesCatchedInLosAngeles = "YOUR_ACHIEVEMENT_ID_THIEVES_CATCHED_LOS_ANGELES";
	[System.NonSerialized]
	public const int sumThievesCatchedMiami = 100;
	[System.NonSerialized]
	public const int sumThievesCatchedNewYork = 150;
	[System.NonSerialized]
	public const int sumThievesCatchedLosAngeles = 200;
	[System.NonSerialized]
	public int thievesCatchedMiami = 0, thievesCatchedNewYork = 0, thievesCatchedLosAngeles = 0;

	//summary amount of thieves catched
	[System.NonSerialized]
	public const string aThievesCatchedSummary = "YOUR_ACHIEVEMENT_ID_THIEVES_CATCHED_SUMMARY";
	[System.NonSerialized]
	public const int sumThievesCatched = 1000;
	[System.NonSerialized]
	public int thievesCatchedTotal = 0;
	
	//amount of points in 3 cities
	[System.NonSerialized]
	public const string aPointsInMiami = "YOUR_ACHIEVEMENT_ID_POINTS_MIAMI";
	[System.NonSerialized]
	public const string aPointsInNewYork = "YOUR_ACHIEVEMENT_ID_POINTS_NEW_YORK";
	[System.NonSerialized]
	public const string aPointsInLosAngeles = "YOUR_ACHIEVEMENT_ID_POINTS_LOS_ANGELES";
	[System.NonSerialized]
	public const int pointsInMiami = 100000;
	[System.NonSerialized]
	public const int pointsInNewYork = 250000;
	[System.NonSerialized]
	public const int pointsInLosAngeles = 500000;
	[System.NonSerialized]
	public int bestPointsMiami = 0, bestPointsNewYork = 0, bestPointsLosAngeles = 0;
	
	//summary amount of points in all cities
	[System.NonSerialized]
	public const string aPointsSummaryFive = "YOUR_ACHIEVEMENT_ID_POINTS_SUMMARY_FIVE";
	[System.NonSerialized]
	public const string aPointsSummaryTen = "YOUR_ACHIEVEMENT_ID_POINTS_SUMMARY_TEN";
	[System.NonSerialized]
	public const int pointsSummaryFive = 5000000;
	[System.NonSerialized]
	public const int pointsSummaryTen = 10000000;
	[System.NonSerialized]
	public int pointsTotal = 0;
	
	/// <summary>
	/// Achievement names rebuilt from the Achievements_1..N keys; achievementsNo is their count and
	/// the N stored under AchievementsToReport.
	/// </summary>
	private List<string> pendingAchievements = new List<string>();
	private int achievementsNo = 0;
	
	/// <summary>
	/// Inspector flag: when set, Start overwrites the stored counters with defaults before loading
	/// them.
	/// </summary>
	public bool resetAchievements = false;

	private static Achievements _instance = null;
	public static Achievements Instance
	{  
		get
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// Keeps this object across scene loads; each Awake replaces the static reference, so Instance
	/// returns the most recently awoken copy.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad(gameObject);
		_instance = this;
	}
	
	/// <summary>
	/// Reset has to run before LoadProfile, because loading reads whatever ResetProfile has just
	/// written.
	/// </summary>
	void Start () {
		if(resetAchievements)
			ResetProfile();
		
		LoadProfile();
	}
	
	/// <summary>
	/// Only empties the in-memory list and counter; the AchievementsToReport and Achievements_N
	/// keys in storage are left as they are.
	/// </summary>
	public void PushPendingAchievements(){
		achievementsNo = 0;
		pendingAchievements.Clear();
	}
	
	/// <summary>
	/// Every reported achievement also saves the full profile, so counters changed just before this
	/// call reach storage here; when no AchievementsController instance exists, only a log line is
	/// written.
	/// </summary>
	private void ReportAchievement(string name){
		GameServices.PushAchievement(name);
		
		if(AchievementsController.Instance != null)
			AchievementsController.Instance.ShowAchievement(HeyZap.getIdFromAchievementName(name));
		else
			Debug.Log("Achievements tween doesn't exist");
		
		SaveProfile();
	}
	
	/// <summary>
	/// Ignores a name that is already pending; otherwise appends it and stores it under
	/// Achievements_&lt;n&gt;, where n is the new count, so LoadProfile can rebuild the list in the
	/// same order from 1 to n.
	/// </summary>
	private void SaveAchievement(string name){
		if(pendingAchievements.Contains(name)){
			return;
		}
		pendingAchievements.Add(name);
		
		achievementsNo++;
		
		DataFile.Instance.SaveIntValue("AchievementsToReport", achievementsNo);
		
		DataFile.Instance.SaveStringValue("Achievements_" + achievementsNo, name);
	}
	
	/// <summary>
	/// Only one achievement per call. After each level, wavesCompleted is set to one below the next
	/// threshold before the report saves the profile, so only a later wave can reach the next level.
	/// For example, wave 3 sets it to 4 and reports, and wave 5 reports the next.
	/// </summary>
	public void updateWavesProgression(int currentWave){
		if(currentWave <= wavesCompleted)
			return;
		wavesCompleted = currentWave;
		if(currentWave >= wavesLvl1 && currentWave < wavesLvl2){
			wavesCompleted = wavesLvl2 - 1;//so player can continue till 5 waves to get second achievement
			ReportAchievement(aThreeWaves);
		} else if(currentWave >= wavesLvl2 && currentWave < wavesLvl3){
			wavesCompleted = wavesLvl3 - 1;//so player can continue till 10
			ReportAchievement(aFiveWaves);
		} else if(currentWave >= wavesLvl3 && currentWave < wavesLvl4){
			wavesCompleted = wavesLvl4 - 1;//so player can continue till 15
			ReportAchievement(aTenWaves);
		} else if(currentWave >= wavesLvl4){
			// Storing 100 here means any wave up to 100 fails the first check and reports nothing
			// more.
			wavesCompleted = sumThievesCatchedMiami;//so no other achievements are repeated
			ReportAchievement(aFifteenWaves);
		}
	}
	
	/// <summary>
	/// Lower is better. A time is ignored if it is higher than the stored best. Each level sets the
	/// best just above the next threshold (4.01, then 3.01) before its report saves the profile, so
	/// one very fast catch can report all three levels in one call.
	/// </summary>
	public void updateCatchedTimeProgression(float currentTime){
		if(minCatchedTime < currentTime)
			return;
		
		// Traced from a fresh 999 with currentTime 3.5: the first two blocks report under 5 and
		// under 4, leaving 3.01; the third fails because 3.5 is not below 3, so 3.01 is the value
		// that gets saved.
		float previousTime = minCatchedTime;
		minCatchedTime = currentTime;
		if(previousTime > minCatchedTimeLvl1 && currentTime < minCatchedTimeLvl1){
			minCatchedTime = minCatchedTimeLvl2+0.01f;
			ReportAchievement(aCatchedTimeLTFive);
		}
		if(previousTime > minCatchedTimeLvl2 && currentTime < minCatchedTimeLvl2){
			minCatchedTime = minCatchedTimeLvl3+0.01f;
			ReportAchievement(aCatchedTimeLTFour);
		}
		if(previousTime > minCatchedTimeLvl3 && currentTime < minCatchedTimeLvl3){
			// -1 blocks all later reports because no time is below it, and unlike 0 (which
			// LoadProfile reads as 999) it is kept when the profile is loaded again.
			minCatchedTime = -1;
			ReportAchievement(aCatchedTimeLTThree);
		}
	}
	
	/// <summary>
	/// A value not above the stored best is ignored, and only the band that contains the new value
	/// is reported, so jumping from 1 straight to 8 reports the eight level alone.
	/// </summary>
	public void updatePointsMultiplierLevelProgression(int currentMulti){
		if(currentMulti <= pointsMultiplier)
			return;
		pointsMultiplier = currentMulti;
		if(currentMulti >= pointsMultiplierLvl1 && currentMulti < pointsMultiplierLvl2)
			ReportAchievement(aPointsMultiplierFour);
		else if(currentMulti >= pointsMultiplierLvl2 && currentMulti < pointsMultiplierLvl3)
			ReportAchievement(aPointsMultiplierSix);
		else if(currentMulti >= pointsMultiplierLvl3)
			ReportAchievement(aPointsMultiplierEight);
	}
	
	/// <summary>
	/// Adds the elapsed seconds only while under three hours, so the report fires once, on the call
	/// that crosses 10800 (for example 10790 plus 15). The total reaches storage only through
	/// SaveProfile, whether called by a report or directly.
	/// </summary>
	public void updateAmountOfTimePlayedProgression(float timePlayed){
		if(amountOfTimePlayed < THREE_HOURS){
			amountOfTimePlayed += timePlayed;
			if(amountOfTimePlayed >= THREE_HOURS){
				ReportAchievement(aAmountOfTimePlayed);
			}
		}
	}
	
	/// <summary>
	/// The scene name picks which city counter grows, and any other scene updates only the total.
	/// Each counter stops once it reaches its threshold: with Miami at 99, a catch of 1 reports
	/// once and later catches there are no longer added.
	/// </summary>
	public void updateThievesCatchedProgression(int newThief){
		if(Application.loadedLevelName == "maiami_01"){
			if(thievesCatchedMiami < sumThievesCatchedMiami){
				thievesCatchedMiami += newThief;
				if(thievesCatchedMiami >= sumThievesCatchedMiami)
					ReportAchievement(aThievesCatchedInMiami);
			}
		}
		else if(Application.loadedLevelName == "NY_01"){
			if(thievesCatchedNewYork < sumThievesCatchedNewYork){
				thievesCatchedNewYork += newThief;
				if(thievesCatchedNewYork >= sumThievesCatchedNewYork)
					ReportAchievement(aThievesCatchedInNewYork);
			}
		}
		else if(Application.loadedLevelName == "LA_01"){
			if(thievesCatchedLosAngeles < sumThievesCatchedLosAngeles){
				thievesCatchedLosAngeles += newThief;
				if(thievesCatchedLosAngeles >= sumThievesCatchedLosAngeles)
					ReportAchievement(aThievesCatchedInLosAngeles);
			}
		}
		
		// The total grows in every scene, independently of the city counters, until it reaches
		// 1000.
		if(thievesCatchedTotal < sumThievesCatched){
			thievesCatchedTotal += newThief;
			if(thievesCatchedTotal >= sumThievesCatched)
				ReportAchievement(aThievesCatchedSummary);
		}
	}
	
	/// <summary>
	/// reportPoints is the current score checked against the city thresholds, while
	/// differenceSinceLast is added to the running total.
	/// </summary>
	public void updateAmountOfPointsProgression(int reportPoints, int differenceSinceLast){
		// The total passes two levels in turn: it grows until 5,000,000 is reached and reported,
		// then keeps growing in the second branch until 10,000,000, after which it no longer
		// changes. Because the branches exclude each other, one call can report only one level.
		if(pointsTotal < pointsSummaryFive){
			pointsTotal += differenceSinceLast;
			if(pointsTotal >= pointsSummaryFive)
				ReportAchievement(aPointsSummaryFive);
		} else if(pointsTotal < pointsSummaryTen){
			pointsTotal += differenceSinceLast;
			if(pointsTotal >= pointsSummaryTen)
				ReportAchievement(aPointsSummaryTen);
		}
		
		// While below its threshold, each city value takes reportPoints as given; once it meets
		// the threshold it is frozen, so 120000 in Miami reports and then stays.
		if(Application.loadedLevelName == "maiami_01"){
			if(bestPointsMiami < pointsInMiami){
				bestPointsMiami = reportPoints;
				if(bestPointsMiami >= pointsInMiami)
					ReportAchievement(aPointsInMiami);
			}
		}
		else if(Application.loadedLevelName == "NY_01"){
			if(bestPointsNewYork < pointsInNewYork){
				bestPointsNewYork = reportPoints;
				if(bestPointsNewYork >= pointsInNewYork)
					ReportAchievement(aPointsInNewYork);
			}
		}
		else if(Application.loadedLevelName == "LA_01"){
			if(bestPointsLosAngeles < pointsInLosAngeles){
				bestPointsLosAngeles = reportPoints;
				if(bestPointsLosAngeles >= pointsInLosAngeles)
					ReportAchievement(aPointsInLosAngeles);
			}
		}
	}

	/// <summary>
	/// Writes every counter under its own key; the pending list is not part of this save.
	/// </summary>
	public void SaveProfile()
	{
		DataFile.Instance.SaveIntValue("aWavesCompleted", wavesCompleted);
		DataFile.Instance.SaveFloatValue("aMinCatchedTime", minCatchedTime);
		DataFile.Instance.SaveIntValue("aPointsMultiplier", pointsMultiplier);
		DataFile.Instance.SaveFloatValue("aAmountOfTimePlayed", amountOfTimePlayed);
		
		DataFile.Instance.SaveIntValue("aThievesCatchedMiami", thievesCatchedMiami);
		DataFile.Instance.SaveIntValue("aThievesCatchedNewYork", thievesCatchedNewYork);
		DataFile.Instance.SaveIntValue("aThievesCatchedLosAngeles", thievesCatchedLosAngeles);
		DataFile.Instance.SaveIntValue("aThievesCatchedTotal", thievesCatchedTotal);
		
		DataFile.Instance.SaveIntValue("aPointsTotal", pointsTotal);
		DataFile.Instance.SaveIntValue("aBestScoreMiami", bestPointsMiami);
		DataFile.Instance.SaveIntValue("aBestScoreNY", bestPointsNewYork);
		DataFile.Instance.SaveIntValue("aBestScoreLA", bestPointsLosAngeles);
	}
	
	public void LoadProfile()
	{
		// A missing AchievementsToReport key is created as 0 first, so the count read next has a
		// value.
		if(!DataFile.Instance.HasKey("AchievementsToReport"))
			DataFile.Instance.SaveIntValue("AchievementsToReport",0);
		
		achievementsNo = DataFile.Instance.LoadIntValue("AchievementsToReport");
		
		if(achievementsNo > 0){
			for(int i=0; i<achievementsNo; i++){
				pendingAchievements.Add(DataFile.Instance.LoadStringValue("Achievements_"+(i+1)));
			}
		}
		
		// A fresh profile yields zero for these keys, so the two fields that start at non-zero
		// values are patched after loading: catch time to 999 and multiplier to 1.
		wavesCompleted = DataFile.Instance.LoadIntValue("aWavesCompleted");
		minCatchedTime = DataFile.Instance.LoadFloatValue("aMinCatchedTime");
		if(minCatchedTime == 0)
			minCatchedTime = 999;
		pointsMultiplier = DataFile.Instance.LoadIntValue("aPointsMultiplier");
		if(pointsMultiplier == 0)
			pointsMultiplier = 1;
		amountOfTimePlayed = DataFile.Instance.LoadFloatValue("aAmountOfTimePlayed");
		
		thievesCatchedMiami = DataFile.Instance.LoadIntValue("aThievesCatchedMiami");
		thievesCatchedNewYork = DataFile.Instance.LoadIntValue("aThievesCatchedNewYork");
		thievesCatchedLosAngeles = DataFile.Instance.LoadIntValue("aThievesCatchedLosAngeles");
		thievesCatchedTotal = DataFile.Instance.LoadIntValue("aThievesCatchedTotal");
		
		pointsTotal = DataFile.Instance.LoadIntValue("aPointsTotal");
		bestPointsMiami = DataFile.Instance.LoadIntValue("aBestScoreMiami");
		bestPointsNewYork = DataFile.Instance.LoadIntValue("aBestScoreNY");
		bestPointsLosAngeles = DataFile.Instance.LoadIntValue("aBestScoreLA");
	}
	
	/// <summary>
	/// Writes the same defaults that LoadProfile patches in (999 and 1) but leaves the pending
	/// achievement keys untouched.
	/// </summary>
	private void ResetProfile(){
		DataFile.Instance.SaveIntValue("aWavesCompleted", 0);
		DataFile.Instance.SaveFloatValue("aMinCatchedTime", 999);
		DataFile.Instance.SaveIntValue("aPointsMultiplier", 1);
		DataFile.Instance.SaveFloatValue("aAmountOfTimePlayed", 0);
		
		DataFile.Instance.SaveIntValue("aThievesCatchedMiami", 0);
		DataFile.Instance.SaveIntValue("aThievesCatchedNewYork", 0);
		DataFile.Instance.SaveIntValue("aThievesCatchedLosAngeles", 0);
		DataFile.Instance.SaveIntValue("aThievesCatchedTotal", 0);
		
		DataFile.Instance.SaveIntValue("aPointsTotal", 0);
		DataFile.Instance.SaveIntValue("aBestScoreMiami", 0);
		DataFile.Instance.SaveIntValue("aBestScoreNY", 0);
		DataFile.Instance.SaveIntValue("aBestScoreLA", 0);
	}
}
