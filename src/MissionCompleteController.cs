/*
 * Shows or hides the end-of-mission panel. Show hides the joysticks, activates the panel and its
 * children, lights at most one star and fills the time and reward labels. A starCount of zero
 * switches to the fail layout and sound. Hide deactivates the panel and asks the HeliControl
 * PlayerController to set up its controls again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionCompleteController : MonoBehaviour 
{
	public GameObject success;
	public GameObject fail;
	
	public GameObject timeMsg;
	public GameObject rewardMsg;
	public GameObject failMsg;

	public UILabel   time;
	public UILabel   reward;

	public AudioClip successSnd;
	public AudioClip failSnd;

	public List<GameObject> stars = new List<GameObject>();

	public void  Show(
     		int starCount, 
     		string timeS,
			string rewardS)
	{
		PoliceTrigger.Instance.HideJoystics ();

		gameObject.SetActive (true);
		for (int i=0; i<transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(true);

		Debug.Log ("StarCount: " + starCount);

		// At most one star is lit, at index starCount, and stars needs at least four entries. With
		// starCount 2 only stars[2] is lit; 0, or any value of 4 or more, lights none.
		for(int i=0; i<4; ++i)
		{
			if (i != starCount || starCount == 0) 
			{
				stars[i].SetActive(false);
			} 
			else 
			{
				stars[i].SetActive(true);
			}
		}

		time.text = timeS;
		reward.text = rewardS;

		bool isSucceeded = true;

		if (starCount == 0) 
		{
			isSucceeded = false;
			
			GameObject.Find ("CounterSound2").audio.PlayOneShot (failSnd);
		} 
		else 
		{
			GameObject.Find ("CounterSound2").audio.PlayOneShot (successSnd);
		}

		// The time and reward labels are only shown on success; on failure failMsg and the fail
		// object replace them.
		time.gameObject.SetActive (isSucceeded);
		reward.gameObject.SetActive (isSucceeded);

		timeMsg.SetActive (isSucceeded);
		rewardMsg.SetActive (isSucceeded);
		failMsg.SetActive (!isSucceeded);

		success.gameObject.SetActive (isSucceeded);
		fail.gameObject.SetActive (!isSucceeded);
	}
	
	public void  Hide() 
	{
		for (int i=0; i<transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(false);
		gameObject.SetActive (false);

		GameObject.Find ("HeliControl").GetComponent<PlayerController>().SetUpControls ();
	}
}
