using System.Collections.Generic;
using UnityEngine;

// On UnlockablesController.tutorial: StartTutorial shows the first page and each tap ("Next") the following
// one. After the last page it records WatchedTutorial (a player with 0 XP is level 0 until then) and gives
// back the unlockables screen that opened it, set up again for the new level.
public class TutorialController : MonoBehaviour
{
	public List<GameObject> pages = new List<GameObject>();
	public GameObject unlockables;
	private int page = -1;

	private void StartTutorial()
	{
		page = -1;
		Next();
	}

	private void Next()
	{
		if (page >= 0)
			pages[page].SetActive(false);
		page++;
		if (page < pages.Count)
		{
			pages[page].SetActive(true);
			return;
		}
		DataFile.Instance.WatchedTutorial = true;
		gameObject.SetActive(false);
		unlockables.SetActive(true);
		unlockables.SendMessage("PreSetup");
	}
}
