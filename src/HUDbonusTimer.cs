/*
 * Ends a bonus gems run. It hides the normal HUD and shows the route-complete panel, grades the
 * elapsed world time into one to three stars, grants experience, and keeps the best time per
 * route. Reward state lives on this component, so repeat runs within its lifetime pay out only
 * when the star count improves.
 */
using UnityEngine;

public class HUDbonusTimer : MonoBehaviour {

	private int lastStars = 0;
	public bool stop = false;
	private bool firstPlay = true;
	
	private void Start()
	{
		firstPlay = true;
	}

	public void stop_()
	{
		if(SetOfOptions.Instance.bonusMode)
		{
			PoliceTrigger.Instance.hud.HideHUD();
			GameObject.Find("HUD").GetComponent<HUDController>().Rfg.SetActive(true);
			GameObject.Find("Helicopter").GetComponent<MiniMap>().enabled = false;
			int rfgID = SetOfOptions.Instance.gemsPathIdx;
			// A stored 0 means no record yet, so any time replaces it. The value passed to Show is
			// the record from before this run.
			float recordTime = DataFile.Instance.LoadFloatValue("bonus_mode_0" + rfgID);
			int reward = 0;
			// reward stays 0 when ApplyReward grants nothing.
			int stars = ApplyReward(rfgID, PoliceTrigger.Instance.worldTime, ref reward);
			if(PoliceTrigger.Instance.worldTime < recordTime || recordTime == 0.0f)
			{
				DataFile.Instance.SaveFloatValue("bonus_mode_0" + rfgID, PoliceTrigger.Instance.worldTime);
			}
			GameObject.Find("HUD").GetComponent<HUDController>().Rfg.GetComponent<RfgCompleteController>().Show(reward, 
			                                                                                                    stars,
			                                                                                                    PoliceTrigger.Instance.worldTime,
			                                                                                                    recordTime);
		}
	}
	/// <summary>
	/// Thresholds are checked from the strictest entry down. For example, with maxDuration 30 at
	/// index 2 and 45 at index 1, a time of 40 earns 2 stars and the index-1 reward. Anything
	/// slower than index 1 still earns 1 star.
	/// </summary>
	private int ApplyReward(int rfgID, float time, ref int reward)
	{
		int rfgStars = 0;
		int reward2 = 0;
		RfgProperties.RfgData data = RfgProperties.Instance.rfgProperties[rfgID];
		if(time <= data.rewardsData[2].maxDuration)
		{
			rfgStars = 3;
			reward2 = data.rewardsData[2].rewardXp;
		} else if(time <= data.rewardsData[1].maxDuration)
		{
			rfgStars = 2;
			reward2 = data.rewardsData[1].rewardXp;
		} else
		{
			rfgStars = 1;
			reward2 = data.rewardsData[0].rewardXp;
		}
		// Pays on the first call, or when the stars beat the previous call's. The XpGain flag
		// triples the payout.
		if(this.firstPlay || this.lastStars < rfgStars)
		{
			int mul = 1;
			if(DataFile.Instance.XpGain)
			{
				mul = 3;
			}
			reward = reward2 * mul;
			DataFile.Instance.XpPoints += reward;
		}
		lastStars = rfgStars;
		firstPlay = false;
		return rfgStars;
	}
}
