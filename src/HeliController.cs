/*
 * Moves the helicopter's searchlight rig with the player's helicopter and keeps its light on the
 * mission target being tracked. Each Update copies the copter's horizontal position and rotation
 * to the rig and projector, then tilts the rig from the player's h and v inputs. It then takes the
 * first non-null target among thief, tony, yacht and drugSmuggler, in that order, and aims the
 * light at it while it is within range. The set methods choose a target, lower the light and
 * disable the PoliceTrigger collider. When the target leaves range, Update re-enables the
 * collider, calls the target's exit handler, and resetProj clears every target and restores the
 * light.
 */
using UnityEngine;

public class HeliController : MonoBehaviour
{

    /// <summary>
    /// Tilt inputs taken from the player controller. With both modifiers at 1, Lerp returns pc.h
    /// and pc.v unchanged.
    /// </summary>
    float x, y;
    GameObject copter;
    PlayerController pc;

    public GameObject projector;
    public GameObject thief;
    public GameObject tony;
    public GameObject yacht;
    public GameObject drugSmuggler;
    public GameObject light_;
    public Quaternion startRot;
    public Quaternion rotFrom;
    private PoliceTrigger pt;
    /// <summary>
    /// True while a target is tracked and the light is lowered; each set method resets first when
    /// it is already true.
    /// </summary>
    public bool setProj = false;
    /// <summary>
    /// World height read in Start; the projector is held at this height every frame.
    /// </summary>
    public float hProjector;
    public float rotateModifierH = 1.0f;
    public float rotateModifierV = 1.0f;
    /// <summary>
    /// Base reach of the light. Each target type adds its own margin to it in Update.
    /// </summary>
    public float lightRange;
    public float offset;
    /// <summary>
    /// The light's local height at Start. Tracking lowers the light 2 below it, and resetProj
    /// restores it.
    /// </summary>
    private float hBlop;


    // Use this for initialization
    void Start()
    {
        // A model index outside choppersData leaves lightRange at its serialized value.
        if (DataFile.Instance.ChopperModel < SiSProperties.Instance.choppersData.Count)
        {
            lightRange = SiSProperties.Instance.choppersData[DataFile.Instance.ChopperModel].sightProperties.sightDistance;
        }
        
        // SightUpgrade counts from 1: level 1 adds sightDistanceLevels[0], and level 0 adds
        // nothing.
        if (DataFile.Instance.SightUpgrade > 0 && DataFile.Instance.SightUpgrade <= SiSProperties.Instance.sightDistanceLevels.Count)
        {
            lightRange += SiSProperties.Instance.sightDistanceLevels[DataFile.Instance.SightUpgrade - 1].sightDistance;
        }

        copter = GameObject.Find("HeliControl");
        pc = (PlayerController)copter.GetComponent("PlayerController");
        projector = GameObject.Find("Projector");
        light_ = GameObject.Find("Blob Light Projector");
        hProjector = light_.transform.position.y;
        startRot = light_.transform.localRotation;
        pt = PoliceTrigger.Instance;
        hBlop = light_.transform.localPosition.y;
    }

