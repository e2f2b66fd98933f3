/*
 * Drives a mission-selection screen. Start takes the city and mission index from the loaded scene
 * and MissionTrigger, and ShowMissionScreen clamps the index and activates that panel. Next and
 * Previous cycle through ten panels with wrap-around. Every move writes the index back to the
 * city's MissionTrigger field and calls UpdateData, which fills stars, the best marker, the time
 * limit and the maximum XP. The missions list is indexed the same way for all cities, so it needs
 * at least ten panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsController : MonoBehaviour {

    public List<GameObject> missions = new List<GameObject>();
    public List<GameObject> stars = new List<GameObject>(3);
    public GameObject best;
    public GameObject previous;
    public GameObject next;
    public UILabel timeToComplete;
    public UILabel reward;
    
    /// <summary>
    /// Index into missions, kept in 0 to 9 once ShowMissionScreen has clamped it.
    /// </summary>
    public int currentMission = -1;
    GameObject screen;
    string cityName = string.Empty;
    SetOfOptions.Map city;
    /// <summary>
    /// 0, 1 or 2 for Miami, NY and LA; it selects the city entry in
    /// MissionProperties.missionsProperties that UpdateData reads.
    /// </summary>
    int levelIdx = -1;

    void Start () {
        if (Application.loadedLevelName == "maiami_01") {
            currentMission = MissionTrigger.id;
            city = SetOfOptions.Map.Miami;
            cityName = "Miami_";
            levelIdx = 0;
        }

        else if (Application.loadedLevelName == "NY_01") {
            currentMission = MissionTrigger.id_NY;
            city = SetOfOptions.Map.NY;
            cityName = "NY_";
            levelIdx = 1;
        }

        else if (Application.loadedLevelName == "LA_01") {
            currentMission = MissionTrigger.id_LA;
            city = SetOfOptions.Map.LA;
            cityName = "LA_";
            levelIdx = 2;
        }
        
        ShowMissionScreen();
    }
    
    void ShowMissionScreen () {
        // Clamps before any missions lookup, e.g. a stored 12 becomes 9.
        if (currentMission < 0) {
            currentMission = 0;
        }
        else if (currentMission > 9) {
            currentMission = 9;
        }
        
        bool bRepeat = false;
        if (city == SetOfOptions.Map.Miami) {
            screen = missions[currentMission];
            MissionTrigger.id = currentMission;
            bRepeat = DataFile.Instance.LoadIntValue("Miami_Repeat") == 1 ? true : false;
        }

        else if (city == SetOfOptions.Map.NY) {
            screen = missions[currentMission];
            MissionTrigger.id_NY = currentMission;
            bRepeat = DataFile.Instance.LoadIntValue("NY_Repeat") == 1 ? true : false;
        }

        else if (city == SetOfOptions.Map.LA) {
            screen = missions[currentMission];
            MissionTrigger.id_LA = currentMission;
            bRepeat = DataFile.Instance.LoadIntValue("LA_Repeat") == 1 ? true : false;
        }
        
        screen.SetActive(true);

        UpdateData();

        // The arrows appear only when that city's Repeat value in DataFile equals 1 or mission
        // selection is enabled globally.
        if (bRepeat || MissionProperties.Instance.enableMissionSelection) {
            previous.SetActive(true);
            next.SetActive(true);
        }
        else {
            previous.SetActive(false);
            next.SetActive(false);
        }
    }
    
    void Accept () {
        PoliceTrigger.Instance.AcceptMission(false);
    }
    
    void Decline () {
        PoliceTrigger.Instance.DeclineMission();
    }
    
    void Next () {
        currentMission += 1;
        // Wraps forward from 9 to 0. The old panel is deactivated before the new lookup, so only
        // one panel stays active.
        if (currentMission == 10) {
            currentMission = 0;
        }
        screen.SetActive(false);
        
        if (city == SetOfOptions.Map.Miami) {
            screen = missions[currentMission];
            MissionTrigger.id = currentMission;
        }

        else if (city == SetOfOptions.Map.NY) {
            screen = missions[currentMission];
            MissionTrigger.id_NY = currentMission;
        }

        else if (city == SetOfOptions.Map.LA) {
            screen = missions[currentMission];
            MissionTrigger.id_LA = currentMission;
        }
        
        screen.SetActive(true);

        UpdateData();
    }
    
    void Previous () {
        currentMission -= 1;
        // Wraps backward from 0 to 9.
        if (currentMission == -1) {
            currentMission = 9;
        }
        screen.SetActive(false);
        
        if (city == SetOfOptions.Map.Miami) {
            screen = missions[currentMission];
            MissionTrigger.id = currentMission;
        }

        else if (city == SetOfOptions.Map.NY) {
            screen = missions[currentMission];
            MissionTrigger.id_NY = currentMission;
        }

        else if (city == SetOfOptions.Map.LA) {
            screen = missions[currentMission];
            MissionTrigger.id_LA = currentMission;
        }
        
        screen.SetActive(true);

        UpdateData();
    }

    void UpdateData () {
        // The key is the city prefix, "mission_" and the 1-based number in two digits, e.g. NY
        // with currentMission 0 reads "NY_mission_01".
        int score = DataFile.Instance.LoadIntValue(cityName + "mission_" + (currentMission + 1).ToString("00"));
        // Lights the first score stars out of three: score 2 turns on stars 0 and 1 and turns off
        // star 2.
        for(int i = 0; i < 3; i ++) {
            if (i < score) {
                stars[i].SetActive(true);
            }
            else {
                stars[i].SetActive(false);
            }
        }
        // The best marker shows only once a positive score is stored.
        if (score <= 0) {
            best.SetActive(false);
        }
        else {
            best.SetActive(true);
        }

        timeToComplete.text = "Time to complete:[bd2e2e]\n" + MissionProperties.Instance.missionsProperties[levelIdx].missions[currentMission].timeToComplete + "s";  

        // With XpGain the shown reward triples, e.g. 500 becomes 1500.
        int coeff = 1;
        if(DataFile.Instance.XpGain)
        {
            coeff = 3;
        }
        
        // Uses the third reward tier as the maximum, so every mission needs at least three
        // rewardsData entries.
        int tempXP = MissionProperties.Instance.missionsProperties[levelIdx].missions[currentMission].rewardsData[2].rewardXp * coeff;

        reward.text = "Max reward:[bd2e2e]\n+ " + tempXP.ToString() + "xp";  
    }
}
