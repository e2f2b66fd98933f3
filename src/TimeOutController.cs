/*
 * Fills and shows an end-of-session summary panel. Show calls PrepareData, then activates the
 * panel. PrepareData writes the arrest, wave, time and mission counts and their XP from
 * PoliceTrigger, the total earned XP, progress toward the next level, and the player level from
 * SetOfOptions. SetScore works on its own at any time, and Hide only deactivates the object.
 * ChallengeFriend opens a leaderboard through GameServices.
 */
using UnityEngine;

public class TimeOutController : MonoBehaviour {

    public UILabel score;

    public UILabel suspectsArrested;
    public UILabel arrestedXP;
    public UILabel wavesCompleted;
    public UILabel wavesXP;
    public UILabel timePlayed;
    public UILabel timeXP;
    public UILabel missions;
    public UILabel missionsXP;
    public UILabel earnedXP;
    public UILabel xpNextLvlXP;
    public UILabel level;
    public UILabel speedBonus;
    
    public string scoreColor = "[c0bfbd]";
    
    
    public void SetScore (int sc) {
        // Pads to at least nine digits with group separators from scoreFormat; with a comma
        // separator, 1234 shows as 000,001,234.
        score.text = "Your Score: " + scoreColor + sc.ToString("00000000,0", SetOfOptions.Instance.scoreFormat);
    }
    
    
    private void PrepareData () {
        suspectsArrested.text = "[acacac]Suspect Arrested (" + PoliceTrigger.Instance.thievesCatchedNum + "):";
        arrestedXP.text = "[f3ce74] " + PoliceTrigger.Instance.ComputeSuspectsXP() + " XP";
        wavesCompleted.text = "[acacac]Waves Completed (" + PoliceTrigger.Instance.wavesCompleted + "):";
        wavesXP.text = "[f3ce74] " + PoliceTrigger.Instance.ComputeWavesXP() + " XP";
        // timeSummary is truncated for display, e.g. 95.8 shows as 95.
        timePlayed.text = "[acacac]Time Played (" + ((int)PoliceTrigger.Instance.timeSummary).ToString() + "):";
        timeXP.text = "[f3ce74] " + PoliceTrigger.Instance.ComputeTimeXP() + " XP";
        missions.text = "[acacac]Missions (" + PoliceTrigger.Instance.missionsCompleted + "):";
        // Mission XP shows additionalXP directly rather than a Compute method.
        missionsXP.text = "[f3ce74] " + PoliceTrigger.Instance.additionalXP + " XP";
        earnedXP.text = "[3e9ac9] " + PoliceTrigger.Instance.ComputeXP() + " XP";
        // Current XP over the value of SetOfOptions.NextXP.
        xpNextLvlXP.text = "[f3ce74] " + DataFile.Instance.XpPoints + "/" + SetOfOptions.Instance.NextXP();
        level.text = "LEVEL: " + SetOfOptions.Instance.GetPlayerLevel();
        // 2 knots for each level above 1, so level 4 shows 6 knots.
        speedBonus.text = "[f3ce74] " + (2 * (SetOfOptions.Instance.GetPlayerLevel() - 1)).ToString() + " knots";
    }
    
    
    public void Show () {
        PrepareData();
        
        gameObject.SetActive(true);
    }
    
    
    public void Hide () {
        gameObject.SetActive(false);
    }
    
    void ChallengeFriend () {
        Debug.Log("Challenge friend");
        GameServices.OpenLeaderboard("LEADERBOARD_ID");
    }
}
