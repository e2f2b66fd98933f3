using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The searchlight's trigger on "PoliceTrigger" in each city: it stays where the light meets the
// ground, spots suspects and sends the police after them, starts the first wave (PoliceCarController
// counts catches and starts the later ones), runs the round clock and ends the round with its XP;
// it offers the missions of the table below and runs them from the briefing to the result screen.
public class PoliceTrigger : MonoBehaviour
{
	private static PoliceTrigger _instance = null;

	// XP per arrest, per completed wave, and one XP for every SecondsPerXP seconds played.
	private const int SuspectXP = 50;
	private const int WaveXP = 100;
	private const int SecondsPerXP = 2;
	private bool roundStarted;
	private bool roundOver;

	public static PoliceTrigger Instance
	{
		get { return _instance; }
	}

	public HeliController hc;
	public HUDElements hud;
	public MissionCompleteController missionCompleted;
	public GameObject bonusNode;
	public HUDbonusTimer bonusTimer;
	public GameObject knob;
	public MissionTrigger mission;
	public MissionCompleteTrigger missionTrigger;
	public AudioSource player;
	public List<AudioClip> nabbedRadioClips = new List<AudioClip>();
	public float sndTimer;
	public GameObject policeCar1;
	public GameObject colliderOwner1;
	public bool bIsInTrigger1;
	public List<GameObject> SeenSuspects = new List<GameObject>();
	// Radio lines played when the light finds a suspect.
	public List<AudioClip> spottedRadioClips = new List<AudioClip>();
	private StreetSystem streetSystem;

	public bool bPause;
	public bool canStart;
	public float worldTime;
	public float timeSummary;
	public float catchedTime;
	public float minTimeCatched = 999f;
	public float missionPenaltyTime;
	public int points;
	public int pointsForSeconds;
	public int multiplier = 1;
	public bool multiplierBonus;
	public int POINT;
	public int WAVEPOINT;
	public int gems;
	public int gemsCatchPoints;
	public float gemsMultiplier;
	public int num;
	public int step;
	public float level;
	public int thiefDeltaV;
	public int thievesOnMap;
	public int thievesCatchedNum;
	public int wavesCompleted;
	public int bonusTime;
	public int waveBonus;

	// 0 free play, 1..10 the active mission of the city.
	public int missionType;
	public int thievesCounter;
	public int snipersCounter;
	public int baloonsCounter;
	public int missionsCompleted;
	public int additionalXP;
	public float delayMission;
	public int delayedMissionID;
	public List<Object> missionObjects = new List<Object>();

	void Awake()
	{
		_instance = this;
		// Nothing runs before the round starts; Update clears this once the helicopter is chosen.
		bPause = true;
	}

	void Start()
	{
		hc = GameObject.Find("Helicopter").GetComponent<HeliController>();
		streetSystem = GameObject.Find("GeneralStreetNet").GetComponent<StreetSystem>();
		// The gem race's timer sits on a persistent object (beside RfgProperties), so it is found here.
		bonusTimer = (HUDbonusTimer)FindObjectOfType(typeof(HUDbonusTimer));
		pc = GameObject.Find("HeliControl").GetComponent<PlayerController>();
		missionPoints = (MissionTriggerManager)FindObjectOfType(typeof(MissionTriggerManager));
	}

	void Update()
	{
		FollowLight();
		// The mission points have loaded the saved mission indexes (their Start); a wave offers them.
		if (!pointsHidden)
		{
			pointsHidden = true;
			foreach (MissionTrigger t in missionPoints.missionTriggersList)
				t.gameObject.SetActive(false);
		}
		if (!canStart)
			return;
		// In a gem race the clock counts up from 0 while nothing pauses it; the last gem pauses it.
		if (SetOfOptions.Instance.bonusMode)
		{
			if (!bPause)
				worldTime += Time.deltaTime;
			hud.SetTime(worldTime);
			return;
		}
		if (!roundStarted)
		{
			// HeliSelect shows the HUD (its clock among it) when the helicopter has been chosen.
			if (hud == null || !hud.timeObject.activeSelf)
				return;
			roundStarted = true;
			bPause = false;
			AdsManager.AutoHideBanner();
			// The first wave; PoliceCarController spawns the later ones.
			for (int i = 0; i < num; i++)
				streetSystem.spawnThieves(1, level, "thievesCars");
			thievesOnMap = num;
			bonusNode.GetComponent<BonusNode>().TurnBonusOn();
			hud.SetPoints(points);
			hud.SetWave(wavesCompleted + 1);
			hud.SetSuspects(thievesOnMap);
		}
		if (bPause || roundOver || MissionStep())
			return;
		catchedTime += Time.deltaTime;
		if (ClockRunOut())
			TimeOut();
		hud.SetTime(worldTime);
	}

