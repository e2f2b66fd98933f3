/*
 * Spins a reel object about its local x axis to show a reward chosen in advance, then grants it.
 * SetGoal stores the goal, the Bonus to call back and an optional power-up duration, clears
 * stopped and prepared, and enables the bonus camera. Update then resets the reel, spins it fast,
 * and slows it for a final 80 degrees. Next it calls activatePowerUp, starts the HUD bonus and any
 * power-up timer, and half a second later hides the reel and the camera.
 */
using UnityEngine;

public class LuckMachine : MonoBehaviour {
		
	public GameObject luckMachine;
	public GameObject luckMachinePointer;		
	
	public int goal;
	
	public Quaternion startRotation;
	public Quaternion tempRotation;
	public float summaryAngle;
	public float fromAngle;
	
	public bool stopped = true;
	public bool prepared = true;
	
	public int state = 0;
	
	public float speed = 100f;
	
	public float time_ = 0;
	
	public float powerUpTimer;
	
	public Renderer render;
	public Renderer renderPtr;
	
	private Bonus _bonus;
	
	public Camera bonusCamera;
	
	// Use this for initialization
	void Start () {
		luckMachine = GameObject.Find("bonus_lotto_2");
		luckMachinePointer = GameObject.Find("bonus_lotto");
		startRotation = luckMachine.transform.localRotation;
		render = (Renderer) luckMachine.GetComponent("Renderer");
		renderPtr = (Renderer) luckMachinePointer.GetComponent("Renderer");
		render.enabled = false;
		renderPtr.enabled = false;
		bonusCamera = (Camera) GameObject.Find("BonusCamera").GetComponent("Camera");

	}
	
	// Update is called once per frame
	void Update () {
		if (!stopped)
		{
			if (prepared == false) 
			{
				luckMachine.renderer.enabled = true;
				luckMachinePointer.renderer.enabled = true;
				luckMachine.transform.localRotation = startRotation;
				startRotation = luckMachine.transform.localRotation;
				state = 0;
				summaryAngle = 0;
				speed = 100f;
				prepared = true;
			}
			
			if (state == 0)
			{
				float step = Time.deltaTime*500f;
				summaryAngle += step;
				luckMachine.transform.Rotate(new Vector3(1, 0, 0), step);
				
				// The length of the fast phase depends on the goal: 360 + 40 × (goal − 2) degrees.
				// Goal 5 gives 480 and goal 0 gives 280, so the fast and slow phases turn about
				// 360 + 40 × goal degrees in all, plus any overshoot from the last frame.
				if (summaryAngle > 360 + 40 * (goal - 2))
				{
					fromAngle = luckMachine.transform.localRotation.eulerAngles.x;
					tempRotation = luckMachine.transform.localRotation;
					summaryAngle = 0;
					state ++;
				} 
			}
			else 
			{
				float step = 90f*Time.deltaTime;
				luckMachine.transform.Rotate(new Vector3(1, 0, 0), step);
				summaryAngle += step;
					
				

				if (summaryAngle > 80)
				{
					stopped = true;
					time_ = Time.realtimeSinceStartup;
					_bonus.activatePowerUp(goal);
					// HUD bonus types are numbered one higher than the goal index.
					PoliceTrigger.Instance.hud.StartBonus((HUDElements.BonusType)(goal+1),true,powerUpTimer);
					if (powerUpTimer > 0)
						((PowerUpTimer)GameObject.Find("PowerUpTimer").GetComponent("PowerUpTimer")).startPowerUpTimer(powerUpTimer);
				}
			}		
		} else {
			// The time_ > 0 check skips hiding until at least one spin has finished.
			if (Time.realtimeSinceStartup - time_ > 0.5 && time_ > 0)
			{
				render.enabled = false;
				renderPtr.enabled = false;	
				bonusCamera.enabled = false;
			}	
		}
	}
	
	public void SetGoal(int _goal, Bonus bonus)
	{
		// The untimed overload zeroes the duration, so no PowerUpTimer is started.
		powerUpTimer = 0f;
		goal = _goal;
		prepared = false;
		stopped = false;
		_bonus = bonus;
		bonusCamera.enabled = true;
	}
	
	public void SetGoal(int _goal, float _powerUpTimer, Bonus bonus)
	{
		goal = _goal;
		powerUpTimer = _powerUpTimer;
		prepared = false;
		stopped = false;
		_bonus = bonus;
		bonusCamera.enabled = true;
	}
}
