/*
 * Runs one reusable gem pickup: activatePoints launches it and arms an on-screen pick-up area,
 * pointsPickedUp collects it, and OnBecameInvisible pays out once the gem rises out of view.
 * Update follows the two flags. While the gem is pickable, Update keeps the area on the gem and
 * accepts joystick button 0. Once it is picked up, Update lifts it with growing speed and
 * emission. OnBecameInvisible clears both flags so that activatePoints can reuse the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrashPoints : MonoBehaviour 
{
    /// <summary>
    /// This is the singleton score keeper; OnBecameInvisible adds the gem's reward to its points
    /// and gems.
    /// </summary>
    private PoliceTrigger pt;
    public StreetSystem ss;
    public int currentWave;
    public bool pickedUp = false;
    public bool pickable = false;

    public GUITexture PickUpPointsArea;
    public GuiButton PickUpPointsButton;

    /// <summary>
    /// Climb speed while picked up. activatePoints resets it to 50 and Update adds 10 per second,
    /// so one second after pickup the gem rises at about 60 units per second.
    /// </summary>
    public float particleSpeed = 10;

    private List<SkinnedMeshRenderer> skins;
	private Animation crashPointsAnim;
    public const int POINT = 250;

    private AudioClip crashPointClip = new AudioClip();   
						
    void Start()
    {
        pt = PoliceTrigger.Instance;
        ss = (StreetSystem)GameObject.Find("GeneralStreetNet").GetComponent("StreetSystem");
        PickUpPointsArea = GameObject.Find("PickUpPoints").guiTexture;
        PickUpPointsButton = (GuiButton)GameObject.Find("PickUpPoints").GetComponent("GuiButton");
		
				
        crashPointsAnim = (Animation)GetComponent("Animation");
        List<Component> skinMeshedRenderers = new List<Component>(GetComponentsInChildren(typeof(SkinnedMeshRenderer)));
        skins = skinMeshedRenderers.ConvertAll(c => (SkinnedMeshRenderer)c);
        currentWave = pt.wavesCompleted;

		crashPointClip = (AudioClip)Resources.Load("02_collect_coins_sound_01");
    }

    void Update()
    {
        Vector3 screenPos = new Vector3();
        if (pickable)
        {
            // Keeps the 200x200 pixel area centred on the gem's screen position as it flies; for
            // example, a gem at screen (400, 300) gets an inset starting at (300, 200).
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            PickUpPointsArea.pixelInset = new Rect(screenPos.x - 100, screenPos.y - 100, 200, 200);
        }
        else if (pickedUp)
        {
            Vector3 vParticlePos = transform.position;
            particleSpeed += 10 * Time.deltaTime;
            vParticlePos.y += particleSpeed * Time.deltaTime;
            transform.position = vParticlePos;

            particleSystem.emissionRate += 10 * Time.deltaTime;
        }
        // Joystick button 0 collects the gem while it is pickable, once.
        if (pickable && Input.GetKey(KeyCode.Joystick1Button0))
        {
            pointsPickedUp();
        }
    }

    void OnTriggerEnter(Collider other)
    { }

    void OnBecameVisible()
    {
    }

    void OnBecameInvisible()
    {

        // Together, pickedUp and the still-enabled emission act as a once-only latch: emission is
        // turned off below, so a second invisibility event pays nothing.
        if (!pickedUp) return;
        if (!particleSystem.enableEmission) return;
        particleSystem.enableEmission = false;
        pt.points += pt.gemsCatchPoints * pt.multiplier;
		// Any fractional part of the gem product is dropped by the int cast.
		pt.gems+=(int)((SiSProperties.Instance.pointsAwarded.gemCatchCount)*(pt.gemsMultiplier * pt.multiplier));
        pickedUp = false;
        pickable = false;
        
    }

    public void activatePoints(Vector3 position, Quaternion rotation)
    {
        collider.enabled = true;

        Vector3 screenPos = new Vector3();
        particleSystem.enableEmission = false;       
		
			
        crashPointsAnim.Stop();
        foreach (SkinnedMeshRenderer sr in skins)
        {
            sr.enabled = true;
        }

        particleSpeed = 50;
        position.y += 3;
        transform.position = position;
        transform.rotation = rotation;
        transform.Rotate(new Vector3(0, 1, 0), 90);

        // The launch direction is the local position with z pushed 5 forward, normalised and
        // scaled to 15; for example, local position (0,0,0) gives velocity (0,0,15).
        Vector3 direction = transform.localPosition;
        direction.z += 5;
        direction.Normalize();
        transform.rigidbody.velocity = direction * 15;
        transform.rigidbody.angularVelocity = new Vector3(0, 5, 0);
        
        particleSystem.enableEmission = true;
        crashPointsAnim.Play();

        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        PickUpPointsArea.pixelInset = new Rect(screenPos.x - 100, screenPos.y - 100, 200, 200);
        PickUpPointsArea.enabled = true;
        // Hands the shared PickUpPoints button this object and the method name pointsPickedUp, so
        // the most recent activation replaces any earlier receiver.
        PickUpPointsButton.reciver = this.gameObject;
        PickUpPointsButton.message = "pointsPickedUp";
        pickable = true;


    }

    public void pointsPickedUp()
    {	
		GameObject.Find("CounterSound2").audio.volume = 0.4f;
		GameObject.Find("CounterSound2").audio.PlayOneShot(crashPointClip);
				
		collider.enabled = false;	
				
        GameObject.Find("PickUpPoints").guiTexture.enabled = false;
        List<Component> skinMeshedRenderers = new List<Component>(GetComponentsInChildren(typeof(SkinnedMeshRenderer)));
        List<SkinnedMeshRenderer> skins=skinMeshedRenderers.ConvertAll(c => (SkinnedMeshRenderer) c);
        foreach (SkinnedMeshRenderer sr in skins)
        {
            sr.enabled = false;
        }
        
        pickable = false;
        pickedUp = true;
    }
}