	// The clock (round or mission) counts down and the time played up; true once it reaches 0.
	private bool ClockRunOut()
	{
		worldTime -= Time.deltaTime;
		timeSummary += Time.deltaTime;
		if (worldTime > 0f)
			return false;
		worldTime = 0f;
		return true;
	}

	// The collider sits where the light's beam meets the ground (y = 0), but no farther along the
	// beam than the light reaches (lightRange), or below the light when the beam points too far sideways.
	private void FollowLight()
	{
		if (hc == null || hc.light_ == null)
			return;
		Transform light = hc.light_.transform;
		Vector3 dir = light.forward;
		if (dir.y < -0.1f)
			transform.position = light.position + dir * Mathf.Min(light.position.y / -dir.y, hc.lightRange);
		else
			transform.position = new Vector3(light.position.x, 0f, light.position.z);
	}

	// The round ends once: XP is added before the screen shows XpPoints and the level; a full-screen
	// ad is requested (AdsManager shows it when it loads).
	private void TimeOut()
	{
		roundOver = true;
		bPause = true;
		DataFile.Instance.XpPoints += ComputeXP() - additionalXP;
		GameServices.SubmitScore(points);
		Achievements.Instance.updateAmountOfTimePlayedProgression(timeSummary);
		Achievements.Instance.updateAmountOfPointsProgression(points, points);
		Achievements.Instance.SaveProfile();
		DataFile.Instance.Save();
		GameObject.Find("HUD").GetComponent<HUDController>().ShowTimeOut(points);
		if (!DataFile.Instance.IsFullVersion)
			AdsManager.RequestFullscreenAd();
	}

	// Spotting: a suspect that meets the light is locked on, sped up and chased by one police car,
	// sent from the nearest start point; an escorted mission car moves while it is lit.
	void OnTriggerEnter(Collider other)
	{
		PoliceCarController_Mission escort = other.GetComponent<PoliceCarController_Mission>();
		if (escort != null)
			escort.bIsInSight = true;
		EnemiesController ec = other.GetComponent<EnemiesController>();
		if (ec == null || ec.cought)
			return;
		hc.setThief(other.gameObject);
		colliderOwner1 = other.gameObject;
		bIsInTrigger1 = true;
		bonusNode.SendMessage("IncreasePointsSpeed");
		ec.suspectInSight = true;
		ec.setVZ();
		// NY 6 and 10, LA 5: the police car that rams the suspect is put away; the next sighting sends another.
		if (!SeenSuspects.Contains(other.gameObject) || !System.Array.Exists(FindObjectsOfType(typeof(PoliceCarController)),
			c => ((PoliceCarController)c).thiefObject == other.gameObject))
		{
			SeenSuspects.Add(other.gameObject);
			policeCar1 = streetSystem.spawnPolice(PoliceGoal(ec), other.gameObject, ec is VanWithBombController);
			if (missionType > 0)
				missionObjects.Add(policeCar1);
		}
		else
			foreach (PoliceCarController car in FindObjectsOfType(typeof(PoliceCarController)))
				if (car.thiefObject == other.gameObject)
				{
					car.bSuspectInSight = true;
					policeCar1 = car.gameObject;
				}
		// A spotting line does not cut off a line still playing.
		if (!player.isPlaying && spottedRadioClips.Count > 0)
		{
			player.clip = spottedRadioClips[Random.Range(0, spottedRadioClips.Count)];
			player.Play();
			sndTimer = Time.realtimeSinceStartup;
		}
	}

	// The police car drives to the suspect's node; when the suspect stands on the start point
	// chosen for it, to that point's first neighbour (spawnPolice needs a path of two nodes).
	private StreetNode PoliceGoal(EnemiesController ec)
	{
		StreetNode goal = (StreetNode)ec.prevStreetNode.GetComponent("StreetNode");
		return streetSystem.getPoliceStartPoint(goal) == goal.gameObject ? goal.Connections[0] : goal;
	}

	void OnTriggerExit(Collider other)
	{
		_OnTriggerExit(other);
	}

