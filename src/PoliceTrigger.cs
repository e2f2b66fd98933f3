using System.Collections.Generic;
using UnityEngine;

// The searchlight's trigger on "PoliceTrigger" in each city: round clock, score, waves and
// missions. Members only so far; the round and mission behaviour comes with its own issue.
public class PoliceTrigger : MonoBehaviour
{
	private static PoliceTrigger _instance = null;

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
	}

	public void _OnTriggerExit(Collider other)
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

	public int ComputeSuspectsXP()
	{
		return 0;
	}

	public int ComputeWavesXP()
	{
		return 0;
	}

	public int ComputeTimeXP()
	{
		return 0;
	}

	public int ComputeXP()
	{
		return 0;
	}
}
