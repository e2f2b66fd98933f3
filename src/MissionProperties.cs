/*
 * Holds per-city mission tuning as nested serializable lists: each city has missions, and each
 * mission has a time limit and reward tiers. The latest instance to run Awake is exposed through
 * the static Instance and kept across scene loads. A second copy overwrites _instance and becomes
 * the one returned. MissionsController reads the third reward tier of each mission.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionProperties : MonoBehaviour {
    private static MissionProperties _instance = null;
    public static MissionProperties Instance {
        get {
            return _instance;
        }
    }
    
    [System.Serializable]
    public class MissionRewards {
        public int stars = 1;
        public int maxDuration = 20;
        public int rewardXp = 500;
    }
    
    [System.Serializable]
    public class MissionData {
        public string name = "Mission";
        public int timeToComplete = 60;
        public List<MissionRewards> rewardsData = new List<MissionRewards>();
    }
    
    [System.Serializable]
    public class CityMission {
        public string name = "City";
        public List<MissionData> missions = new List<MissionData>();
    }
    
    public List<CityMission> missionsProperties = new List<CityMission>();
    public bool enableMissionSelection = false;
    
    void Awake () {        
        DontDestroyOnLoad(gameObject);
        
        _instance = this;
    }
}
