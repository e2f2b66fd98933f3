/*
 * Runs the unlockables menu. PreSetup labels and enables each item from the player's level and
 * stored unlock flags, and raises SetOfOptions' unlockablesMode flag, which PostSetup clears
 * again. Button handlers open intro comics from a shared prefab, toggle the AC-130 option, start
 * the tutorial or restore the background after a comic.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockablesController : MonoBehaviour 
{
	[System.Serializable]
	public class ShopItem
	{
		public string name;
		public UIButtonMessage itemMessage;
		public int levelRequired;
		public string lockedMessage;
		public string unlockedMessage;
		public UILabel messageLabel;
	}

	public GameObject tutorial;
	public GameObject background;
	public GameObject backgroundLayer;
	public UILabel AC130Label;
	public List<ShopItem> items = new List<ShopItem>();

	private void PreSetup()
	{
		int level = SetOfOptions.Instance.GetPlayerLevel();
		for(int i = 0; i < items.Count; i++)
		{
			// Item 0 is gated by the Nightwolf flag and the full-version flag instead of by level.
			// Once unlocked, its button and collider are disabled.
			if(i == 0)
			{
				if(DataFile.Instance.Nightwolf)
				{
					items[i].messageLabel.text = items[i].unlockedMessage;
					if(items[i].itemMessage != null)
						items[i].itemMessage.enabled = false;
					items[i].messageLabel.transform.parent.GetComponent<BoxCollider>().enabled = false;
				} else
				{
					items[i].messageLabel.text = items[i].lockedMessage;
					if(items[i].itemMessage != null)
						items[i].itemMessage.enabled = true;
					items[i].messageLabel.transform.parent.GetComponent<BoxCollider>().enabled = true;
					// Outside the full version, the locked item is disabled again under a
					// different message, overriding the lines just above.
					if(!DataFile.Instance.IsFullVersion)
					{
						items[i].messageLabel.text = "[ff0000]Unlock in full version!";
						if(items[i].itemMessage != null)
							items[i].itemMessage.enabled = false;
						items[i].messageLabel.transform.parent.GetComponent<BoxCollider>().enabled = false;
					}
				}
			} else
			{
				if(items[i].levelRequired <= level)
				{
					items[i].messageLabel.text = items[i].unlockedMessage;
					if(items[i].itemMessage != null)
						items[i].itemMessage.enabled = true;
				} else
				{
				
					items[i].messageLabel.text = items[i].lockedMessage;
					if(items[i].itemMessage != null)
						items[i].itemMessage.enabled = false;
					// Only item 2 also loses its parent's collider when locked. Other locked items
					// keep it, with just the message component disabled.
					if(i == 2)
						items[i].messageLabel.transform.parent.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
		// Below level 7 the AC-130 label is left as it is.
		if(level >= 7)
		{
			if(DataFile.Instance.AC_130)
			{
				AC130Label.text = "[00ff00]Enabled";
			} else {
				AC130Label.text = "[ffff00]Disabled";
			}
		}
		SetOfOptions.Instance.unlockablesMode = true;
	}

	private void PostSetup()
	{
		SetOfOptions.Instance.unlockablesMode = false;
	}

	private void MiamiIntro()
	{
		// Each comic handler instantiates a fresh copy of the same prefab and passes a key to
		// ComicController to choose the story.
		GameObject comic = ((GameObject) UnityEngine.Object.Instantiate(Resources.Load("PrefabsSuspect/komiksy")));
		comic.GetComponent<ComicController>().StartComic("Miami");
	}
	
	private void NewYorkIntro()
	{
		GameObject comic = ((GameObject) UnityEngine.Object.Instantiate(Resources.Load("PrefabsSuspect/komiksy")));
		comic.GetComponent<ComicController>().StartComic("NY");
	}

	private void AC130()
	{
		if(SetOfOptions.Instance.GetPlayerLevel() >= 7)
		{
			// Flips the stored flag on each press and refreshes the label. Below level 7 a press
			// does nothing.
			DataFile.Instance.AC_130 = !DataFile.Instance.AC_130;
			if(DataFile.Instance.AC_130)
			{
				AC130Label.text = "[00ff00]Enabled";
			} else {
				AC130Label.text = "[ffff00]Disabled";
			}
		}
	}

	private void LosAngelesIntro()
	{
		GameObject comic = ((GameObject) UnityEngine.Object.Instantiate(Resources.Load("PrefabsSuspect/komiksy")));
		comic.GetComponent<ComicController>().StartComic("LA");
	}
	
	private void Tutorial()
	{
		// Hides this menu before activating the tutorial object and sending it StartTutorial.
		gameObject.SetActive(false);
		tutorial.SetActive(true);
		tutorial.SendMessage("StartTutorial");
	}

	private void TheEnding()
	{
		GameObject comic = ((GameObject) UnityEngine.Object.Instantiate(Resources.Load("PrefabsSuspect/komiksy")));
		comic.GetComponent<ComicController>().StartComic("Ending");
	}

	private void EndComic()
	{
		background.SetActive(true);
		backgroundLayer.SetActive(true);
	}
}
