/*
 * Chases a target boat with a rigidbody and, when it rams it, plays a slow-motion sequence. Start
 * attaches a wake particle effect, Update steers toward the target and toggles the wake, and
 * OnCollisionEnter disables the target, updates the police trigger and calls activate. activate
 * halves the time scale and swaps the helicopter sound for a slow-motion loop. Update then steps
 * through the flags activated (1 s), _break (0.1 s), activated2 (easing back over 1 s) and end
 * (restoring the sound and reporting mission completion). Mission 6 instead completes when within
 * 10 units of a yacht.
 */
using System;
using UnityEngine;

public class CoastGuardBoat : MonoBehaviour
{
	private void Start()
	{
		// Cached turn multiplier from shared properties, applied with speed in the steering slerp.
		this.multi = SiSProperties.Instance.coastGuardBoatTurnMultiplier;
		this.pt = PoliceTrigger.Instance;
		GameObject particleEffect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MissionPrefabs/Additionals/Effects/Boat_partices"));
		particleEffect.transform.parent = base.transform;
		particleEffect.transform.localPosition = new Vector3(0f, -0.01011093f, -0.04967643f);
		this.ps = (ParticleSystem)particleEffect.GetComponentInChildren(typeof(ParticleSystem));
		// The wake stays off until Update sees forward movement.
		this.ps.enableEmission = false;
		AudioSource audioSource = (AudioSource)base.GetComponent("AudioSource");
		audioSource.Play();
	}

