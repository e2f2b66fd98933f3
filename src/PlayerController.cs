/*
 * Moves the helicopter's physics body on each fixed step from accelerometer or joystick input,
 * chosen by DataFile.ControlScheme (0 tilt, 1 uses joy, 2 uses joy2). Start finds the helicopter,
 * its controller, the radar and the camera, adds a gravity-free Rigidbody whose rotation is
 * frozen, and calibrates the accelerometer from the device's current tilt. FixedUpdate clamps h
 * and v, then runs one of three modes: coasting while cutInput is set, normal flight, or Tony
 * mode, which faces a target object and keeps its distance. Rocket collisions cost mission time
 * and can end the mission.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	
	public int accelModifier = 20;
	public int maxVelocity = 10;
	public int maxReverseVelocity = 10;
	
	public float rotateModifier = 1f;
	
	public float verticalSpeed = 15f;
	
	private GameObject copter;
	private HeliController heliCtrl;
	
	private HeliCamera cam;
	
	/// <summary>
	/// Local-space velocity, with z as forward speed; it is turned into world velocity by
	/// multiplying it with the body's rotation.
	/// </summary>
	private Vector3 vect = new Vector3();
	
	public float originalHeight;
	/// <summary>
	/// The altitude that heightControl steers toward; Start sets both fields to the starting y.
	/// </summary>
	public float currentHeight;
	
	private Quaternion deltaRotation;
	
	public float h; //from accelerometr
	public float v;//from accelerometr
	private float rotationValue;
	
	public bool setKinematic;
	
	public int scrOrientation = 1;
	
	private Vector3 accelCalibratedValue = Vector3.zero;
	
	public int controlScheme;
	
	private bool rotateRegulary = true;
	
	public float hMod = 4.5f;
	public float vMod = 6f;
	
	public Joystick joy;
	public Joystick joy2;
	public Joystick currentJoy;
	
	public MiniMap radar;
	public bool bPause;
	public bool bPause2;
	public bool canStart;
	/// <summary>
	/// Inverse of the rotation from a face-up reading (0,0,-1) to the calibration tilt, so tilts
	/// are measured relative to the pose held at Start.
	/// </summary>
	private Matrix4x4 calibrationMatrix;
	
	private bool bTonyMode;
	private GameObject tony;
	public bool cutInput = false;
	/// <summary>
	/// Stays false until the body has first settled into the allowed distance band around tony;
	/// until then it backs away when close.
	/// </summary>
	private bool tonyInitPos = false;
	
	private PoliceTrigger pt;
	
	// Use this for initialization
	void Start () {
		copter = GameObject.Find("Helicopter");
		heliCtrl = (HeliController)copter.GetComponent("HeliController");
		
		// radar must be assigned before SetUpControls, which calls radar.setRadarLocation for the
		// joystick schemes.
		radar = (MiniMap)heliCtrl.GetComponent("MiniMap");
		
		pt = PoliceTrigger.Instance;
		
		SetUpControls();
		
		cam = (HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera");
		
		gameObject.AddComponent("Rigidbody");
		this.rigidbody.isKinematic = false;// set to false when game start
		this.rigidbody.useGravity = false;
		// Freezing rotation stops collisions from spinning the body; turning happens only through
		// MoveRotation.
		this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		this.rigidbody.sleepVelocity = 0.0f;
		this.rigidbody.sleepAngularVelocity = 0.0f;
		
		originalHeight = currentHeight = this.transform.position.y;
		((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume = 0.1f;
		
		verticalSpeed = 15f;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		calibrate();
	}
	
	void FixedUpdate(){
		
		// While paused or not started the camera is still synced, but the body is not driven.
		if(bPause || !canStart) {
			cam.sync();
			return;
		}
		// A kinematic body is left alone unless setKinematic is set; with setKinematic set, the
		// step runs and the body is made kinematic again at the end.
		if(rigidbody != null && rigidbody.isKinematic && !setKinematic) {
			return;
		}
		
		if (DataFile.Instance.ControlScheme == 0) {
			h = getAccelerometer(Input.acceleration).x*1.22f;
			v = getAccelerometer(Input.acceleration).y*0.3f;
			// Example: a calibrated y of 0.5 becomes 0.15, and with a sensitivity factor of 2 it
			// reaches the 0.3 clamp below.
			v *= 1f+SiSProperties.Instance.accelMultiplier*DataFile.Instance.AccelSensitivity;
		} else {
			v = currentJoy.InputValue.y;
			h = currentJoy.InputValue.x;
		}		
		// Capping v at 0.3 limits forward speed, e.g. maxVelocity 10 gives a target of at most 3.
		if (v>0.3f) {
			v = 0.3f;
		} else if (v < -0.3f) {
			v = -0.3f;	
		}
		if (h > 1f) {
			h = 1f;
		} else if (h < -1f) {
			h = -1f;	
		}
		rotationValue = h;
		
		// Coasting turns at 60 degrees per second per unit of input instead of 360, and lets
		// forward speed decay; below 1, reverse speeds included, the motion is zeroed.
		if (cutInput) {
			deltaRotation = Quaternion.Euler(new Vector3(0, 1, 0) * 60 * rotateModifier * rotationValue * Time.fixedDeltaTime);
			this.rigidbody.MoveRotation(this.rigidbody.rotation * deltaRotation);
			this.vect.z = Mathf.Lerp(this.vect.z, 0f, accelModifier * Time.fixedDeltaTime);
			if (this.vect.z < 1f) {
				this.vect.x = 0f;
				this.vect.y = 0f;
				this.vect.z = 0f;
			}
			this.rigidbody.velocity = this.rigidbody.rotation * vect;
			
		} else {
			if (!bTonyMode) {
				// 360 × rotateModifier × h degrees per second, e.g. h 0.5 and modifier 1 give
				// 180°/s, 3.6° per 0.02 s step.
				deltaRotation = Quaternion.Euler(new Vector3(0, 1, 0) * 360 * rotateModifier * rotationValue * Time.fixedDeltaTime);
				if (bPause2) {
					this.vect.z = 0f;
				}

				float target = this.vect.z;
		
				// With v 0.3 and maxVelocity 10, a speed of 1 gets a target of 1 + 20 × 0.02 =
				// 1.4, and the Lerp with t 0.4 moves it to 1.16. With v 0, any positive speed
				// takes the second branch and slows down.
				if(this.vect.z <= maxVelocity*v){
					target = this.vect.z + accelModifier * Time.fixedDeltaTime;
				}else if(this.vect.z >= maxReverseVelocity*v){
					target = this.vect.z - accelModifier * Time.fixedDeltaTime;
				}
		
				this.rigidbody.MoveRotation(this.rigidbody.rotation * deltaRotation);
				//go forward
				if (!bPause2) {
					this.heightControl();
					this.vect.z = Mathf.Lerp(this.vect.z, target, accelModifier * Time.fixedDeltaTime);
				
					this.rigidbody.velocity = this.rigidbody.rotation * vect;
				}
			}  else {
				//change to tony mode
				// if tony is gone we need to turn off tony mode
				if (tony == null) {
					this.backToNormalMode();
				} else {
				
					vect.x = h*0.4f;
					vect.z = v*3f;
					
					if (vect.z>0.15f) {
						vect.z = 0.15f;	
					} else if (vect.z<-0.15f) {
						vect.z = -0.15f;	
					}
					if (vect.x>0.15f) {
						vect.x = 0.15f;	
					} else if (vect.x < -0.15f) {
						vect.x = -0.15f;	
					}
					
					// Looking at tony's position at the body's own height keeps the turn a pure
					// yaw.
					Vector3 tonyPos = new Vector3(tony.transform.position.x,this.transform.position.y,tony.transform.position.z);				
					transform.LookAt(tonyPos);					
					
					// Beyond 40.5 from the light, pulling back is refused; within 20.5, pushing
					// forward is refused, and before the first settle the body backs off at 0.1.
					if (Vector3.Distance(heliCtrl.light_.transform.position,tony.transform.position)>40.5f && v<0) {
						vect.z = 0f;
					} else {
						if (Vector3.Distance(heliCtrl.light_.transform.position,tony.transform.position)<20.5f && (v>-0f || !tonyInitPos)) {
							vect.z = 0f;
							if (!tonyInitPos) {
								vect.z = -0.1f;
							}
						
						} else {
							vect.z = v;
							if (!tonyInitPos) {
								tonyInitPos = true;
							}
						}
					}
					// Scaled by maxVelocity, e.g. v 0.3 and maxVelocity 10 give forward speed 3;
					// sideways speed is at most 0.15 × 10 = 1.5.
					rigidbody.velocity = this.rigidbody.rotation * vect*maxVelocity;
				}	

			}
		}
		
		cam.sync();
		if(setKinematic) {
			this.rigidbody.isKinematic = true;
		}
		
	}
	
	/// <summary>
	/// Within 1 unit of currentHeight nothing moves; otherwise the copter object and this transform
	/// step verticalSpeed × dt (0.3 at 15 and 0.02 s) toward it, bypassing the Rigidbody.
	/// </summary>
	private void heightControl() {
		if (Mathf.Abs(transform.position.y-currentHeight)<1f) {
			return;
		}
		if (transform.position.y > currentHeight) {
			copter.transform.position = new Vector3(transform.position.x, 
					(transform.position.y - Time.fixedDeltaTime*verticalSpeed), 
					transform.position.z);
			this.transform.position = copter.transform.position;
			return;
			
			
		} else if (transform.position.y < currentHeight) {
			
			copter.transform.position = new Vector3(transform.position.x, 
					(transform.position.y + Time.fixedDeltaTime*verticalSpeed), 
					transform.position.z);
			
			this.transform.position = copter.transform.position;
			return;
		}

	}
	
	/// <summary>
	/// With scheme 0, currentJoy is not assigned, and FixedUpdate then reads only the
	/// accelerometer; a scheme outside 0–2 changes nothing here.
	/// </summary>
	public void SetUpControls() {
		this.joy = GameObject.Find("Joystick").GetComponent<Joystick>();
		this.joy2 = GameObject.Find("Joystick2").GetComponent<Joystick>();
		
		if (DataFile.Instance.ControlScheme == 0) { //ACCEL
			joy.enabled = false;
			joy2.enabled = false;
			joy.guiTexture.enabled = false;
			joy2.guiTexture.enabled = false;
		} else if (DataFile.Instance.ControlScheme == 1) { //DUAL
			joy.enabled = true;
			joy.guiTexture.enabled = true;
			currentJoy = joy;
			joy2.enabled = false;
			joy2.guiTexture.enabled = false;
		} else if (DataFile.Instance.ControlScheme == 2) { //SINGLE
			joy2.enabled = true;
			joy2.guiTexture.enabled = true;
			currentJoy = joy2;
			joy.enabled = false;
			joy.guiTexture.enabled = false;
		}
		
		
		
		if (DataFile.Instance.ControlScheme == 1) { //DUAL
			radar.setRadarLocation();
			currentJoy = joy;
		} else if (DataFile.Instance.ControlScheme == 2) { //SINGLE
			radar.setRadarLocation();
			currentJoy = joy2;
		}
	}
	
	/// <summary>
	/// Base stats come from choppersData[model] or fixed fallbacks; upgrade level n adds
	/// chopperUpgrades[n-1], and 0 adds nothing. The projector angle is sightDistance × 35, e.g.
	/// 35° at distance 1.
	/// </summary>
	public void UpgradeHeli() {
		int model = DataFile.Instance.ChopperModel;
		int upgrade = DataFile.Instance.ChopperUpgrade;
		if (model < SiSProperties.Instance.choppersData.Count) {
			this.accelModifier = SiSProperties.Instance.choppersData[model].acceleration;
			this.maxVelocity = SiSProperties.Instance.choppersData[model].maxVelocity;
			this.maxReverseVelocity = SiSProperties.Instance.choppersData[model].maxReverseVelocity;
			this.rotateModifier = SiSProperties.Instance.choppersData[model].rotationSpeed;
		} else {
			this.accelModifier = 70;
			this.maxVelocity = 100;
			this.maxReverseVelocity = 120;
			this.rotateModifier = 0.5f;
		}

		if (upgrade > 0 && upgrade <= SiSProperties.Instance.chopperUpgrades.Count) {
			this.accelModifier += SiSProperties.Instance.chopperUpgrades[upgrade-1].acceleration;
			this.maxVelocity += SiSProperties.Instance.chopperUpgrades[upgrade-1].maxVelocity;
			this.maxReverseVelocity += SiSProperties.Instance.chopperUpgrades[upgrade-1].maxReverseVelocity;
			this.rotateModifier += SiSProperties.Instance.chopperUpgrades[upgrade-1].rotationSpeed;
		}
		
		if (SiSProperties.Instance.adjustProjectorSize) {
			float sightDistance = 1f;
			if (DataFile.Instance.ChopperModel < SiSProperties.Instance.choppersData.Count) {
				sightDistance = SiSProperties.Instance.choppersData[DataFile.Instance.ChopperModel].sightProperties.sightCatchDistance;
			}
			if (DataFile.Instance.SightUpgrade > 0 && DataFile.Instance.SightUpgrade <= SiSProperties.Instance.sightDistanceLevels.Count) {
				sightDistance += SiSProperties.Instance.sightDistanceLevels[DataFile.Instance.SightUpgrade-1].sightCatchDistance;
			}
			heliCtrl.light_.GetComponent<Projector>().fieldOfView = sightDistance * 35f;
		}
	}
	
	private void calibrate() {
		// The y offset is added or subtracted depending on the sign of z, i.e. which way the
		// screen faces.
		Vector3 calibrationVector = Input.acceleration;
		if (Input.acceleration.z < 0) {
			calibrationVector.y -= SiSProperties.Instance.accelYOffset;
		} else {
			calibrationVector.y += SiSProperties.Instance.accelYOffset;
		}
		
		Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f), calibrationVector);
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, new Vector3(1.0f, 1.0f, 1.0f));
		calibrationMatrix = matrix.inverse;
	}
	
	private Vector3 getAccelerometer(Vector3 accelerator){
		Vector3 accel = calibrationMatrix.MultiplyVector(accelerator);
		return accel;
	}
	
	/// <summary>
	/// Enters Tony mode with the last camera set and moves CameraLookingPoint to that set's Zpos
	/// plus 3.
	/// </summary>
	public void changeInput(GameObject go) {
		this.tony = go;
		bTonyMode = true;
		cam.setCam(cam.camSets.Count-1);
		GameObject.Find("CameraLookingPoint").transform.localPosition = new Vector3(
			GameObject.Find("CameraLookingPoint").transform.localPosition.x,
			GameObject.Find("CameraLookingPoint").transform.localPosition.y,
			cam.camSets[cam.camSets.Count-1].Zpos+3f);
	}
	
	public void backToNormalMode() {
		// Only leaving Tony mode gives the camera back; a later call (a late rocket hit) keeps it.
		if (bTonyMode) {
			cam.setCam(cam.prevCamSet);
		}
		bTonyMode = false;
		tony = null;
		this.heliCtrl.resetProj();
		v = 0f;
		h = 0f;
		// heliCtrl takes this body's x, z and rotation but keeps its own height, and all motion is
		// cleared.
		Vector3 pos = new Vector3(this.transform.position.x, heliCtrl.transform.position.y, this.transform.position.z);
		heliCtrl.transform.position = pos;
		heliCtrl.transform.rotation = this.transform.rotation;
		vect.z = 0f;
		vect.y = 0f;
		vect.x = 0f;
		tonyInitPos = false;
	}	
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.GetComponent<Rocket>()!=null) {
			// Random.Range with ints excludes 2, so each clip is picked half the time.
			if (Random.Range(0,2)==0) {
				audio.PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_1"));
			} else {
				audio.PlayOneShot((AudioClip)Resources.Load("Samples/trafienie_rakieta_2"));
			}
			if (DataFile.Instance.Vibration) {
				Handheld.Vibrate();
			}
			GameObject goFire = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"),collision.contacts[0].point,new Quaternion());
			ParticleSystem explosion = (ParticleSystem)goFire.GetComponent("ParticleSystem");
			explosion.startSize *= 10f;
			pt.missionObjects.Add(goFire);
			
			
			// Each hit costs 3 seconds while more than 5 remain, e.g. 6 becomes 3, and the next
			// hit ends the mission.
			if (pt.worldTime>5f) {
				pt.worldTime -= 3f;
				pt.missionPenaltyTime += 3f;
				HUDElements.Instance.SetTime(pt.worldTime);
			} else {
				this.backToNormalMode();
				pt.worldTime = 0f;
				HUDElements.Instance.SetTime(0f);
				pt.missionEnd(0.3f);
			}
			Destroy(collision.gameObject);
			
		} else if (collision.gameObject.GetComponent<SpyBalloon>() != null) {
			// Balloon hits leave a smaller fire and do not destroy the balloon.
			GameObject goFire = (GameObject)Instantiate(Resources.Load("MissionPrefabs/Tony/Fire"),collision.contacts[0].point,new Quaternion());
			ParticleSystem explosion = (ParticleSystem)goFire.GetComponent("ParticleSystem");
			explosion.startSize *= 5f;
			pt.missionObjects.Add(goFire);
		}
		
	}
}