	// The lit suspect left the light (or was caught): points tick slower again and its police car
	// no longer sees it. The Miami 4 escort stops moving once unlit; other mission cars stay in sight.
	public void _OnTriggerExit(Collider other)
	{
		if (other == null)
			return;
		PoliceCarController_Mission escort = other.GetComponent<PoliceCarController_Mission>();
		if (escort != null && escort.missionType == 4 && City == 0)
			escort.bIsInSight = false;
		if (colliderOwner1 == null || other.gameObject != colliderOwner1)
			return;
		bIsInTrigger1 = false;
		colliderOwner1 = null;
		bonusNode.SendMessage("SlowDownPoints");
		if (policeCar1 != null)
			policeCar1.GetComponent<PoliceCarController>().bSuspectInSight = false;
	}

	// The mission table, per city and mission index: "StreetSystem spawn tokens|prefabs under
	// MissionPrefabs/|rule", the rule being the thievesCounter a win needs (0: the event itself) or "all": one
	// event per reporting target in the prefabs.
	static readonly string[][] Table = {
		new[] { "thief thief||0", "pizza||0", "|SpeedCameras/SpeedCameras_Miami|all", "car4||0", "|SpyBalloons/SpyBalloons_Miami|all",
			"|Yachts/Yacht_Miami|0", "car7|Snipers/Snipers_Miami|all", "|Checkpoints/Checkpoints_Miami|0", "thief||0",
			"car10|Tony/Tony Terrorists/Terrorists_Miami10|0" },
		new[] { "thief||0", "|SpyBalloons/SpyBalloons_NY|all", "|SpecOps/SpecOps_NY|all", "madman|Terrorists/Terrorists_NY4|0",
			"|FallingCar/FallingCar_NY|0", "madman||3", "car7|Checkpoints/Race_NY|0", "van:limo_black||0", "|Containers/Containers_NY|0",
			"taxi|Terrorists/Terrorists_NY10|3" },
		new[] { "|Shark/Shark_LA|0", "|SpyBalloons/SpyBalloons_LA|all", "van:limo_white||0", "|Donuts/Donuts_LA|0",
			"madman|Terrorists/Terrorists_LA5|3", "|Checkpoints/Checkpoints_LA|0", "car7|Snipers/Snipers_LA|all", "|DrunkBoat/DrunkBoat_LA|0",
			"|DrugSmugglers/DrugSmugglers DrugSmugglers/DrugSmugglers2|2", "car10|NightWolf/NightWolfLA|0" } };
	static readonly string[] Levels = { "maiami_01", "NY_01", "LA_01" }, Cities = { "Miami", "NY", "LA" },
		IdKeys = { "missionID", "missionID_NY", "missionID_LA" };
	static readonly System.Type[] Reporters = { typeof(SpeedCamera), typeof(SpecOps), typeof(SpyBalloon), typeof(DeploySniper) };
	// Seconds between accepting and the mission's start (the pause menu stays shut meanwhile).
	private const float StartDelay = 2f;
	private PlayerController pc;
	private MissionTriggerManager missionPoints;
	private bool pointsHidden;
	private GameObject briefing;
	private List<GameObject> hiddenSuspects = new List<GameObject>();
	private float freePlayTime;
	private int attempt;
	private bool missionOver;
	private int reports;
	private int targets;

	private int City
	{
		get { return System.Array.IndexOf(Levels, Application.loadedLevelName); }
	}

	// The city's next mission index (MissionTrigger.id, id_NY or id_LA).
	private int Index
	{
		get { return City == 0 ? MissionTrigger.id : City == 1 ? MissionTrigger.id_NY : MissionTrigger.id_LA; }
		set
		{
			if (City == 0) MissionTrigger.id = value;
			else if (City == 1) MissionTrigger.id_NY = value;
			else MissionTrigger.id_LA = value;
		}
	}

	private MissionProperties.MissionData Data
	{
		get { return MissionProperties.Instance.missionsProperties[City].missions[missionType - 1]; }
	}

	// The mission part of Update: the start countdown, then the mission clock; false in free play.
	private bool MissionStep()
	{
		if (missionType == 0)
			return false;
		if (delayedMissionID > 0)
		{
			delayMission -= Time.deltaTime;
			if (delayMission <= 0f)
			{
				delayMission = 0f;
				delayedMissionID = 0;
				StartMission();
			}
		}
		else if (!missionOver && ClockRunOut())
			missionEnd(0f);
		hud.SetTime(worldTime);
		return true;
	}

	// Offers the city's current mission point, unless a mission runs or a gem race is on.
	void MissionAvailable()
	{
		if (missionType > 0 || SetOfOptions.Instance.bonusMode)
			return;
		for (int i = 0; i < missionPoints.missionTriggersList.Count; i++)
		{
			missionPoints.missionTriggersList[i].used = false;
			missionPoints.missionTriggersList[i].gameObject.SetActive(i == Index);
		}
	}

