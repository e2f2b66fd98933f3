using System;
using System.Collections.Generic;
using UnityEngine;

// Tuning for helicopters, upgrades, police and suspects per city, controls and shaders. It
// survives scene loads; the last one to wake becomes Instance. Its values come from GameData.txt.
public class SiSProperties : MonoBehaviour
{
	[Serializable]
	public class SightProperty
	{
		public float sightDistance;
		public float sightCatchDistance;
	}

	[Serializable]
	public class ChopperUpgradeProperty
	{
		public int acceleration;
		public int maxVelocity;
		public int maxReverseVelocity;
		public float rotationSpeed;
	}

	[Serializable]
	public class ChopperProperty : ChopperUpgradeProperty
	{
		public SightProperty sightProperties = new SightProperty();
	}

	[Serializable]
	public class PoliceProperty
	{
		public float velocityInScreen;
		public float velocityOutsideScreen;
		public float velocityInScreenSiS;
	}

	// outsideScreenAcceleration and outsideScreenVelocity are used while turning.
	[Serializable]
	public class SuspectSpeed
	{
		public int minVelocity;
		public int maxVelocity;
		public int minAcceleration;
		public int maxAcceleration;
		public int outsideScreenAcceleration;
		public float outsideScreenVelocity;
		public float insideSightBoost;
	}

	// suspectWaveSpeed[i] is wave i+1; later waves use suspectOutsideRangeWaveSpeed.
	[Serializable]
	public class CityProperty
	{
		public PoliceProperty policeProperties = new PoliceProperty();
		public List<SuspectSpeed> suspectWaveSpeed = new List<SuspectSpeed>();
		public SuspectSpeed suspectOutsideRangeWaveSpeed = new SuspectSpeed();
	}

	[Serializable]
	public class PointsAwarded
	{
		public int gemCatchCount;
	}

	private static SiSProperties _instance = null;

	public static SiSProperties Instance
	{
		get { return _instance; }
	}

	// Indexed by DataFile.ChopperModel; upgrade lists by level-1, each entry the total bonus.
	public List<ChopperProperty> choppersData = new List<ChopperProperty>();
	public List<ChopperUpgradeProperty> chopperUpgrades = new List<ChopperUpgradeProperty>();
	public List<SightProperty> sightDistanceLevels = new List<SightProperty>();
	public List<PoliceProperty> policeUpgradeProperties = new List<PoliceProperty>();

	// Indexed by SetOfOptions.Map: 0 Miami, 1 NY, 2 LA.
	public List<CityProperty> cities = new List<CityProperty>();
	public PointsAwarded pointsAwarded = new PointsAwarded();

	public float thiefCarTurnMultiplier;
	public float policeCarTurnMultiplier;
	public float policeCarMissionTurnMultiplier;
	public float donutCarTurnMultiplier;
	public float drugSmugglerTurnMultiplier;
	public float sharkTurnMultiplier;
	public float drunkBoatTurnMultiplier;
	public float coastGuardBoatTurnMultiplier;
	public float suspectsBreakRate;
	public float suspectsTurnDelta;

	public float accelMultiplier;
	public float accelYOffset;
	public Vector2 joyDeadZone;
	public float joyBaseSensitivity;
	public float joySensitivityRate;
	public float joyScreenBaseValue;

	public int shaderLodHigh;
	public int shaderLodLow;
	public bool listShadersDebug;
	public bool adjustProjectorSize;
	public bool unlockAll;
	public bool getFakeXpForFb;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_instance = this;
	}
}
