/*
 * Follows a target from behind and above, with damped yaw, height and distance, using three preset
 * camera sets plus timed zoom effects. Start builds the presets. sync does a one-time setup,
 * places the camera each call with fixedDeltaTime damping, and runs two deltaTime countdowns that
 * undo the offsets applied by setTempHeight and setTempHeightLow. slowMoAnim and slowMoAnimEnd
 * apply and reverse a similar offset on demand. changeCamSet and setCam switch presets, moving the
 * CameraLookingPoint and the main camera's field of view. The effects shift the shared height and
 * damping fields by fixed amounts, so every start needs its matching end to return to the preset
 * values.
 */
using UnityEngine;
using P31RestKit;

public class HeliCamera : MonoBehaviour
{

    public Transform target;
    public Transform tempTarget;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public float accelModifier = 2.0f;
    /// <summary>
    /// Smoothed distance behind the target. Each sync eases it toward distance, so preset changes
    /// and zooms glide instead of jumping.
    /// </summary>
    public float currentDist;
    /// <summary>
    /// Countdown for the setTempHeight effect; sync reverses the effect once the countdown drops
    /// below zero.
    /// </summary>
    private float timer;
    private bool timerActive;
    /// <summary>
    /// Countdown for the setTempHeightLow effect, handled the same way.
    /// </summary>
    private float timerLow;
    private bool timerActiveLow;
    /// <summary>
    /// Index into camSets. changeCamSet persists it under the "CamSet" PlayerPrefs key.
    /// </summary>
    public int currentCamSet;
    public int prevCamSet;
    public bool isInitialized = false;
    public bool cameraAction = false;
    /// <summary>
    /// Lets slowMoAnimEnd undo what slowMoAnim applied, and only once.
    /// </summary>
    private bool slowmoPlayed = false;
    public System.Collections.Generic.List<CamSet> camSets = new System.Collections.Generic.List<CamSet>();

    public PlayerController pc;

    void Start()
    {
        pc = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");

        // Preset 0 sits farthest back (16) and lowest (23). Preset 2 is closest (7) and has the
        // widest field of view (74).
        CamSet cam1 = new CamSet();
        cam1.distance = 16.0f;
        cam1.height = 23.0f;
        cam1.FOV = 65.0f;
        cam1.Zpos = 9.0f;
        camSets.Add(cam1);

        CamSet cam2 = new CamSet();
        cam2.distance = 12.0f;
        cam2.height = 28.0f;
        cam2.FOV = 68.0f;
        cam2.Zpos = 9.0f;
        camSets.Add(cam2);

        CamSet cam3 = new CamSet();
        cam3.distance = 7.0f;
        cam3.height = 27.0f;
        cam3.FOV = 74.0f;
        cam3.Zpos = 9.0f;
        camSets.Add(cam3);

    }

    public void sync()
    {
        if (!isInitialized)
        {
            // The first call measures the real distance, so easing starts from where the camera
            // actually stands.
            currentDist = Vector3.Distance(transform.position, target.transform.position);
            isInitialized = true;
            // The grayscale effect follows DataFile.Instance.AC_130, and is set once on the first
            // call.
            if (DataFile.Instance.AC_130)
            {
                GrayscaleEffect gs = (GrayscaleEffect)GetComponent(typeof(GrayscaleEffect));
                gs.enabled = true;
            }
            else
            {
                GrayscaleEffect gs = (GrayscaleEffect)GetComponent(typeof(GrayscaleEffect));
                gs.enabled = false;
            }
        }

        if (!target)
            return;


        // Calculate the current rotation angles
        var wantedRotationAngle = target.eulerAngles.y;
        var wantedHeight = target.position.y + height;

        var currentRotationAngle = transform.eulerAngles.y;
        var currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.fixedDeltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.fixedDeltaTime);

        // Convert the angle into a rotation
        var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.position;

        // Closes 2.5 × fixedDeltaTime of the gap per call. With a 0.02 step that is 5%, so easing
        // from 16 toward 1 gives 15.25 after one call.
        currentDist = Mathf.Lerp(currentDist, distance, 2.5f * Time.fixedDeltaTime);

        transform.position -= currentRotation * Vector3.forward * currentDist;

        // Set the height of the camera
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        // Always look at the target	



        transform.LookAt(target);