	// The briefing is made fresh each time (its Start fills it) and play stands still under it.
	public void ShowMissionScreen()
	{
		briefing = (GameObject)Instantiate(Resources.Load("PrefabsSuspect/MissionScreen"));
		hud.HUDShowButtons(false);
		HideJoystics();
		pc.bPause = true;
	}

	public void DeclineMission()
	{
		Destroy(briefing);
		mission.used = true;
		RestoreSuspects();
		Resume();
	}

	// Retry restarts the mission that just ended; otherwise the chosen one starts after StartDelay.
	public void AcceptMission(bool retry)
	{
		int index = retry ? missionType - 1 : Index;
		ClearMission();
		if (!retry)
		{
			Destroy(briefing);
			mission.used = true;
			mission.gameObject.SetActive(false);
			freePlayTime = worldTime;
		}
		missionType = index + 1;
		thievesCounter = snipersCounter = baloonsCounter = reports = targets = 0;
		missionPenaltyTime = 0f;
		missionOver = false;
		worldTime = Data.timeToComplete;
		delayMission = StartDelay;
		delayedMissionID = missionType;
		Resume();
	}

	// Spawns the cell: prefabs, StreetSystem spawns, a MissionPointer over each spawned target.
	private void StartMission()
	{
		string[] cell = Table[City][missionType - 1].Split('|');
		foreach (string token in cell[0].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
			Spawn(token);
		foreach (string path in cell[1].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			GameObject go = (GameObject)Instantiate(Resources.Load("MissionPrefabs/" + path));
			missionObjects.Add(go);
			foreach (System.Type t in Reporters)
				targets += go.GetComponentsInChildren(t).Length;
		}
	}

	private void Spawn(string token)
	{
		StreetSystem ss = streetSystem;
		List<StreetNode> path = token == "car4" ? ss.pathMission4 : City == 0 ? ss.pathMission7 : ss.pathMission7NY;
		GameObject target = null;
		if (token == "thief")
			target = ss.spawnThieves(1, level, "missionObj");
		else if (token == "pizza")
			target = ss.spawnPizzaBoy(level, "missionObj");
		else if (token == "madman" || token == "taxi")
			target = ss.spawnThiefWithCarModel(token, level);
		else if (token == "car4")
			target = ss.spawnPolice_Mission_WithModel(4, false, "police_car", path[0], path[path.Count - 1]);
		else if (token == "car7")
			missionObjects.Add(ss.spawnPolice_Mission_WithModel(7, false, "police_car", path[0], path[path.Count - 1]));
		else if (token == "car10")
			missionObjects.Add(ss.spawnPolice_Mission_WithModel(10, false, "police_car", null, ss.policeGoal, "policeCarsHide"));
		else
		{
			GameObject limo = ss.spawnPolice_Mission_WithModel(missionType, false, token.Substring(4), ss.policeGoal, ss.policeGoal);
			missionObjects.Add(limo);
			target = ss.spawnThiefWithCarModel("van", 0, "missionObj", "VanWithBombController", limo, -1);
		}
		if (target == null)
			return;
		GameObject ptr = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Additionals/MissionPointer"), target.transform.position, Quaternion.identity);
		ptr.transform.parent = target.transform;
		ptr.transform.localPosition = new Vector3(0f, 4f, 0f);
		missionObjects.Add(target);
		missionObjects.Add(ptr);
	}

	// An objective event: checked after its delay (real time) against the cell's rule.
	public void missionComplete(int id, float delay = 0f)
	{
		if (id == missionType)
			StartCoroutine(After(delay, Objective));
	}

	public void missionEnd(float delay)
	{
		if (missionType > 0)
			StartCoroutine(After(delay, () => Result(0, "", "")));
	}

	private IEnumerator After(float delay, System.Action then)
	{
		int run = attempt;
		for (float end = Time.realtimeSinceStartup + delay; Time.realtimeSinceStartup < end; )
			yield return null;
		if (run == attempt && missionType > 0 && !missionOver)
			then();
	}

	private void Objective()
	{
		string rule = Table[City][missionType - 1].Split('|')[2];
		reports++;
		if (rule == "all" ? reports >= targets : thievesCounter >= int.Parse(rule))
			Win();
	}

	// Stars by the best reward tier the time taken meets, XP (x3 with XpGain), the best stars and next index saved.
	private void Win()
	{
		float taken = Data.timeToComplete - worldTime;
		MissionProperties.MissionRewards tier = Data.rewardsData[0];
		foreach (MissionProperties.MissionRewards r in Data.rewardsData)
			if (r.maxDuration >= taken && r.stars > tier.stars)
				tier = r;
		int reward = tier.rewardXp * XpFactor();
		DataFile.Instance.XpPoints += reward;
		additionalXP += reward;
		missionsCompleted++;
		string key = Cities[City] + "_mission_" + missionType.ToString("00");
		DataFile.Instance.SaveIntValue(key, Mathf.Max(tier.stars, DataFile.Instance.LoadIntValue(key)));
		Index = missionType % 10;
		DataFile.Instance.SaveIntValue(IdKeys[City], Index);
		if (missionType == 10)
			DataFile.Instance.SaveIntValue(Cities[City] + "_Repeat", 1);
		DataFile.Instance.Save();
		Result(tier.stars, ((int)taken / 60).ToString("00") + ":" + ((int)taken % 60).ToString("00"), "+" + reward + "xp");
	}

	// The result screen (0 stars: the fail panel); play stands still under it. A knob spot the
	// helicopter is in goes with the mission, so its knob is put away and input comes back here.
	private void Result(int stars, string time, string reward)
	{
		missionOver = true;
		bPause = true;
		pc.bPause = true;
		pc.cutInput = false;
		knob.SetActive(false);
		hud.HUDShowButtons(false);
		missionCompleted.Show(stars, time, reward);
	}

	// A MissionCompleteTrigger zone of the running mission completes it.
	public void MissionResolve(int missionIndex)
	{
		if (missionIndex + 1 == missionType)
			missionComplete(missionType, 0.3f);
	}

	public void ContinueFromMission()
	{
		ClearMission();
		missionType = 0;
		worldTime = freePlayTime;
		RestoreSuspects();
		Resume();
	}

	// Everything spawned for the mission goes, except the shared knob (Result has put it away).
	private void ClearMission()
	{
		attempt++;
		delayedMissionID = 0;
		delayMission = 0f;
		foreach (Object o in missionObjects)
			if (o != null && o != knob)
				Destroy(o);
		missionObjects.Clear();
	}

	private void Resume()
	{
		turnOnHUD();
		pc.bPause = false;
		pc.SetUpControls();
		bPause = false;
	}

	// Free-play suspects and their police cars wait, hidden, while a mission point is open or a mission
	// runs; the light lets go of a suspect it held.
	public void DisableSuspects()
	{
		foreach (string t in new[] { "thievesCars", "policeCars" })
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(t))
			{
				hiddenSuspects.Add(go);
				go.SetActive(false);
			}
		collider.enabled = true;
		if (hc.thief != null)
			_OnTriggerExit(hc.thief.collider);
		hc.resetProj();
	}