    // Update is called once per frame
    public void Update()
    {

        // Looks the light up again if the reference has been lost.
        if (light_ == null)
        {
            light_ = GameObject.Find("Blob Light Projector");
        }

        x = Mathf.Lerp(x, pc.h, rotateModifierH);
        y = Mathf.Lerp(y, pc.v, rotateModifierV);
        Vector3 pozitie;

        // The rig follows the copter in x and z but keeps its own height; the projector takes
        // hProjector instead.
        pozitie = new Vector3(copter.transform.position.x, transform.position.y, copter.transform.position.z);
        transform.position = pozitie;
        pozitie.y = hProjector;

        projector.transform.position = pozitie;

        projector.transform.rotation = copter.transform.rotation;
        transform.rotation = copter.transform.rotation;


        // Roll is 80 degrees and pitch 60 degrees per unit of input, so an h of 0.5 rolls the rig
        // 40 degrees.
        transform.Rotate(new Vector3(0, 0, 1), 80 * -x); //80
        transform.Rotate(new Vector3(1, 0, 0), 60 * y); //60

        if (thief != null)
        {
            // A target assigned directly, without its set method, gets the light lowered and the
            // collider disabled here on its first frame.
            if (!setProj)
            {
                Vector3 lightpoz = light_.transform.localPosition;
                lightpoz.y = hBlop - 2.0f;
                light_.transform.localPosition = lightpoz;
                setProj = true;
                // With the trigger off, contacts stop firing while the light is locked on, and
                // losing the target is judged only by distance.
                pt.collider.enabled = false;
            }
            // The thief's margin is the inspector-set offset.
            if (Vector3.Distance(light_.transform.position, thief.transform.position) < lightRange + offset)
            {
                light_.transform.LookAt(thief.transform.position);
            }
            else
            {
                pt.collider.enabled = true;
                // The thief's exit goes through PoliceTrigger's own handler with the thief's
                // collider. The other targets instead receive pt.collider in their own handlers.
                pt._OnTriggerExit(thief.collider);
                resetProj();
            }
        }
        else if (tony != null)
        {
            if (!setProj)
            {
                Vector3 lightpoz = light_.transform.localPosition;
                lightpoz.y = hBlop - 2.0f;
                light_.transform.localPosition = lightpoz;
                setProj = true;
                pt.collider.enabled = false;
            }

            // On level "LA_01" Tony's margin is 20; on any other level it is 25.
            if (Application.loadedLevelName != "LA_01")
            {
                if (Vector3.Distance(light_.transform.position, tony.transform.position) < lightRange + 25)
                {
                    light_.transform.LookAt(tony.transform.position);
                }
                else
                {
                    pt.collider.enabled = true;
                    ((TonyMontanaController)tony.GetComponent("TonyMontanaController"))._OnTriggerExit(pt.collider);
                    resetProj();
                }
            }
            else
            {
                if (Vector3.Distance(light_.transform.position, tony.transform.position) < lightRange + 20)
                {
                    light_.transform.LookAt(tony.transform.position);
                }
                else
                {
                    pt.collider.enabled = true;
                    ((TonyMontanaController)tony.GetComponent("TonyMontanaController"))._OnTriggerExit(pt.collider);
                    resetProj();
                }
            }
        }
        else if (yacht != null)
        {
            if (!setProj)
            {
                Vector3 lightpoz = light_.transform.localPosition;
                lightpoz.y = hBlop - 2.0f;
                light_.transform.localPosition = lightpoz;
                setProj = true;
                pt.collider.enabled = false;
            }
            // The yacht's margin is 10.
            if (Vector3.Distance(light_.transform.position, yacht.transform.position) < lightRange + 10.0f)
            {
                light_.transform.LookAt(yacht.transform.position);
            }
            else
            {
                pt.collider.enabled = true;
                ((Yacht)yacht.GetComponent("Yacht"))._OnTriggerExit(pt.collider);
                resetProj();
            }
        }
        else if (drugSmuggler != null)
        {
            if (!setProj)
            {
                Vector3 lightpoz = light_.transform.localPosition;
                lightpoz.y = hBlop - 2.0f;
                light_.transform.localPosition = lightpoz;
                setProj = true;
                pt.collider.enabled = false;
            }
            // The drug smuggler's margin is 3.5, the tightest of the four.
            if (Vector3.Distance(light_.transform.position, drugSmuggler.transform.position) < lightRange + 3.5f)
            {
                light_.transform.LookAt(drugSmuggler.transform.position);
            }
            else
            {
                pt.collider.enabled = true;
                ((DrugSmuglerrs)drugSmuggler.GetComponent("DrugSmuglerrs"))._OnTriggerExit(pt.collider);
                resetProj();
            }
        }

    }

    /// <summary>
    /// Clears all four targets, not only the one lost, and restores the light's height and starting
    /// rotation. rotFrom keeps the rotation the light had just before. The collider is not
    /// re-enabled here; Update does that before calling.
    /// </summary>
    public void resetProj()
    {
        thief = null;
        tony = null;
        yacht = null;
        drugSmuggler = null;
        setProj = false;
        Vector3 lightpoz = light_.transform.localPosition;
        lightpoz.y = hBlop;
        light_.transform.localPosition = lightpoz;
        rotFrom = light_.transform.localRotation;
        light_.transform.localRotation = startRot;
    }


    /// <summary>
    /// Replaces any tracked target, then lowers the light and disables the trigger, after which
    /// Update's range check takes over. DrugSmuglerrs calls this on a police-trigger contact.
    /// </summary>
    public void setDrug(GameObject go)
    {
        if (setProj)
        {
            resetProj();
        }
        drugSmuggler = go;
        Vector3 lightpoz = light_.transform.localPosition;
        lightpoz.y = hBlop - 2.0f;
        light_.transform.localPosition = lightpoz;
        setProj = true;
        pt.collider.enabled = false;
    }

    /// <summary>
    /// Same sequence as setDrug. Yacht assigns the field before calling, so the resetProj step may
    /// clear it before it is set again.
    /// </summary>
    public void setYacht(GameObject go)
    {
        if (setProj)
        {
            resetProj();
        }
        yacht = go;
        Vector3 lightpoz = light_.transform.localPosition;
        lightpoz.y = hBlop - 2.0f;
        light_.transform.localPosition = lightpoz;
        setProj = true;
        pt.collider.enabled = false;

    }

    /// <summary>
    /// Same sequence as setDrug, for Tony, whose range margin depends on the loaded level.
    /// </summary>
    public void setTony(GameObject go)
    {
        if (setProj)
        {
            resetProj();
        }
        tony = go;
        Vector3 lightpoz = light_.transform.localPosition;
        lightpoz.y = hBlop - 2.0f;
        light_.transform.localPosition = lightpoz;
        setProj = true;
        pt.collider.enabled = false;

    }

    /// <summary>
    /// Same sequence as setDrug, for the thief, which Update checks first.
    /// </summary>
    public void setThief(GameObject go)
    {
        if (setProj)
        {
            resetProj();
        }
        thief = go;
        Vector3 lightpoz = light_.transform.localPosition;
        lightpoz.y = hBlop - 2.0f;
        light_.transform.localPosition = lightpoz;
        setProj = true;
        pt.collider.enabled = false;

    }
}
