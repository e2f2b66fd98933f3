/*
 * Drives a car along a graph of street nodes. Each frame it picks a random neighbour once the
 * current target is within 2.5 units, then steers toward that node and sets the rigidbody velocity
 * from its rotation and speed vector. It also plays its audio again after a random 5 to 100
 * seconds.
 */
using System;
using UnityEngine;

public class CarControllerDonuts : CarController
{
	private void Update()
	{
		if (!this.bIsActive || this.phys.isKinematic)
		{
			return;
		}
		this.playSoundTime -= Time.deltaTime;
		if (this.playSoundTime < 0f)
		{
			base.audio.Play();
			this.playSoundTime = UnityEngine.Random.Range(5f, 100f);
		}
		if (this.bReachedNode)
		{
			this.prevStreetNode = this.nextStreetNode;
			// A missing next node ends the route, so the car deactivates itself.
			if (this.prevStreetNode == null)
			{
				this.bIsActive = false;
				return;
			}
			this.nextStreetNode = (GameObject)((StreetNode)this.prevStreetNode.GetComponent("StreetNode")).neighbours[UnityEngine.Random.Range(0, ((StreetNode)this.prevStreetNode.GetComponent("StreetNode")).neighbours.Count)];
			this.bReachedNode = false;
		}
		if (Vector3.Distance(this.nextStreetNode.transform.position, base.transform.position) < 2.5f)
		{
			this.bReachedNode = true;
		}
		Quaternion rot = Quaternion.LookRotation(this.nextStreetNode.transform.position - base.transform.position, Vector3.up);
		// Turn rate scales with forward speed (vect.z), so a slow car turns slowly.
		this.phys.rotation = Quaternion.Lerp(base.transform.rotation, rot, Time.deltaTime * this.vect.z * SiSProperties.Instance.donutCarTurnMultiplier);
		this.accelerate();
		// Velocity runs along the new rotation.
		this.phys.velocity = this.phys.rotation * this.vect;
	}

	private void OnBecameInvisible()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
	}
}
