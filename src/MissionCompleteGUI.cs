/*
 * Carries mission summary data and drives a second mission-end screen. FadeIn plays a success or
 * failure clip and, unless fadingOut is already set, copies the notify targets and messages from a
 * MissionSummaryStruct. Continue and Retry both do the same steps: end the camera slow motion,
 * move the helicopter, play a page sound and set fadingOut through FadeOut. They also re-enable
 * PoliceTrigger's collider, reset hc's projectiles, turn the HUD on and hide the mission panel.
 * Continue then calls ContinueFromMission, while Retry calls AcceptMission(true) and sends msgEnd.
 */
using UnityEngine;

public class MissionSummaryStruct
{
	/// <summary>
	/// Text used when no score or time is supplied.
	/// </summary>
	public string _YourScore = "N/A";
	public string _YourTime = "N/A";
	public int _stars;
	public bool _MissionSucceed;
	/// <summary>
	/// _OnFadedInSendNotifyToThis pairs with _msgFadedIn, and _OnEndSendNotifyToThis with _msgEnd.
	/// Retry sends msgEnd only when the target is set and the message is not empty.
	/// </summary>
	public GameObject _OnFadedInSendNotifyToThis;
	public GameObject _OnEndSendNotifyToThis;
	public string _msgFadedIn = string.Empty;
	public string _msgEnd = string.Empty;
}


public class MissionCompleteGUI: MonoBehaviour
{
	bool fadingIn = false;
	bool fadingOut = false;
	public float speed;
	public bool success;
	public GameObject OnEndSendNotifyToThis;
	public string msgFadedIn;
	public GameObject OnFadedInSendNotifyToThis;
	public string msgEnd;
	PoliceTrigger pt;

	float musicVolume;
	float rotorVolume;
	
	// Use this for initialization
	void Start ()
	{
		pt = PoliceTrigger.Instance;
	}

	/// <summary>
	/// Divides the music and rotor volumes by 3 while the summary plays. For example, 0.9 becomes
	/// 0.3. The originals are kept in musicVolume and rotorVolume.
	/// </summary>
	public void FadeIn(MissionSummaryStruct _mss) 
	{
		musicVolume = ((AudioSource)GameObject.Find("Main Camera").GetComponent("AudioSource")).volume;
		rotorVolume = ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume;
		((AudioSource)GameObject.Find("Main Camera").GetComponent("AudioSource")).volume /= 3;
		((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume /= 3;
		
		if(_mss._MissionSucceed)
		{
			((AudioSource)GetComponent("AudioSource")).clip = (AudioClip)Resources.Load("HelicopterGame_new_wave_01");
			((AudioSource)GetComponent("AudioSource")).Play();
			success = true;
		}
		else
		{
			((AudioSource)GetComponent("AudioSource")).clip = (AudioClip)Resources.Load("Samples/misja_przegrana");
			((AudioSource)GetComponent("AudioSource")).Play();
			success = false;
		}
		
		// Nothing in this class clears fadingOut. Once FadeOut has run, later FadeIn calls still
		// change the audio but keep the earlier notify targets and messages.
		if(fadingOut == false)
		{
			SetStars(_mss._stars);
			SetTitle(_mss._MissionSucceed);
			SetTime(_mss._YourTime);
			SetScore(_mss._YourScore);
			OnFadedInSendNotifyToThis = _mss._OnFadedInSendNotifyToThis;
			msgFadedIn = _mss._msgFadedIn;
			OnEndSendNotifyToThis = _mss._OnEndSendNotifyToThis;
			msgEnd = _mss._msgEnd;
			fadingIn = true;
		}
	}

	public void FadeOut() 
	{
		((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));
		fadingOut = true;
	}

	void SetStars(int _stars)
	{
	
	}
	
	void SetTitle(bool succeed) 
	{
	
	}
	
	void SetTime(string val) 
	{
	
	}
	
	void SetScore(string val) 
	{
	
	}

	public void Continue() 
	{
		((HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera")).slowMoAnimEnd();
		((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));
		GameObject heliControl = GameObject.Find("HeliControl");
		
		var posn = heliControl.transform.position;
		// The helicopter keeps its height and goes back to x 0, z 0, or to x -90, z 183 in LA_01.
		posn.x = 0.00f;
		posn.z = 0.00f;
		
		if(Application.loadedLevelName == "LA_01")
		{
			posn.x = -90.00f;
			posn.z = 183.00f;
		}
		
		heliControl.transform.position = posn;
		
		FadeOut();
		pt.collider.enabled = true;
		
		// If pt.hc.thief is set, pt._OnTriggerExit is called with its collider before the
		// projectiles are reset.
		if(pt.hc.thief != null)
		{
			pt._OnTriggerExit(pt.hc.thief.collider);
		}
		
		pt.hc.resetProj();
		
		pt.turnOnHUD();
		pt.missionCompleted.Hide();
		pt.ContinueFromMission();
	}
	
	public void Retry() 
	{
		((HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera")).slowMoAnimEnd();
		((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot((AudioClip)Resources.Load("HelicopterGame_przewijanie_komiksu_01"));
		
		GameObject heliControl = GameObject.Find("HeliControl");
		
		var posn = heliControl.transform.position;
		posn.x = 0.00f;
		posn.z = 0.00f;
		
		if(Application.loadedLevelName == "LA_01")
		{
			posn.x = -90.00f;
			posn.z = 183.00f;
		}
		
		heliControl.transform.position = posn;
		
		FadeOut();
		pt.collider.enabled = true;
		
		if(pt.hc.thief != null)
		{
			pt._OnTriggerExit(pt.hc.thief.collider);
		}
		
		pt.hc.resetProj();
		
		pt.turnOnHUD();
		pt.missionCompleted.Hide();
		// Retry departs from Continue here: it re-accepts the mission and then notifies the end
		// target.
		pt.AcceptMission(true);
		
		if (OnEndSendNotifyToThis && msgEnd!=string.Empty)
		{
			OnEndSendNotifyToThis.SendMessage(msgEnd);
		}
	}

};
