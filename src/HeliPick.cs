/*
 * Runs the helicopter selection screen: it lines the helicopters up on three slots, animates
 * switching between them, and hands the chosen one to gameplay. Start collects the tagged
 * helicopters, sorts them by name and finds the left, centre and right markers. On the first
 * Update, FadeIn either freezes gameplay for picking or, on a replay, chooses at once. Next and
 * Prev move chopperIdx and set a flag that Update animates until the shared timer has risen and
 * fallen. Choose checks unlock rules, attaches the chosen model, destroys the rest and calls
 * FadeOut to restore controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeliPick : MonoBehaviour
{
	public List<Texture2D> helisStats;

	public List<GameObject> helicopters = new List<GameObject>();

	private List<GUITexture> HUDelems = new List<GUITexture>();

	private List<GUIText> HUDelemsText = new List<GUIText>();

	private GUITexture chopperStats;

	private GUITexture leftArrow;

	private GUITexture righArrow;

	private List<GUITexture> items;

	private List<GuiButton> buttons;

	/// <summary>
	/// Length in seconds of each half of the slide timer and of both fade timers, so a full slide
	/// lasts about 0.66 seconds.
	/// </summary>
	private float originalTime = 0.33f;

	private bool fadingIn = false;

	private bool fadingOut = false;

	/// <summary>
	/// Shared timer: fade-in counts it down from originalTime, fade-out counts it up from zero, and
	/// a slide runs it up and back down.
	/// </summary>
	private float time;

	/// <summary>
	/// Index into the name-sorted helicopters list; Start loads it from DataFile.ChopperModel and
	/// Choose writes it back.
	/// </summary>
	public int chopperIdx = 0;

	private bool init = false;

	private GameObject prevObj;

	private GameObject nextObj;

	private GameObject currObj;

	/// <summary>
	/// Set by Next or Prev while a slide animates; while either is set, Next, Prev and Choose do
	/// nothing.
	/// </summary>
	public bool next = false;

	public bool prev = false;

	public HeliSelect heliSelect;

	/// <summary>
	/// False while the slide timer is rising, true while it is falling back to zero.
	/// </summary>
	private bool dir;

	private void Start()
	{
		PoliceCarController.LoadSounds();
		chopperIdx = DataFile.Instance.ChopperModel;
		helicopters = new List<GameObject>(GameObject.FindGameObjectsWithTag("helicopters"));
		// Sorting by name gives the list a stable order, so a stored ChopperModel index picks the
		// same model on every load.
		helicopters.Sort((GameObject go1, GameObject go2) => go1.name.CompareTo(go2.name));
		// Left, centre and right slot markers that the helicopters move between.
		prevObj = GameObject.Find("PickPos01");
		currObj = GameObject.Find("PickPos02");
		nextObj = GameObject.Find("PickPos03");
		if (heliSelect != null)
		{
			heliSelect.Enable(true);
		}
		HeliCamera heliCamera = (HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera");
		heliCamera.target = GameObject.Find("heliPickCameraTarget").transform;
	}

	private void Update()
	{
		// FadeIn runs once, on the first Update rather than in Start.
		if (!init)
		{
			FadeIn();
			init = true;
		}
		if (fadingIn)
		{
			time -= Time.deltaTime;
			if (time <= 0f)
			{
				fadingIn = false;
				Activate();
			}
		}
		if (fadingOut)
		{
			time += Time.deltaTime;
			if (time >= originalTime)
			{
				fadingOut = false;
				Deactivate();
			}
		}
		// Slide after Next: the new helicopter moves from the right slot to the centre, and the
		// previous one (chopperIdx - 1) moves to the left slot.
		if (next && !prev)
		{
			if (!dir)
			{
				time += Time.deltaTime;
			}
			else
			{
				time -= Time.deltaTime;
			}
			if (time >= originalTime)
			{
				time = originalTime;
				dir = true;
			}
			Vector3 position = helicopters[chopperIdx].transform.position;
			// A lerp factor of 10 * deltaTime closes a fixed share of the remaining gap each frame
			// (about a sixth at 60 fps), so motion eases out and needs the snap below.
			position = Vector3.Lerp(position, currObj.transform.position, 10f * Time.deltaTime);
			helicopters[chopperIdx].transform.position = position;
			position = helicopters[chopperIdx - 1].transform.position;
			position = Vector3.Lerp(position, prevObj.transform.position, 10f * Time.deltaTime);
			helicopters[chopperIdx - 1].transform.position = position;
			// Within 0.1 units, both helicopters snap exactly onto their slots.
			if (Vector3.Distance(helicopters[chopperIdx].transform.position, currObj.transform.position) < 0.1f)
			{
				helicopters[chopperIdx].transform.position = currObj.transform.position;
				helicopters[chopperIdx - 1].transform.position = prevObj.transform.position;
			}
			// The slide ends only when the timer has gone up to originalTime and back to zero,
			// whether or not the helicopters have arrived.
			if (dir && time <= 0f)
			{
				dir = false;
				next = false;
			}
		}
		// Mirror of the block above for Prev; the outgoing helicopter at chopperIdx + 1 moves to
		// the right slot.
		if (!prev || next)
		{
			return;
		}
		if (!dir)
		{
			time += Time.deltaTime;
		}
		else
		{
			time -= Time.deltaTime;
		}
		if (time >= originalTime)
		{
			time = originalTime;
			dir = true;
		}
		Vector3 position2 = helicopters[chopperIdx].transform.position;
		position2 = Vector3.Lerp(position2, currObj.transform.position, 10f * Time.deltaTime);
		helicopters[chopperIdx].transform.position = position2;
		position2 = helicopters[chopperIdx + 1].transform.position;
		position2 = Vector3.Lerp(position2, nextObj.transform.position, 10f * Time.deltaTime);
		helicopters[chopperIdx + 1].transform.position = position2;
		if (Vector3.Distance(helicopters[chopperIdx].transform.position, currObj.transform.position) < 0.1f)
		{
			helicopters[chopperIdx].transform.position = currObj.transform.position;
			helicopters[chopperIdx + 1].transform.position = nextObj.transform.position;
		}
		if (dir && time <= 0f)
		{
			dir = false;
			prev = false;
		}
	}

	public void FadeIn()
	{
		// On a replay the picker is skipped and the stored model is chosen straight away; if that
		// model is locked, Choose returns and nothing further happens.
		if (SetOfOptions.Instance.playAgain)
		{
			Choose();
			return;
		}
		// Freezes gameplay while picking: it hides both joysticks, pauses the player, hides the
		// radar, makes the body kinematic, and disables and pauses the police trigger.
		Joystick joy = GameObject.Find("Joystick").GetComponent<Joystick>();
		Joystick joy2 = GameObject.Find("Joystick2").GetComponent<Joystick>();
		joy.guiTexture.enabled = false;
		joy2.guiTexture.enabled = false;
		((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).bPause = true;
		((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).radar.gameObject.SetActive(false);
		((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).gameObject.rigidbody.isKinematic = true;
		PoliceTrigger.Instance.collider.enabled = false;
		HeliCamera heliCamera = (HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera");
		heliCamera.target = GameObject.Find("heliPickCameraTarget").transform;
		// Camera framing is set per scene for the two named levels.
		if (Application.loadedLevelName == "NY_01")
		{
			HeliCamera heliCamera2 = (HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera");
			heliCamera2.distance = 46.2f;
			heliCamera2.height = 22f;
		}
		else if (Application.loadedLevelName == "maiami_01")
		{
			HeliCamera heliCamera3 = (HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera");
			heliCamera3.distance = 33.6f;
			heliCamera3.height = 19.6f;
		}
		PoliceTrigger.Instance.bPause = true;
		// Puts the stored model in the centre slot, then starts the fade-in countdown that ends in
		// Activate.
		helicopters[chopperIdx].transform.position = currObj.transform.position;
		helicopters[chopperIdx].transform.rotation = currObj.transform.rotation;
		time = originalTime;
		fadingIn = true;
	}

	public void FadeOut()
	{
		Joystick joy = GameObject.Find("Joystick").GetComponent<Joystick>();
		Joystick joy2 = GameObject.Find("Joystick2").GetComponent<Joystick>();
		// Restores joysticks by control scheme: 0 hides both, 1 shows the first, 2 shows the
		// second; other values leave them unchanged.
		if (DataFile.Instance.ControlScheme == 0)
		{
			joy.enabled = false;
			joy.guiTexture.enabled = false;
			joy2.enabled = false;
			joy2.guiTexture.enabled = false;
		}
		else if (DataFile.Instance.ControlScheme == 1)
		{
			joy.enabled = true;
			joy.guiTexture.enabled = true;
			joy2.enabled = false;
			joy2.guiTexture.enabled = false;
		}
		else if (DataFile.Instance.ControlScheme == 2)
		{
			joy2.enabled = true;
			joy2.guiTexture.enabled = true;
			joy.enabled = false;
			joy.guiTexture.enabled = false;
		}
		((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).bPause = false;
		((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).gameObject.rigidbody.isKinematic = false;
		// The police trigger is unpaused here only in bonus mode, but its collider is re-enabled
		// in every case.
		if (SetOfOptions.Instance.bonusMode)
		{
			PoliceTrigger.Instance.bPause = false;
		}
		PoliceTrigger.Instance.collider.enabled = true;
		// Update counts this up to originalTime and then calls Deactivate.
		time = 0f;
		fadingOut = true;
		if (SetOfOptions.Instance.bonusMode)
		{
			int gemsPathIdx = SetOfOptions.Instance.gemsPathIdx;
			// The prefab path uses a one-based index, so gemsPathIdx 0 loads
			// bonus_modes/bonus_mode_01.
			Object.Instantiate(Resources.Load("bonus_modes/bonus_mode_0" + (gemsPathIdx + 1)));
		}
		HUDElements.Instance.SetTime(PoliceTrigger.Instance.worldTime);
	}

	private void Activate()
	{
		if (heliSelect != null)
		{
			heliSelect.Enable(true);
		}
	}

	/// <summary>
	/// Disables heliSelect and re-enables it one second later through ActivateButton, holding input
	/// off briefly after each step.
	/// </summary>
	private void Deactivate()
	{
		if (heliSelect != null)
		{
			heliSelect.Enable(false);
		}
		StartCoroutine(ActivateButton());
	}

	private IEnumerator ActivateButton()
	{
		yield return new WaitForSeconds(1f);
		Activate();
	}

	public void Choose()
	{
		if (!next && !prev)
		{
			int playerLevel = SetOfOptions.Instance.GetPlayerLevel();
			// Unless EverythingUnlocked is saved as 1: index 0 is always allowed, 1 needs player
			// level 5, 2 needs level 10, 3 needs the Nightwolf flag, and any higher index is
			// refused. A locked pick returns silently.
			if (DataFile.Instance.LoadIntValue("EverythingUnlocked") != 1)
			{
				if (chopperIdx == 1 && playerLevel < 5)
				{
					return;
				}
				if (chopperIdx == 2 && playerLevel < 10)
				{
					return;
				}
				if (chopperIdx > 2 && (chopperIdx != 3 || !DataFile.Instance.Nightwolf))
				{
					return;
				}
			}
			((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).radar.gameObject.SetActive(true);
			// The chosen model becomes a child of the object tagged "helicopter", at a fixed local
			// offset.
			helicopters[chopperIdx].transform.parent = GameObject.FindGameObjectWithTag("helicopter").transform;
			helicopters[chopperIdx].transform.localPosition = new Vector3(0f, 2f, -2f);
			helicopters[chopperIdx].transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			HeliCamera heliCamera = (HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera");
			heliCamera.target = GameObject.Find("CameraLookingPoint").transform;
			foreach (GameObject helicopter in helicopters)
			{
				if (!helicopter.Equals(helicopters[chopperIdx]))
				{
					Object.Destroy(helicopter);
				}
			}
			// The choice is saved before UpgradeHeli and FadeOut run.
			DataFile.Instance.ChopperModel = chopperIdx;
			PlayerController playerController = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");
			playerController.UpgradeHeli();
			FadeOut();
			((HeliCamera)Camera.mainCamera.gameObject.GetComponent("HeliCamera")).setCam(PlayerPrefs.GetInt("CamSet"));
			Resources.UnloadUnusedAssets();
		}
	}

	public void Next()
	{
		// When the index would reach 4, it is restored and no slide starts, but Deactivate still
		// runs; valid indexes are 0 to 3.
		if (!next && !prev)
		{
			chopperIdx++;
			if (chopperIdx < 4)
			{
				helicopters[chopperIdx].transform.position = nextObj.transform.position;
				helicopters[chopperIdx].transform.rotation = currObj.transform.rotation;
				next = true;
			}
			else
			{
				chopperIdx--;
			}
			Deactivate();
		}
	}

	public void Prev()
	{
		if (!next && !prev)
		{
			chopperIdx--;
			if (chopperIdx >= 0)
			{
				// The incoming model starts at the left slot; at index 0 the decrement is undone
				// instead.
				helicopters[chopperIdx].transform.position = prevObj.transform.position;
				helicopters[chopperIdx].transform.rotation = currObj.transform.rotation;
				prev = true;
			}
			else
			{
				chopperIdx++;
			}
			Deactivate();
		}
	}
}