	private void Update()
	{
		if (this.activated)
		{
			// Real time is used because timeScale is 0.5 here, so this phase lasts one real
			// second.
			if (Time.realtimeSinceStartup - this.time > 1f)
			{
				this.activated = false;
				this._break = true;
				this.time = Time.realtimeSinceStartup;
			}
		}
		else if (this.activated2)
		{
			((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume = Mathf.Lerp(((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume, 0.1f, 5f * (Time.realtimeSinceStartup - this.lastTime));
			// The lerp factor is 5 times the real frame time since the last LateUpdate, e.g. a
			// 0.02 s frame moves timeScale 10% of the way to 1.
			Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, 5f * (Time.realtimeSinceStartup - this.lastTime));
			if (Time.realtimeSinceStartup - this.time > 1f)
			{
				this.activated2 = false;
				this.end = true;
			}
		}
		else if (this._break)
		{
			// A 0.1 s pause between the slow-motion hold and the recovery phase.
			if (Time.realtimeSinceStartup - this.time > 0.1f)
			{
				this._break = false;
				this.activated2 = true;
				this.time = Time.realtimeSinceStartup;
			}
		}
		else if (this.end)
		{
			((HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera")).slowMoAnimEnd();
			// Clearing every flag lets a later activate start the camera animation again.
			this.activated = false;
			this.activated2 = false;
			this._break = false;
			this.end = false;
			((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).clip = this.clip;
			((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume = 0.1f;
			((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).Play();
			PoliceTrigger.Instance.missionComplete(this.missionID, 1f);
		}
		if (this.boat == null)
		{
			return;
		}
		// In mission 6 the boat only chases the yacht while the yacht is in its trigger.
		if (this.missionID == 6 && !((Yacht)this.boat.GetComponent("Yacht")).isInTrigger)
		{
			return;
		}
		if (this.missionID != 6)
		{
			if (!((DrugSmuglerrs)this.boat.GetComponent("DrugSmuglerrs")).isInTrigger && this.ps.enableEmission)
			{
				this.ps.enableEmission = false;
			}
			// The collider only works within 70 units of the target, so a ram can only register
			// near it.
			if (Vector3.Distance(this.boat.transform.position, base.transform.position) < 70f)
			{
				base.collider.enabled = true;
			}
			else
			{
				base.collider.enabled = false;
			}
		}
		else if (Vector3.Distance(this.boat.transform.position, base.transform.position) < 10f)
		{
			((Rigidbody)base.GetComponent("Rigidbody")).velocity = new Vector3(0f, 0f, 0f);
			// Mission 6 completes on proximity rather than on collision, and clearing boat stops
			// further chasing.
			this.pt.missionComplete(this.missionID, 1f);
			this.boat = null;
			return;
		}
		Quaternion newRotation = Quaternion.LookRotation(this.boat.transform.position - base.transform.position, Vector3.up);
		base.rigidbody.rotation = Quaternion.Slerp(base.transform.rotation, newRotation, Time.deltaTime * this.speed * this.multi);
		// step only decides the wake state: a speed of 0 turns emission off, any positive speed
		// turns it on.
		Vector3 step = base.transform.forward * Time.deltaTime * this.speed;
		if (step.magnitude == 0f && this.ps.enableEmission)
		{
			this.ps.enableEmission = false;
		}
		else if (step.magnitude > 0f && !this.ps.enableEmission)
		{
			this.ps.enableEmission = true;
		}
		// Velocity is set straight along the rotation each frame, so the boat moves forward at
		// speed.
		base.rigidbody.velocity = base.rigidbody.rotation * new Vector3(0f, 0f, this.speed);
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (this.boat == null)
		{
			return;
		}
		// A hit counts only against the assigned target while its DrugSmuglerrs component reports
		// isInTrigger.
		if (collision.gameObject == this.boat && ((DrugSmuglerrs)this.boat.GetComponent("DrugSmuglerrs")).isInTrigger)
		{
			this.activate();
			AudioSource audioSource = (AudioSource)base.GetComponent("AudioSource");
			if (audioSource != null)
			{
				audioSource.Stop();
				audioSource.volume = 1f;
				audioSource.PlayOneShot((AudioClip)Resources.Load("HelicopterGame_car_crash_04"));
			}
			((Rigidbody)collision.gameObject.GetComponent("Rigidbody")).velocity = new Vector3(100f, 0f, 100f);
			((Rigidbody)collision.gameObject.GetComponent("Rigidbody")).angularVelocity = new Vector3(0f, 100f, 0f);
			((DrugSmuglerrs)this.boat.GetComponent("DrugSmuglerrs")).turnOffPtr();
			((DrugSmuglerrs)this.boat.GetComponent("DrugSmuglerrs")).bIsActive = false;
			((DrugSmuglerrs)this.boat.GetComponent("DrugSmuglerrs")).dead = true;
			// Clearing both tags removes them from lookups by tag.
			this.boat.tag = string.Empty;
			base.tag = string.Empty;
			this.pt.thievesCounter++;
			// Re-enables the police trigger collider and raises a trigger exit for any thief the
			// helicopter camera still holds.
			this.pt.collider.enabled = true;
			if (this.pt.hc.thief != null)
			{
				this.pt._OnTriggerExit(this.pt.hc.thief.collider);
			}
			this.pt.hc.resetProj();
			if (this.boat.GetComponent("SharkController") != null)
			{
				((SharkController)this.boat.GetComponent("SharkController")).bIsActive = false;
				((SharkController)this.boat.GetComponent("SharkController")).dead = true;
				((SharkController)this.boat.GetComponent("SharkController")).phys.velocity = new Vector3(0f, 0f, 0f);
			}
			// Dropping the target stops the chase in Update.
			this.boat = null;
			this.ps.enableEmission = false;
			return;
		}
	}

	private void LateUpdate()
	{
		this.lastTime = Time.realtimeSinceStartup;
	}

	public void activate()
	{
		// The camera slow-motion animation starts only when no sequence phase is running, but
		// every call still resets the audio, time scale and timer.
		if (!this.activated && !this.activated2 && !this.end && !this._break)
		{
			((HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera")).slowMoAnim();
		}
		// The current helicopter clip is saved so the end phase can restore it.
		this.clip = ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).clip;
		((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).clip = (AudioClip)Resources.Load("HelicopterGame_helicopter_engine_02_slow_motion_loop");
		((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume = 0.7f;
		((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).Play();
		Time.timeScale = 0.5f;
		this.time = Time.realtimeSinceStartup;
		this.activated = true;
	}

	/// <summary>
	/// Mission 6 switches Update to the yacht-approach mode. Other IDs use ramming.
	/// </summary>
	public int missionID = 6;

	/// <summary>
	/// Forward speed in units per second. It also scales the turn rate.
	/// </summary>
	public float speed = 40f;

	public GameObject boat;

	private PoliceTrigger pt;

	private ParticleSystem ps;

	/// <summary>
	/// The phase flags activated, _break, activated2 and end run in that order after activate.
	/// </summary>
	public bool activated;

	public bool activated2;

	public bool end;

	public bool _break;

	/// <summary>
	/// Real-time start of the current phase.
	/// </summary>
	public float time;

	private AudioClip clip;

	/// <summary>
	/// Set in LateUpdate so the next Update can measure real frame time.
	/// </summary>
	private float lastTime;

	protected float multi;
}
