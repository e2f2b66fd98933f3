/*
 * Runs a pickup: when the player enters its trigger, it rolls a random reward index, works out any
 * amounts from the player controller's current limits, and passes the index to bn.lm.SetGoal.
 * activatePowerUp, called later with that index, applies the effect and starts a countdown field.
 * Update runs Cancel every frame to count those fields down and undo each effect when it reaches
 * zero. End undoes every running effect at once. The amount fields must keep their apply-time
 * values until the undo, so that the undo reverses what was added.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {
		
	/// <summary>
	/// Index of the last rolled reward; each index picks the matching case in both ApplyBonus and
	/// activatePowerUp.
	/// </summary>
	public int attribute;

	/// <summary>
	/// Countdown seconds per effect group. timer0 hides the HUD bonus, timer1 and timer5 undo speed
	/// boosts, timer2 undoes a speed cut, timer3 undoes the rotation boost and timer4 restores
	/// thief car speeds.
	/// </summary>
	public float timer0;
	public float timer1;
	public float timer2;
	public float timer3;
	public float timer4;
	public float timer5;
	
	/// <summary>
	/// Amounts added to or taken from the player controller when a power-up starts. The undo
	/// reverses the same amounts and then zeroes them.
	/// </summary>
	private float rotateModifier;
	private float heliVelocity;
	private float heliRevVelocity;
	
	private float heliVelocityCut;
	private float heliRevVelocityCut;
	
	/// <summary>
	/// Scratch values used while scaling each thief car's speeds.
	/// </summary>
	private float thiefVelocity;
	private float thiefMin;
	private float thiefMax;
	
	public ParticleSystem ps;
	public SphereCollider sc;
	public Animation a;
	public Behaviour h;
	public BonusNode bn;
	private PoliceTrigger pt;
	private PlayerController pc;
	
	private AudioSource counter2;
	private AudioClip clip = new AudioClip();

	void OnTriggerEnter(Collider other)
    {
        // The pause flag on the shared PoliceTrigger blocks pickups while the game is paused.
        if (other.gameObject.GetComponent<PlayerController>() != null && pt.bPause == false)
		{
			// The mesh is hidden and emission turned on. OnTriggerExit reads emission being on as
			// the sign that this pickup was taken.
			renderer.enabled = false;
			ps.enableEmission = true;
			// Integer Random.Range excludes its upper bound, so the roll is 0 to 8.
			attribute = Random.Range(0, 9);
			ApplyBonus(attribute);

			counter2.volume = 0.4f;
			counter2.PlayOneShot(clip);
		}
    }
	
	void OnTriggerExit(Collider other) {
        if (other.gameObject.GetComponent<PlayerController>() != null && ps.enableEmission)
		{
			if (bn == null)
			{
				bn = transform.parent.gameObject.GetComponent<BonusNode>(); 
			}	
			// Runs only for a pickup that was taken, because Start turned emission off.
			bn.TurnBonusOff();
		}	
	}
	
	/// <summary>
	/// Works out each timed effect's amount from the controller's current limits before the spin.
	/// For example, maxVelocity 40 stores 20 in case 3 and 10 in case 7. Timed cases also pass
	/// their duration to SetGoal.
	/// </summary>
	public void ApplyBonus(int attribute)
	{
		if (bn == null)
		{
			bn = transform.parent.gameObject.GetComponent<BonusNode>(); 
		}	
			
		switch (attribute)
		{
			case 0:
				bn.lm.SetGoal(attribute, this);
			break;
			
			case 5:
				bn.lm.SetGoal(attribute, this);
			break;
			
			case 3:
				heliVelocity = pc.maxVelocity / 2;
				heliRevVelocity = pc.maxReverseVelocity / 2;
				bn.lm.SetGoal(attribute, 10f, this);
			break;
			
			case 7:
				heliVelocity = pc.maxVelocity * 0.25f;
				heliRevVelocity = pc.maxReverseVelocity * 0.25f;
				bn.lm.SetGoal(attribute, 10f, this);
			break;
		
			case 2:
				heliVelocityCut = pc.maxVelocity * 0.2f;
				heliRevVelocityCut = pc.maxReverseVelocity * 0.2f;
				bn.lm.SetGoal(attribute, 10f,this);
			break;
			
			case 8:
				rotateModifier = pc.rotateModifier / 2.0f;
				bn.lm.SetGoal(attribute, 10f, this);
			break;
			
			case 6:
				// The 30 second duration matches the timer4 value set in activatePowerUp.
				bn.lm.SetGoal(attribute, 30f, this);
			break;
			
			case 4:
				bn.lm.SetGoal(attribute, this);
			break;
			

			case 1:
				bn.lm.SetGoal(attribute, this);
			break;
			
			case 9:
				bn.lm.SetGoal(attribute, this);
			break;
		
		}
	}
	
	// Use this for initialization
	void Start () {
		
		// Emission starts off so that OnTriggerExit ignores pickups that were never touched.
		ps = (ParticleSystem) GetComponent("ParticleSystem");
		ps.enableEmission = false;
		bn = transform.parent.gameObject.GetComponent<BonusNode>();
		sc = (SphereCollider) GetComponent("SphereCollider");
		a = (Animation) GetComponent("Animation");
		h = (Behaviour) GetComponent("Halo");
		
		clip = (AudioClip) Resources.Load("HelicopterGame_bonus_take_02");
		
		// Relies on the PoliceTrigger singleton and on scene objects named HeliControl and
		// CounterSound2 existing before any trigger fires.
		pt =  PoliceTrigger.Instance;
		pc = (PlayerController)GameObject.Find("HeliControl").GetComponent ("PlayerController");
		counter2 = GameObject.Find("CounterSound2").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		Cancel();
	}
	
	/// <summary>
	/// Each timer counts down only while it is positive, so its undo runs once, in the frame it
	/// crosses zero.
	/// </summary>
	public void Cancel()
	{		
		
		if (timer0 > 0)
		{
			timer0 -= Time.deltaTime;
			if (timer0 <= 0)
			{
				pt.hud.HideBonus();
			}
		}
		
		if (timer1 > 0)
		{
			timer1 -= Time.deltaTime;
			if (timer1 <= 0)
			{
									
				// The int cast matches the cast used when the boost was added. A heliVelocity of
				// 12.5 is added as 12 and removed as 12.
				pc.maxReverseVelocity -= (int) heliRevVelocity;
				pc.maxVelocity -=  (int) heliVelocity;
				heliRevVelocity = 0;
				heliVelocity = 0;
			}
		}

		if (timer5 > 0)
		{
			timer5 -= Time.deltaTime;
			if (timer5 <= 0)
			{	
				pc.maxReverseVelocity -= (int) heliRevVelocity;
				pc.maxVelocity -=  (int) heliVelocity;
				heliRevVelocity = 0;
				heliVelocity = 0;
			}
		}

		if (timer2 > 0)
		{
			timer2 -= Time.deltaTime;
			if (timer2 <= 0)
			{
				pc.maxReverseVelocity +=  (int) heliRevVelocityCut;
				pc.maxVelocity += (int) heliVelocityCut;
				heliRevVelocityCut = 0;
				heliVelocityCut = 0;
			}
		}
		
		if (timer3 > 0)
		{
			timer3 -= Time.deltaTime;
			if (timer3 <= 0)
			{
				pc.rotateModifier -= rotateModifier;
				rotateModifier = 0;
			}
		}

		//EnemiesController
		if (timer4 > 0)
		{
			timer4 -= Time.deltaTime;

			if (timer4 <= 0)
			{	
				// Dividing by 0.75 reverses the slowdown, with int truncation on the limits. For
				// example, maxVelocity 20 becomes 15 and then 20 again. Only cars tagged
				// thievesCars at this moment are restored.
				GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("thievesCars");
				EnemiesController script = null;
				for (int i = 0; i < gameObjects.Length; i ++)
				{
					script = gameObjects[i].GetComponent<EnemiesController>();
					thiefVelocity = script.vect.z;
					script.vect.z = thiefVelocity / 0.75f;
					thiefMin = script.minVelocity;
					script.minVelocity = (int) (thiefMin / 0.75f);
					thiefMax = script.maxVelocity;
					script.maxVelocity = (int) (thiefMax / 0.75f);
				}
								
			}
		}		
		
	}
	
	/// <summary>
	/// Zeroes each running timer and runs its undo at once, so the next Cancel finds nothing
	/// running.
	/// </summary>
	public void End()
	{		
		
		if (timer0 > 0)
		{
			timer0 = 0;
			pt.hud.HideBonus();
		}
		
		if (timer1 > 0)
		{
			timer1 = 0;
			if (timer1 <= 0)
			{
									
				pc.maxReverseVelocity -= (int) heliRevVelocity;
				pc.maxVelocity -=  (int) heliVelocity;
				heliRevVelocity = 0;
				heliVelocity = 0;
			}
		}

		if (timer5 > 0)
		{
			timer5 = 0;
			if (timer5 <= 0)
			{	
				pc.maxReverseVelocity -= (int) heliRevVelocity;
				pc.maxVelocity -=  (int) heliVelocity;
				heliRevVelocity = 0;
				heliVelocity = 0;
			}
		}

		if (timer2 > 0)
		{
			timer2 = 0;
			if (timer2 <= 0)
			{
				pc.maxReverseVelocity +=  (int) heliRevVelocityCut;
				pc.maxVelocity += (int) heliVelocityCut;
				heliRevVelocityCut = 0;
				heliVelocityCut = 0;
			}
		}
		
		if (timer3 > 0)
		{
			timer3 = 0;
			if (timer3 <= 0)
			{
				pc.rotateModifier -= rotateModifier;
				rotateModifier = 0;
			}
		}

		//EnemiesController
		if (timer4 > 0)
		{
			timer4 = 0f;
			if (timer4 <= 0)
			{	
				GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("thievesCars");
				EnemiesController script = null;
				for (int i = 0; i < gameObjects.Length; i ++)
				{
					script = gameObjects[i].GetComponent<EnemiesController>();
					thiefVelocity = script.vect.z;
					script.vect.z = thiefVelocity / 0.75f;
					thiefMin = script.minVelocity;
					script.minVelocity = (int) (thiefMin / 0.75f);
					thiefMax = script.maxVelocity;
					script.maxVelocity = (int) (thiefMax / 0.75f);
				}
								
			}
		}		
	}
	
	/// <summary>
	/// Applies the effect for index k and starts its countdown. Cases 0, 5, 4 and 1 only add time
	/// or points and keep the HUD bonus shown for 3 seconds.
	/// </summary>
	public void activatePowerUp(int k)
	{
		switch (k)
		{
			case 0:
				timer0 = 3.0f;
				pt.worldTime += 5.0f;
				HUDElements.Instance.SetTime(pt.worldTime);
			break;
			
			case 5:
				timer0 = 3.0f;
				pt.worldTime += 10.0f;
				HUDElements.Instance.SetTime(pt.worldTime);
			break;
			
			case 3:
				timer1 = 10f;
				pc.maxReverseVelocity += (int) heliRevVelocity;
				pc.maxVelocity +=  (int) heliVelocity;
			break;
			
			case 7:
				timer5 = 10f;
				pc.maxReverseVelocity += (int) heliRevVelocity;
				pc.maxVelocity +=  (int) heliVelocity;
			break;
		
			case 2:
				timer2 = 10f;
				pc.maxReverseVelocity -=  (int) heliRevVelocityCut;
				pc.maxVelocity -= (int) heliVelocityCut;
			break;
			
			case 8:
				timer3 = 10f;
				pc.rotateModifier += rotateModifier;
			break;
			
			case 6:
				timer4 = 30.0f;
				GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("thievesCars");
				EnemiesController script = null;
				for (int i = 0; i < gameObjects.Length; i ++)
				{
					script = gameObjects[i].GetComponent<EnemiesController>();
					thiefVelocity = script.vect.z;
					script.vect.z = thiefVelocity * 0.75f;
					thiefMin = script.minVelocity;
					script.minVelocity = (int) (thiefMin * 0.75f);
					thiefMax = script.maxVelocity;
					script.maxVelocity = (int) (thiefMax * 0.75f);
				}
			break;
			
			case 4:
				timer0 = 3.0f;
				// Points scale with the multiplier, so a multiplier of 2 gives 2000.
				pt.points += 1000 * pt.multiplier;
				HUDElements.Instance.SetPoints(pt.points);
			break;
			

			case 1:
				timer0 = 3.0f;
				pt.points += 5000 * pt.multiplier;
				HUDElements.Instance.SetPoints(pt.points);
			break;
		}
	}
}
