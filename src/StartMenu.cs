using UnityEngine;

// On the menu's "Menu_startowe": ComicController sends ComicEnded there when a comic closes and the menu
// is back; the unlockables screen's EndComic is what restores the menu's background then.
public class StartMenu : MonoBehaviour
{
	public UnlockablesController unlockables;

	private void ComicEnded()
	{
		unlockables.SendMessage("EndComic");
	}
}
