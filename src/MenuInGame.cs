/*
 * Pauses and resumes gameplay, and handles restarting the level or returning to the main menu.
 * FadeInFromGame notes whether the game was already paused, then calls PauseMenuFadeIn, which sets
 * the PoliceTrigger pause flag, hides mission objects, freezes active tagged cars and the
 * helicopter by making their rigidbodies kinematic, stops car audio and hides the radar.
 * PauseMenuFadeOut reverses each step, clearing the pause flag only if it was not set beforehand.
 * The radar is found by a polling coroutine, so the pause methods need it to have been found
 * first.
 */
using UnityEngine;
using System.Collections;

public class MenuInGame : MonoBehaviour {

	public MiniMap radar;
	/// <summary>
	/// Set to true by the fade methods; nothing in this class sets them back to false.
	/// </summary>
	public bool     activating = false;
	public bool     deactivating = false;
	public bool		init = false;
	public bool 	switching = false;
	/// <summary>
	/// True when PoliceTrigger.bPause was already set as the pause menu opened, so closing the menu
	/// leaves that earlier pause in place.
	/// </summary>
	public bool 	wasPaused = false;
	/// <summary>
	/// Stays at -1 until PauseMenuFadeIn copies originalTime into it.
	/// </summary>
	public float	time = -1;
	public float originalTime = 10.0f;

	void Start(){
		StartCoroutine(FindRadar());
	}

