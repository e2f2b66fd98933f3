/*
 * Holds per-race reward tiers as a serialized list, reachable through a static Instance that
 * survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RfgProperties : MonoBehaviour
{
	[Serializable]
	public class RfgRewards
	{
		public int stars = 1;

		public float maxDuration = 65f;

		public int rewardXp = 200;
	}

	[Serializable]
	public class RfgData
	{
		public string name = "RFG";

		public List<RfgRewards> rewardsData = new List<RfgRewards>();
	}

	public List<RfgData> rfgProperties = new List<RfgData>();

	private static RfgProperties _instance = null;

	public static RfgProperties Instance => _instance;

	/// <summary>
	/// Each Awake overwrites _instance, so the most recently woken object becomes Instance.
	/// </summary>
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		_instance = this;
	}
}
