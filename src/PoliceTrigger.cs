using System.Collections.Generic;
using UnityEngine;

// The searchlight's trigger on "PoliceTrigger" in each city: it stays where the light meets the
// ground, spots suspects and sends the police after them, starts the first wave (PoliceCarController
// counts catches and starts the later ones), runs the round clock and ends the round with its XP.
// Missions come with their own issue.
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
	}

	void Update()
	{
		FollowLight();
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
			// The first wave; PoliceCarController spawns the later ones.
			for (int i = 0; i < num; i++)
				streetSystem.spawnThieves(1, level, "thievesCars");
			thievesOnMap = num;
			bonusNode.GetComponent<BonusNode>().TurnBonusOn();
			hud.SetPoints(points);
			hud.SetWave(wavesCompleted + 1);
			hud.SetSuspects(thievesOnMap);
		}
		if (bPause || roundOver)
			return;
		worldTime -= Time.deltaTime;
		timeSummary += Time.deltaTime;
		catchedTime += Time.deltaTime;
		if (worldTime <= 0f)
		{
			worldTime = 0f;
			TimeOut();
		}
		hud.SetTime(worldTime);
	}

	// The collider sits where the light's beam meets the ground (y = 0), or below the light when
	// the beam points too far sideways.
	private void FollowLight()
	{
		if (hc == null || hc.light_ == null)
			return;
		Transform light = hc.light_.transform;
		Vector3 dir = light.forward;
		if (dir.y < -0.1f)
			transform.position = light.position - dir * (light.position.y / dir.y);
		else
			transform.position = new Vector3(light.position.x, 0f, light.position.z);
	}

	// The round ends once: XP is added before the screen shows XpPoints and the level.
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
		if (!SeenSuspects.Contains(other.gameObject))
		{
			SeenSuspects.Add(other.gameObject);
			policeCar1 = streetSystem.spawnPolice(PoliceGoal(ec), other.gameObject, ec is VanWithBombController);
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
	// no longer sees it.
	public void _OnTriggerExit(Collider other)
	{
		if (other == null)
			return;
		PoliceCarController_Mission escort = other.GetComponent<PoliceCarController_Mission>();
		if (escort != null)
			escort.bIsInSight = false;
		if (colliderOwner1 == null || other.gameObject != colliderOwner1)
			return;
		bIsInTrigger1 = false;
		colliderOwner1 = null;
		bonusNode.SendMessage("SlowDownPoints");
		if (policeCar1 != null)
			policeCar1.GetComponent<PoliceCarController>().bSuspectInSight = false;
	}

	// Sent 1.5 s into each wave banner; the missions fill it.
	void MissionAvailable()
	{
	}

	public void missionComplete(int id, float delay = 0f)
	{
	}

	public void missionEnd(float delay)
	{
	}

	public void MissionResolve(int missionIndex)
	{
	}

	public void ShowMissionScreen()
	{
	}

	public void AcceptMission(bool retry)
	{
	}

	public void DeclineMission()
	{
	}

	public void ContinueFromMission()
	{
	}

	public void DisableSuspects()
	{
	}

	public void HideJoystics()
	{
	}

	public void turnOnHUD()
	{
	}

	public void AddMissionObjectWithTag(Object o, string tag)
	{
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