	private void RestoreSuspects()
	{
		foreach (GameObject go in hiddenSuspects)
			if (go != null)
				go.SetActive(true);
		hiddenSuspects.Clear();
	}

	public void HideJoystics()
	{
		foreach (string n in new[] { "Joystick", "Joystick2" })
		{
			GameObject joy = GameObject.Find(n);
			joy.GetComponent<Joystick>().enabled = false;
			joy.guiTexture.enabled = false;
		}
	}

	public void turnOnHUD()
	{
		hud.HUDShowButtons(true);
		pc.radar.gameObject.SetActive(true);
	}

	public void AddMissionObjectWithTag(Object o, string tag)
	{
		missionObjects.Add(o);
		if (o is GameObject)
			((GameObject)o).tag = tag;
	}

	IEnumerator UnloadAssetsAfter(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		Resources.UnloadUnusedAssets();
	}

	// XP is tripled with XpGain, as for missions and gem races.
	private int XpFactor()
	{
		return DataFile.Instance.XpGain ? 3 : 1;
	}

	public int ComputeSuspectsXP()
	{
		return thievesCatchedNum * SuspectXP * XpFactor();
	}

	public int ComputeWavesXP()
	{
		return wavesCompleted * WaveXP * XpFactor();
	}

	public int ComputeTimeXP()
	{
		return (int)timeSummary / SecondsPerXP * XpFactor();
	}

	// All XP of the round as the time-out screen shows it; additionalXP (missions) was already
	// added to XpPoints when each mission was won.
	public int ComputeXP()
	{
		return ComputeSuspectsXP() + ComputeWavesXP() + ComputeTimeXP() + additionalXP;
	}
}
