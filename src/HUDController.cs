/*
 * Switches the in-game overlays (pause menu, time-out panel, gems tutorial) on and off, and passes
 * the mission-complete controller to the PoliceTrigger singleton at startup.
 */
using UnityEngine;

public class HUDController : MonoBehaviour 
{
	public GameObject heliSelector;
	public GameObject pause;
	public GameObject missionCompleted;
	public GameObject HUD;
	public GameObject timeOut;
	public GameObject gemsTutorial;
	public GameObject Rfg;

	public TimeOutController timeOutCtrl;

	void Start()
	{
		// PoliceTrigger.Instance must already exist when this Start runs.
		PoliceTrigger.Instance.missionCompleted = missionCompleted.GetComponent<MissionCompleteController>();
		// Overwrites any inspector value, so ShowTimeOut and HideTimeOut work only after Start.
		timeOutCtrl = timeOut.GetComponent<TimeOutController>();
	}

	private void Pause()
	{
		pause.SetActive(true);
		// The fade message goes to this HUD object itself, and the HUD buttons are hidden while
		// the menu is open.
		gameObject.SendMessage("FadeInFromGame");
		HUD.GetComponent<HUDElements>().HUDShowButtons(false);
	}

	private void PauseMenuFadeOut()
	{
		pause.SetActive(false);
		HUD.GetComponent<HUDElements>().HUDShowButtons(true);
	}

	private void GemsTutorialClicked()
	{
		gemsTutorial.SetActive(false);
		// Both PoliceTrigger and the HeliControl player carry their own pause flag, and both must
		// be cleared to resume play.
		PoliceTrigger.Instance.bPause = false;
		GameObject.Find("HeliControl").GetComponent<PlayerController>().bPause = false;
	}

	public void ShowTimeOut(int score)
	{
		timeOutCtrl.SetScore(score);
		timeOutCtrl.Show();
	}

	public void HideTimeOut()
	{
		timeOutCtrl.Hide();
	}
}
