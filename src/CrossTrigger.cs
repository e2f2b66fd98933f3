/*
 * Holds cars at one entry of a crossroad and lets them go again. When an ordinary car that has no
 * suspectInSight flag enters the trigger, it is stopped and stored in c. This happens unless the
 * parent SyncCrossTrigger's switcher points at this trigger. canGo restarts that car at a fresh
 * random speed and then releases every car in queue. Police, mission police and EnemiesController
 * cars pass through untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossTrigger : MonoBehaviour
{


    public SyncCrossTrigger manager;
	
	
	public int id;
	
	public float time = 1f;
	private float timer = 0f;

	public List<CarController> queue = new List<CarController>();
	private int carsCounter = 0;
	
	void OnTriggerEnter(Collider other)
	{
		if((PoliceCarController_Mission)other.gameObject.GetComponent("PoliceCarController_Mission") != null)
		{
			return;
		}
		
		if((PoliceCarController)other.gameObject.GetComponent("PoliceCarController") != null)
		{
			return;
		}
		
		if((EnemiesController)other.gameObject.GetComponent("EnemiesController") != null)
		{
			return;
		}
		
		CarController c = (CarController) other.gameObject.GetComponent("CarController");
		if(c != null)
		{
			if(c.suspectInSight)
			    return;
			
			// c is recorded before the switcher test, so a car that passes an open trigger is
			// still the one canGo later restarts.
			this.c = c;
			if(manager.switcher == 0)
			{
				c.crossTrigger = this;
				
				c.currentVelocity = 0f;
				c.vect.z = 0f;
				c.bOnCrossRoad = true;
				
				return;
			}
			else if(!manager.triggers[manager.switcher-1].Equals(this))
			{
								c.crossTrigger = this;
				
				c.currentVelocity = 0f;
				c.vect.z = 0f;
				c.bOnCrossRoad = true;
				
				return;
			}
		}
	}
	
	public void canGo()
	{
		if(c != null)
		{
			c.crossTrigger = null;
			c.currentVelocity = UnityEngine.Random.Range(c.minVelocity, c.maxVelocity);
			c.acceleration = UnityEngine.Random.Range(c.minAcceleration, c.maxAcceleration);
			c.bOnCrossRoad = false;
			letCarsGo(c);
			
			c = null;
		}
	}

	void  Start()
	{
        manager = (SyncCrossTrigger)gameObject.transform.parent.GetComponent("SyncCrossTrigger");
		
		// The collider starts disabled, so OnTriggerEnter does nothing until something else turns
		// it back on.
		collider.enabled = false;
	}	

	
	public void letCarsGo(CarController car)
	{
		foreach(CarController c in queue)
		{
			if(c != car)
			{
				c.crossTrigger = null;
				c.bOnCrossRoad = false;
				c.currentVelocity = car.currentVelocity;
				// Queued cars take the leader's speed and 3 less acceleration: 5 becomes 2, while
				// 3 becomes 0 and is lifted back to 3.
				c.acceleration = car.acceleration-3;
				
				if(c.acceleration <= 0)
					c.acceleration = 3;
			}
		}
		queue.Clear();
	}
	
	public void checkCarsVelocity(CarController c)
	{
		if(c.carPath == null)
			return;
		
		CarPath p = c.carPath;
		int curInd = p.cars.IndexOf(c);
		// Resetting here means each call starts with a 4-unit reach. Cars that match take the
		// speed of the car passed in.
		carsCounter = 0;
		for (int i = curInd+1; i < p.cars.Count; i++)
		{
			float dist = Vector3.Distance(p.cars[curInd].transform.position, p.cars[i].transform.position);
			// Each car that matches widens the reach for the next car of this call by 4 units: 4,
			// then 8, 12 and so on.
			if(dist < 4f * (carsCounter+1))
			{
				carsCounter++;
				p.cars[i].currentVelocity = p.cars[curInd].currentVelocity;
			}
		}
	}
	
	public CarController c = null;
	
	void OnBecameVisible()
	{
		
	}
	
	void OnBecameInvisible()
	{
	}
}