	/// <summary>
	/// Waits one frame, then checks for the Helicopter object every 0.2 seconds until it has a
	/// MiniMap. Until that happens radar is null, and the pause methods that touch it would throw.
	/// </summary>
	IEnumerator FindRadar(){
		yield return null;
		while(radar == null){
			GameObject heli = GameObject.Find("Helicopter");
			if(heli != null){
				radar = heli.GetComponent<MiniMap>();
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Shows the radar again. EnablePauseMenu below hides it while the menu is open.
	/// </summary>
	public void DisablePauseMenu () {
		radar.gameObject.SetActive(true);
	}
	
	public void EnablePauseMenu () {
		radar.gameObject.SetActive(false);

	}
	public void MakeItActive () {

	}
	
	public void Deactivate () {
	}
	
	public void SwitchToControlSettingsMenu () {
	}
	
	public void SwitchBackToPauseManu () {
	}
	  
	public void FadeInFromGame () {
		// When a delayed mission is pending (delayMission and delayedMissionID both positive), the
		// menu does not open at all and wasPaused keeps its old value.
		if((((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).delayMission > 0) &&
			(((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).delayedMissionID > 0)){
			return;
		}
		  if(((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).bPause){
			  wasPaused = true;
		  }else{
			  wasPaused = false;
		  }
		PauseMenuFadeIn();
	}
	
	/// <summary>
	/// Sets the pause flag first, then hides mission objects only when missionType is positive, and
	/// skips null entries.
	/// </summary>
	public void PauseMenuFadeIn () {
		((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).bPause = true;
		
		if(((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).missionType > 0){
			foreach(Object go in ((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).missionObjects){
				if(go != null){
					((GameObject)go).SetActive(false);
				}
			}
		}
		

		((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).volume = 0.5f;
		((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));

		// Only active cars are frozen. Police cars without a PoliceCarController are skipped.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("policeCars");
		foreach (GameObject go in gos) {
			if (go.activeSelf) {
				if ((PoliceCarController)(go.GetComponent("PoliceCarController")) != null) {
					((PoliceCarController)go.GetComponent("PoliceCarController")).phys.isKinematic = true;
					((AudioSource)go.GetComponent("AudioSource")).Stop();
				}
			}
		}
		gos = GameObject.FindGameObjectsWithTag("thievesCars");
		foreach (GameObject go in gos) {
			if (go.activeSelf) {
				((EnemiesController)go.GetComponent("EnemiesController")).phys.isKinematic = true;
				((AudioSource)go.GetComponent("AudioSource")).Stop();
			}
		}
		gos = GameObject.FindGameObjectsWithTag("civilCars");
		foreach (GameObject go in gos) {
			if (go.activeSelf) {
				((CarController)go.GetComponent("CarController")).phys.isKinematic = true;
				((AudioSource)go.GetComponent("AudioSource")).Stop();
			}
		}
		((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).gameObject.rigidbody.isKinematic = true;
		
		EnablePauseMenu();
		// Restarts the menu timer from originalTime, which is 10 by default.
		time = originalTime;
		activating = true;
	}
	
	public void PauseMenuFadeOut () {
		if(((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).missionType > 0){
			foreach(Object go in ((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).missionObjects){
				if(go != null){
					((GameObject)go).SetActive(true);
				}
			}
		}

		((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).volume = 0.5f;
		((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));

		
		GameObject[] gos = GameObject.FindGameObjectsWithTag("policeCars");
		foreach (GameObject go in gos) {
			if (go.activeSelf) {
				if ((PoliceCarController)(go.GetComponent("PoliceCarController")) != null) {
					((PoliceCarController)go.GetComponent("PoliceCarController")).phys.isKinematic = false;
					((AudioSource)go.GetComponent("AudioSource")).Play();
				}
			}
		}
		gos = GameObject.FindGameObjectsWithTag("thievesCars");
		foreach (GameObject go in gos) {
			if (go.activeSelf) {
				((EnemiesController)go.GetComponent("EnemiesController")).phys.isKinematic = false;
				((AudioSource)go.GetComponent("AudioSource")).Play();
			}
		}
		gos = GameObject.FindGameObjectsWithTag("civilCars");
		foreach (GameObject go in gos) {
			if (go.activeSelf) {
				((CarController)go.GetComponent("CarController")).phys.isKinematic = false;
				((AudioSource)go.GetComponent("AudioSource")).Play();
			}
		}
		((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).gameObject.rigidbody.isKinematic = false;
		  // If the game was already paused before the menu opened, bPause stays true after the
		  // menu closes.
		  if(!wasPaused){
			((PoliceTrigger)GameObject.Find("PoliceTrigger").GetComponent("PoliceTrigger")).bPause = false;
		  }
		Deactivate();
		deactivating = true;

		// Shows the radar again, as DisablePauseMenu does.
		radar.gameObject.SetActive(true);
	}

	/// <summary>
	/// Saves the profile, then maps the current level to sceneIndex (maiami_01 to 1, NY_01 to 2,
	/// LA_01 to 3) before loading loadingScene. Any other level name leaves sceneIndex as it was.
	/// </summary>
	public void RestartGame () {
		GameObject.Find("HUD").GetComponent<HUDController>().HideTimeOut();
		Achievements.Instance.SaveProfile();

		if(!SetOfOptions.Instance.bonusMode){
			((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).volume = 0.5f;
			((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));
			SetOfOptions.Instance.playAgain = true;

			if (Application.loadedLevelName=="maiami_01") {
				SetOfOptions.Instance.sceneIndex = 1;
			}
			else
				if (Application.loadedLevelName=="NY_01") {
					SetOfOptions.Instance.sceneIndex = 2;
				}
				else
					if (Application.loadedLevelName=="LA_01") {
						SetOfOptions.Instance.sceneIndex = 3;
					}
			Application.LoadLevel("loadingScene");
			Resources.UnloadUnusedAssets();
		}else{
			SetOfOptions.Instance.bonusMode = true;
			  ((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).volume = 0.5f;
			  ((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));
			  SetOfOptions.Instance.playAgain = true;
			  // In bonus mode only maiami_01 and NY_01 load a scene. In any other level the sound
			  // still plays and playAgain is set, but no level loads.
			  if(Application.loadedLevelName == "maiami_01"){
				SetOfOptions.Instance.sceneIndex = 1;
				Application.LoadLevel("loadingScene");
				Resources.UnloadUnusedAssets();
			} else if(Application.loadedLevelName == "NY_01"){
				  SetOfOptions.Instance.sceneIndex = 2;
				Application.LoadLevel("loadingScene");
				Resources.UnloadUnusedAssets();
			}
		}
	}
	
	public void FadeIn () {
	}
	
	/// <summary>
	/// Unlike PauseMenuFadeOut, it leaves physics, audio and the pause flag as they are.
	/// </summary>
	public void FadeOut () {
		Deactivate ();
		deactivating = true;
	}

	public void BackToMainMenu () {
		((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).volume = 0.5f;
		((AudioSource)GameObject.Find("CounterSound").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));

		// sceneIndex 0 together with playAgain false sends the loading scene to the main menu
		// rather than to a level.
		SetOfOptions.Instance.sceneIndex = 0;
		SetOfOptions.Instance.playAgain = false;
		Achievements.Instance.SaveProfile();
		Application.LoadLevel("loadingScene");
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// If a PoliceTrigger object exists, it is asked to run UnloadAssetsAfter with the argument 1.
	/// Otherwise nothing happens.
	/// </summary>
	void UnloadMenuInGame () {
		GameObject inScene = GameObject.Find("PoliceTrigger");
		
		if (inScene!=null) {
			inScene.SendMessage("UnloadAssetsAfter",1);
		}
	}


}
