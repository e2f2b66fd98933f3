/*
 * Enemy that, once a PoliceTrigger collider enters its trigger, turns toward the player and fires
 * volleys of three rockets. This continues until _OnTriggerExit or CompleteMission clears the
 * in-sight flag. Entry hands this object to the helicopter and player controllers, sets a police
 * car moving and hides the renderers under child objects tagged "ptr"; exit reverses this. Update
 * alternates between an aiming phase, which counts time against a random interval, and a one-frame
 * firing phase. _OnTriggerExit is not a Unity message name, so it runs only when other code calls
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TonyMontanaController : MonoBehaviour {
	private int missionID = 10;
	public float energy;
	public float heliEnergy;
	public float damage;
	bool bIsInSight;
	PlayerController pc;
	HeliController hc;
	float timer;
	bool bIsShooting;
	float interval;
	bool bInit;
	PoliceCarController_Mission police;
	// Use this for initialization
	void Start () {
		bIsInSight = false;
		pc = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");
		hc = (HeliController)GameObject.Find("Helicopter").GetComponent("HeliController");
		timer = 0;
		bIsShooting = false;
		bInit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(bIsInSight) {
			// On the first frame in sight, the hidden police car is retagged so that later lookups
			// by "policeCars" find it. bInit keeps this to once per instance.
			if(!bInit) {
				GameObject hideCar = GameObject.FindGameObjectWithTag("policeCarsHide");
				if(hideCar != null) 
					hideCar.tag = "policeCars";
				bInit = true;
			}
			if(bIsShooting) {
				Vector3 playerPos = pc.transform.position;
				// Shots aim 3.85 units above the player's pivot.
				playerPos.y += 3.85f;
				transform.LookAt(playerPos);
				GameObject FireObj = new GameObject();
				FireObj.transform.position = transform.position;
				FireObj.transform.Translate(transform.forward * 2f,Space.World);
				FireObj.transform.Translate(transform.up * 2f,Space.World);
				// The integer range gives 30 to 59. For example, with 40 the rockets leave at 0,
				// +40 and then -40 degrees of yaw, because the second turn of -80 swings from +40
				// to -40.
				int angle = Random.Range(30,60);
				Instantiate(Resources.Load("MissionPrefabs/Tony/RocketObjTony"),FireObj.transform.position,transform.rotation);
				transform.Rotate(new Vector3(0,1,0),angle);  //rotate+
				Instantiate(Resources.Load("MissionPrefabs/Tony/RocketObjTony"),FireObj.transform.position,transform.rotation);
				transform.Rotate(new Vector3(0,1,0),-2*angle);  //rotate-
				Instantiate(Resources.Load("MissionPrefabs/Tony/RocketObjTony"),FireObj.transform.position,transform.rotation);
				transform.LookAt(playerPos);
				Destroy(FireObj);
				bIsShooting = false;				
				timer = 0f;
				// Before the first volley, interval is 0, so the first firing frame comes right
				// after one aiming frame.
				interval = Random.Range(0.5f,1.2f);
			}
			else {
				Quaternion lookRotation = Quaternion.LookRotation(pc.transform.position - transform.position, Vector3.up);
				if(timer>interval) {
					bIsShooting = true;
				}
				else {
					// Eases toward the player at a rate of five times the frame time.
					transform.rotation = Quaternion.Slerp(transform.rotation,lookRotation,Time.deltaTime*5);
					timer += Time.deltaTime;
				}
			}
		}     
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.GetComponent<PoliceTrigger>() != null) {
			bIsInSight = true;
			hc.setTony(gameObject);
			pc.changeInput(gameObject);
			other.enabled = false;
			// A car tagged "policeCars" is used first; otherwise the one tagged "policeCarsHide"
			// is used.
			if(police == null && GameObject.FindGameObjectWithTag("policeCars")!=null)
				police = (PoliceCarController_Mission)GameObject.FindGameObjectWithTag("policeCars").GetComponent("PoliceCarController_Mission");
			if(police == null) {
				police = (PoliceCarController_Mission)GameObject.FindGameObjectWithTag("policeCarsHide").GetComponent("PoliceCarController_Mission");
			}
			police.currentVelocity = 5.0f;
			
			List<GameObject> tmpPtrObjs = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
			
			foreach(GameObject ptrObj in tmpPtrObjs)
			{
				// Only "ptr" objects whose parent is this enemy are hidden.
				if(ptrObj.transform.parent.gameObject == gameObject)
				{
					List<Renderer> tmpRenderers = new List<Component>(ptrObj.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c=>(Renderer)c);
					
					foreach(Renderer tmpRenderer in tmpRenderers)
					{
						tmpRenderer.enabled = false;
					}
				}
			}
			
		}
	}
	
	public void _OnTriggerExit(Collider other){
		if(other.gameObject.GetComponent<PoliceTrigger>() != null) {
			bIsInSight = false;
			bIsShooting = false;
			pc.backToNormalMode();
			timer = 0f;
			if(police != null)
				police.currentVelocity = 0f;
			
			List<GameObject> tmpPtrObjs = new List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));
			
			foreach(GameObject ptrObj in tmpPtrObjs)
			{
				if(ptrObj.transform.parent.gameObject == gameObject)
				{
					List<Renderer> tmpRenderers = new List<Component>(ptrObj.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c=>(Renderer)c);
					
					foreach(Renderer tmpRenderer in tmpRenderers)
					{
						tmpRenderer.enabled = true;
					}
				}
			}
		}
	}
	
	public void CompleteMission(){
		pc.backToNormalMode();
		bIsInSight = false;
		// Turns the PoliceTrigger collider back on, so the encounter can be triggered again.
		PoliceTrigger.Instance.collider.enabled = true;
		PoliceTrigger.Instance.missionComplete(missionID,0.3f);
	}
}
