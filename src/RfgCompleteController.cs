/*
 * Shows and hides a results panel. Show turns on the panel and its children, lights one star
 * object, fills the time, record and XP labels, and saves the achievements profile; Hide turns
 * everything off.
 */
using System.Collections.Generic;
using UnityEngine;

public class RfgCompleteController : MonoBehaviour
{
	public List<GameObject> stars = new List<GameObject>();

	public UILabel time;

	public UILabel record;

	public UILabel xpGained;

	public void Show(int rewardXp, int starCount, float currentTime, float recordTime)
	{
		base.gameObject.SetActive(true);
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).gameObject.SetActive(true);
		}
		// Only the entry whose index equals starCount stays active; the list needs four entries,
		// and a starCount outside 0 to 3 hides them all.
		for (int j = 0; j < 4; j++)
		{
			if (j != starCount)
			{
				stars[j].SetActive(false);
			}
			else
			{
				stars[j].SetActive(true);
			}
		}
		time.text = FloatToTimeStr(currentTime);
		record.text = FloatToTimeStr(recordTime);
		xpGained.text = rewardXp + "Xp";
		time.gameObject.SetActive(true);
		record.gameObject.SetActive(true);
		xpGained.gameObject.SetActive(true);
		// The profile is saved every time the panel is shown.
		Achievements.Instance.SaveProfile();
	}

	public void Hide()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).gameObject.SetActive(false);
		}
		base.gameObject.SetActive(false);
	}

	private string FloatToTimeStr(float time)
	{
		// Formats as MM:SS:HH; for example, 75.456 gives 01:15:45, and past 99 minutes the first
		// field has more than two digits.
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;
		int minuteTens = minutes / 10;
		int minuteOnes = minutes % 10;
		int secondTens = seconds / 10;
		int secondOnes = seconds % 10;
		int hundredths = (int)(time * 100f) % 100;
		int hundredthTens = hundredths / 10;
		int hundredthOnes = hundredths % 10;
		return string.Concat(minuteTens.ToString(), minuteOnes.ToString(), ":", secondTens.ToString(), secondOnes.ToString(), ":", hundredthTens.ToString(), hundredthOnes.ToString());
	}
}
