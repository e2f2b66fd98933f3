/*
 * Drives the bonus gems menu. It labels each of the listed routes with its saved best time or its
 * locked message, based on the player's level. The eight StartGemsN entry points store the chosen
 * route index and then ask the LoadingScreen object to load one of two missions. The saved times
 * are read under keys built as "bonus_mode_0" plus the route index, the same keys HUDbonusTimer
 * writes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GemsMenu : MonoBehaviour {

	public List<UnlockablesController.ShopItem> items = new List<UnlockablesController.ShopItem>();

	private void Presetup()
	{
		int level = SetOfOptions.Instance.GetPlayerLevel();
		for(int i = 0; i < items.Count; i++)
		{
			// The list position doubles as the route index for the saved-time key, so the list
			// order has to match the route numbering.
			if(items[i].levelRequired <= level)
			{
				items[i].messageLabel.text = "[00ff00]" + FloatToTimeStr(DataFile.Instance.LoadFloatValue("bonus_mode_0" + i));
			} else
			{
				items[i].messageLabel.text = items[i].lockedMessage;
			}
		}
	}

	public void StartGems0()
	{
		SetOfOptions.Instance.gemsPathIdx = 0;
		StartGems();
	}

	public void StartGems1()
	{
		SetOfOptions.Instance.gemsPathIdx = 1;
		StartGems();
	}

	public void StartGems2()
	{
		SetOfOptions.Instance.gemsPathIdx = 2;
		StartGems();
	}

	public void StartGems3()
	{
		SetOfOptions.Instance.gemsPathIdx = 3;
		StartGems();
	}

	public void StartGems4()
	{
		SetOfOptions.Instance.gemsPathIdx = 4;
		StartGems();
	}

	public void StartGems5()
	{
		SetOfOptions.Instance.gemsPathIdx = 5;
		StartGems();
	}

	public void StartGems6()
	{
		SetOfOptions.Instance.gemsPathIdx = 6;
		StartGems();
	}

	public void StartGems7()
	{
		SetOfOptions.Instance.gemsPathIdx = 7;
		StartGems();
	}

	private void StartGems()
	{
		SetOfOptions.Instance.bonusMode = true;
		int missionToLoad = 0;
		// Routes 0–3 load mission 1 and routes 4–7 load mission 2.
		if(SetOfOptions.Instance.gemsPathIdx < 4)
		{
			missionToLoad = 1;
		} else
		{
			missionToLoad = 2;
		}
		GameObject.Find("LoadingScreen").SendMessage("Load", missionToLoad);
	}

	private string FloatToTimeStr(float time)
	{
		// Formats as MM:SS:hh. For example, 83.456 gives 1 minute, 23 seconds and (int)8345.6 %
		// 100 = 45, so the result is "01:23:45". Minutes above 99 make the tens digit itself more
		// than one digit.
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;
		int minutesT = minutes/10;
		int minutesH = minutes%10;
		int secondsT = seconds/10;
		int secondsH = seconds%10;
		int hundredth = (int)(time*100)%100;
		int hundredthT = hundredth/10;
		int hundredthC = hundredth%10;
		return minutesT.ToString()+minutesH.ToString() + ":" + secondsT.ToString()+secondsH.ToString() 
			+ ":" + hundredthT.ToString()+hundredthC.ToString();
	}
}