        // When the countdown passes zero, this block reverses setTempHeight: the damping deltas
        // are undone, distance returns to the preset, and the time scale goes back to 1.
        if (timerActive)
        {
            if (timer >= 0)
            {
                this.timer -= Time.deltaTime;
            }
            else
            {
                    GameObject.Find("CameraLookingPoint").transform.localPosition = new Vector3(GameObject.Find("CameraLookingPoint").transform.localPosition.x,
                        GameObject.Find("CameraLookingPoint").transform.localPosition.y, camSets[currentCamSet].Zpos);

                    heightDamping -= 2.5f;
                    rotationDamping += 2.0f;

                    distance = camSets[currentCamSet].distance;
                    // Subtracting the negative offset adds back 5.5 for presets 0 and 1, or 7.5
                    // for preset 2.
                    height = height -(currentCamSet < 2 ? -5.5f : -7.5f);

                    timerActive = false;
                    Time.timeScale = 1f;
            }
        }

        if (timerActiveLow)
        {
            if (timerLow >= 0)
            {
                this.timerLow -= Time.deltaTime;
            }
            else
            {
                // Undoes setTempHeightLow's offsets after its 1 s countdown.
                heightDamping += 0.5f;
                height = height + 3f;

                timerActiveLow = false;
            }
        }
    }

    /// <summary>
    /// Starts a 0.8 s slow-motion zoom. Calling it again before the timer runs out only restarts
    /// the timer, as the end reverses the deltas once.
    /// </summary>
    public void setTempHeight(float newHeight, Transform t)
    {
        if (timerActive) { timer = 0.8f; return; }
        Time.timeScale = 0.9f;
        heightDamping += 2.5f;
        rotationDamping -= 2.0f;

        // A distance of 1 pulls the camera nearly over the target, and sync eases currentDist
        // toward it.
        distance = 1f;

        // For example, preset 1 at height 28 drops to 22.5 for the duration.
        height = height + (currentCamSet < 2 ? -5.5f : -7.5f);

        timer = 0.8f;
        timerActive = true;

        cameraAction = true;
    }

    /// <summary>
    /// Lowers the camera by 3 and softens height damping by 0.5. sync reverses both after timerLow,
    /// 1 s of deltaTime, runs out.
    /// </summary>
    public void setTempHeightLow(float newHeight)
    {
        heightDamping -= 0.5f;
        height = height - 3f;

        timerLow = 1.0f;
        timerActiveLow = true;
    }

    /// <summary>
    /// Applies a zoom like setTempHeight but with no timer; it stays in place until slowMoAnimEnd
    /// is called.
    /// </summary>
    public void slowMoAnim()
    {
        heightDamping += 0.5f;
        rotationDamping -= 2.0f;

        height -= 5.5f;
        distance = 1.0f;

        slowmoPlayed = true;
    }

    public void slowMoAnimEnd()
    {
        if (!slowmoPlayed)
            return;

        heightDamping -= 0.5f;
        rotationDamping += 2.0f;

        height += 5.5f;
        // Distance returns to the current preset, and setCam then reapplies that preset's height,
        // field of view and look point. Because setCam receives the same index, prevCamSet ends up
        // equal to currentCamSet.
        distance = camSets[currentCamSet].distance;

        setCam(currentCamSet);

        Time.timeScale = 1f;

        slowmoPlayed = false;
    }

    public void changeCamSet()
    {
        // The index is incremented before the modulo, so with three sets it goes 0, 1, 2, then
        // wraps from 3 % 3 to 0.
        currentCamSet = ++currentCamSet % camSets.Count;

        distance = camSets[currentCamSet].distance;
        height = camSets[currentCamSet].height;

        GameObject.Find("CameraLookingPoint").transform.localPosition = new Vector3(GameObject.Find("CameraLookingPoint").transform.localPosition.x,
                        GameObject.Find("CameraLookingPoint").transform.localPosition.y, camSets[currentCamSet].Zpos);

        GameObject mc = GameObject.Find("Main Camera");
        mc.camera.fieldOfView = camSets[currentCamSet].FOV;

        PlayerPrefs.SetInt("CamSet", currentCamSet);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Applies preset camIdx without saving it; camIdx must lie within camSets. prevCamSet keeps
    /// the index that was active before the call.
    /// </summary>
    public void setCam(int camIdx)
    {
        distance = camSets[camIdx].distance;
        height = camSets[camIdx].height;

        GameObject.Find("CameraLookingPoint").transform.localPosition = new Vector3(GameObject.Find("CameraLookingPoint").transform.localPosition.x,
                       GameObject.Find("CameraLookingPoint").transform.localPosition.y, camSets[camIdx].Zpos);

        GameObject mc = GameObject.Find("Main Camera");
        mc.camera.fieldOfView = camSets[camIdx].FOV;

        prevCamSet = currentCamSet;
        currentCamSet = camIdx;
    }
}
