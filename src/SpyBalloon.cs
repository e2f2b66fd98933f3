/*
 * A balloon target. On the player's first hit it reports the scene's mission type as complete,
 * starts slow motion and falls spinning until hidden. The slow motion is a chain of flags advanced
 * in Update on real time. activated lasts 1 s at half speed and _break lasts 0.1 s. activated2
 * takes about 1 s to ease time scale back to 1 and engine volume to 0.1. end stops the camera
 * effect and restores the saved engine clip.
 */
using UnityEngine;

public class SpyBalloon : MonoBehaviour
{
    int missionType;
    bool bCompleted;
    ParticleSystem ps;
    float speed, accel;

    public bool activated, activated2, end, _break;
    public float time;
    AudioClip clip;

    float lastTime;

    PoliceTrigger pt;

    void Start()
    {
        // The value passed to missionComplete: 5 in Miami, 2 in NY and LA.
        if (Application.loadedLevelName == "maiami_01")
            missionType = 5;
        else if (Application.loadedLevelName == "NY_01")
            missionType = 2;
        else if (Application.loadedLevelName == "LA_01")
            missionType = 2;


        pt = PoliceTrigger.Instance;
        bCompleted = false;

        ps = (ParticleSystem)GetComponentInChildren(typeof(ParticleSystem));
        ps.enableEmission = false;

        speed = 0.0f;
        accel = 10.0f;

        transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), -90.0f);
    }


    void Update()
    {
        if (bCompleted)
        {
            // Falls with an acceleration of 10 units per second squared and spins by speed degrees
            // each frame. Motion stops once y reaches -2.5.
            if (transform.position.y > -2.5f)
            {
                speed += accel * Time.deltaTime;

                Vector3 v = -Vector3.up * Time.deltaTime * speed;
                transform.Translate(v, Space.World);

                transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), speed);

                // Below y 1.0 the balloon hides its renderer and particles.
                if (transform.position.y < 1.0)
                {
                    OnBecameInvisible();
                }

            }
        }

        // The else-if chain runs one phase per frame. Each phase measures realtimeSinceStartup
        // because Time.timeScale is lowered during the effect.
        if (activated)
        {
            if (Time.realtimeSinceStartup - time > 1.0f)
            {
                activated = false;
                _break = true;
                time = Time.realtimeSinceStartup;
            }
        }
        else if (activated2)
        {
            ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume = Mathf.Lerp(((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume, 0.1f, 5.0f * (Time.realtimeSinceStartup - lastTime));
            // Both lerps use 5 times the real frame gap, so at 0.02 s each frame closes 10% of the
            // remaining difference.
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1.0f, 5.0f * (Time.realtimeSinceStartup - lastTime));

            if (Time.realtimeSinceStartup - time > 1.0f)
            {
                activated2 = false;
                end = true;
            }
        }
        else if (_break)
        {
            if (Time.realtimeSinceStartup - time > 0.1f)
            {
                _break = false;
                activated2 = true;
                time = Time.realtimeSinceStartup;
            }
        }
        else if (end)
        {
            ((HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera")).slowMoAnimEnd();

            // Clearing all four flags returns the balloon to idle, and the engine clip saved by
            // activate plays again at volume 0.1.
            activated = false;
            activated2 = false;
            _break = false;
            end = false;

            ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).clip = clip;
            ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume = 0.1f;
            ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).Play();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (((PlayerController)other.gameObject.GetComponent("PlayerController")) != null)
        {
            // bCompleted blocks later hits and also starts the fall in Update.
            if (bCompleted == false)
            {
                ((AudioSource)GetComponent("AudioSource")).Play();
                if (DataFile.Instance.Vibration)
                {
                    Handheld.Vibrate();
                }

                activate();

                bCompleted = true;
                ps.enableEmission = true;

                pt.missionComplete(missionType, 1.5f);
                tag = string.Empty;

                // Hides every renderer under objects tagged ptr whose direct parent is this
                // balloon.
                System.Collections.Generic.List<GameObject> ptrs = new System.Collections.Generic.List<GameObject>(GameObject.FindGameObjectsWithTag("ptr"));

                foreach (GameObject g in ptrs)
                {

                    if (g.transform.parent.gameObject == gameObject)
                    {
                        System.Collections.Generic.List<Renderer> ren = new System.Collections.Generic.List<Component>(g.GetComponentsInChildren(typeof(Renderer))).ConvertAll<Renderer>(c => { return (Renderer)c; });

                        foreach (Renderer r in ren)
                        {
                            r.enabled = false;
                        }
                    }
                }
            }
        }
    }

    void OnBecameVisible()
    {

    }

    void OnBecameInvisible()
    {
        if (bCompleted)
        {
            renderer.enabled = false;
            ps.enableEmission = false;
        }
    }

    void LateUpdate()
    {
        // Runs after each Update, so in the next Update realtimeSinceStartup - lastTime is the
        // unscaled time between frames.
        lastTime = Time.realtimeSinceStartup;
    }

    public void activate()
    {
        // The camera animation starts only when no phase is running; the engine clip is swapped
        // either way.
        if (!activated && !activated2 && !end && !_break)
            ((HeliCamera)GameObject.Find("Main Camera").GetComponent("HeliCamera")).slowMoAnim();

        // The current engine clip is stored so that the end phase can restore it.
        clip = ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).clip;
        ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).clip = (AudioClip)Resources.Load("HelicopterGame_helicopter_engine_02_slow_motion_loop");
        ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).volume = 0.7f;
        ((AudioSource)GameObject.Find("HelicopterSound").GetComponent("AudioSource")).Play();


        // Half-speed game time; the 1 s activated phase is counted in real time from here.
        Time.timeScale = 0.5f;
        time = Time.realtimeSinceStartup;
        activated = true;
    }

}
