using UnityEngine;

// On the menu's "LoadingScreen": Load(sceneIndex) shows the loading overlay, keeps the scene to load
// (0 menu, 1 maiami_01, 2 NY_01, 3 LA_01) and goes to "loadingScene". It leaves bonus mode as the caller
// set it (GemsMenu). A UIButtonMessage carries no number, so the city buttons call LoadMiami, LoadNY and
// LoadLA, a normal start, which clears bonus mode first.
public class LoadingScreen : MonoBehaviour
{
	public GameObject overlay;

	public void Load(int sceneIndex)
	{
		overlay.SetActive(true);
		SetOfOptions.Instance.sceneIndex = sceneIndex;
		SetOfOptions.Instance.playAgain = false;
		Application.LoadLevel("loadingScene");
	}

	private void LoadMiami() { LoadCity(1); }
	private void LoadNY() { LoadCity(2); }
	private void LoadLA() { LoadCity(3); }

	private void LoadCity(int sceneIndex)
	{
		SetOfOptions.Instance.bonusMode = false;
		Load(sceneIndex);
	}
}
