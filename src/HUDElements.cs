/*
 * Drives the in-game HUD labels, the timed bonus and multiplier indicators, and the wave-completed
 * banner. PoliceTrigger gets a reference in Start, and its bPause flag is read every frame. While
 * unpaused, Update counts both timers down, refreshes their sliders every updateInterval, and
 * hides each indicator once its timer runs out, resetting the game multiplier to 1 at that point.
 * When play resumes after a pause, the current bonus and multiplier are redrawn without resetting
 * their timers. StartBonus does nothing until ShowStartHUD clears the hidden flag, and HideHUD
 * sets it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDElements : MonoBehaviour
{
    /// <summary>
    /// Order matters: StartBonus reads bonusExplanations at (int)type - 1, so Time5 uses entry 0
    /// and Rotation entry 8; NONE has no explanation and no sprite.
    /// </summary>
    public enum BonusType { NONE, Time5, Points5000, Zonk, Speed25, Points1000, Time10, SlowSuspects, Speed50, Rotation };
    public enum MultiplierType { NONE, Multi2, Multi4, Multi6, Multi8 };

    //buttons
    public GameObject calibrate, pauseGame, changeCamera;

    public GameObject waveCompleted;
    public TweenPosition waveCompletedTween;

    public GameObject timeObject;
    public UILabel timeText;
    public UILabel points;
    public UILabel suspects;
    public UILabel waves;

    public UILabel bonusMessage;
    public UISlider bonusSlider;
    public UIFilledSprite bonusSprite;
    public UISlider multiplierSlider;
    public UIFilledSprite multiplierSprite;

    public string pointsText = "Points: [9fc3ff]";
    public string suspectText = "Suspect: [9fc3ff]";
    public string waveText = "Wave: [9fc3ff]";
    public string timeColor = "[9fc3ff]";
    public string timeLowColor = "[ff0000]";
    public string bonusMsgColor = "[9fc3ff]";

    public float bonusTime = 10;
    private BonusType currentBonus = BonusType.NONE;
    private Dictionary<BonusType, string> bonusToSprite = new Dictionary<BonusType, string>();

    public float multiplierTime = 30;
    private MultiplierType currentMultiplier = MultiplierType.NONE;
    private Dictionary<MultiplierType, string> multiplierToSprite = new Dictionary<MultiplierType, string>();

    private bool paused = false;
    /// <summary>
    /// Holds float.MaxValue until SetTime first runs in normal mode; LastTimeUpdate returns it.
    /// </summary>
    private float lastTime = float.MaxValue;
    /// <summary>
    /// Set when a bonus is started with time 0; such a bonus has no countdown and Update never
    /// hides it.
    /// </summary>
    private bool allTimeBonus = false;
    private bool multiStart = false;
    private bool bonusStart = false;

    public List<string> bonusExplanations = new List<string>();

    public float updateInterval = 0.5f;
    /// <summary>
    /// Countdown to the next slider refresh, reset to updateInterval each time it falls below zero.
    /// </summary>
    private float updateHUDTime = 1;
    public float updateBonusTimer = -1;
    public float updateMultiplierTimer = -1;
    /// <summary>
    /// The bonus message stays visible for two seconds of unpaused time after it is set.
    /// </summary>
    private float bonusExplanationTimer = 2;

    private bool HUDhidden = true;
	private AudioClip bonusTakeClip = new AudioClip();

    static private HUDElements _instance = null;
    static public HUDElements Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        //make dictionary between bonus name an selected sprite
        bonusToSprite.Add(BonusType.Points1000, "_bonus_1000punktow_50px");
        bonusToSprite.Add(BonusType.Points5000, "_bonus_5000punktow_50px");
        bonusToSprite.Add(BonusType.Rotation, "_bonus_rotation_50px");
        bonusToSprite.Add(BonusType.SlowSuspects, "_bonus_slow_suspects_50px");
        bonusToSprite.Add(BonusType.Speed25, "_bonus_speed25_50px");
        bonusToSprite.Add(BonusType.Speed50, "_bonus_speed50_50px");
        bonusToSprite.Add(BonusType.Time10, "_bonus_10s_50px");
        bonusToSprite.Add(BonusType.Time5, "_bonus_5s_50px");
        bonusToSprite.Add(BonusType.Zonk, "_bonus_zonk_50px");
        //make dictionary between multiplier name an selected sprite
        multiplierToSprite.Add(MultiplierType.Multi2, "_2x_multiplier");
        multiplierToSprite.Add(MultiplierType.Multi4, "_4x_multiplier");
        multiplierToSprite.Add(MultiplierType.Multi6, "_6x_multiplier");
        multiplierToSprite.Add(MultiplierType.Multi8, "_8x_multiplier");
    }

    void Start()
    {
        PoliceTrigger.Instance.hud = this;
		bonusTakeClip = (AudioClip)Resources.Load("HelicopterGame_bonus_take_02");
    }

    void Update()
    {
        if (PoliceTrigger.Instance.bPause == false)
        {
            //back to game 
            if (paused && !HUDhidden)
            {
                if (updateBonusTimer > 0)
                {
                    //get back correct bonus
                    StartBonus(currentBonus, false);
                }
                if (updateMultiplierTimer > 0)
                {
                    StartMultiplier(currentMultiplier, false);
                }
                paused = false;
            }

            updateBonusTimer -= Time.deltaTime;
            updateMultiplierTimer -= Time.deltaTime;

            updateHUDTime -= Time.deltaTime;
            bonusExplanationTimer -= Time.deltaTime;

            if (updateHUDTime < 0)
            {
                updateHUDTime = updateInterval;
                if (updateBonusTimer > 0 && !allTimeBonus)
                {
                    // For example, 7.5 s left of a 10 s bonus shows 0.75.
                    bonusSlider.sliderValue = updateBonusTimer / bonusTime;
                }
                if (updateMultiplierTimer > 0)
                {
                    multiplierSlider.sliderValue = updateMultiplierTimer / multiplierTime;
                }
            }
            if (bonusExplanationTimer < 0)
            {
                bonusMessage.enabled = false;
                bonusMessage.gameObject.SetActive(false);
            }
            // A running bonus ends here once its timer drops below zero. It plays the sound
            // through CounterSound2 if that object exists and clears bonusStart, so this block
            // runs only once.
            if (bonusStart && updateBonusTimer < 0 && !allTimeBonus)
            {
                bonusStart = false;
                bonusSprite.enabled = false;
                bonusSlider.gameObject.SetActive(false);

				GameObject go = GameObject.Find("CounterSound2");
				if (go != null){
					go.audio.volume = 0.4f;
					go.audio.PlayOneShot(bonusTakeClip);
				}
            }
            if (multiStart && updateMultiplierTimer < 0)
            {
                multiStart = false;
                multiplierSprite.enabled = false;
                multiplierSlider.gameObject.SetActive(false);
                PoliceTrigger.Instance.multiplier = 1;
            }
        }
        else
            paused = true;
    }

    public float LastTimeUpdate
    {
        get { return lastTime; }
    }

    public void HideBonus()
    {
        updateBonusTimer = -1;
        bonusSlider.sliderValue = 0;
        bonusSprite.enabled = false;
    }

    public void ShowBonusSecondsEarned(int _seconds)
    {
        bonusExplanationTimer = 2;
        bonusMessage.text = bonusMsgColor + "+" + _seconds.ToString() + " seconds!";
        bonusMessage.enabled = true;

        bonusMessage.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// time is the bonus length in seconds, and 0 marks a bonus without a countdown. With resetTime
    /// false, only the sprite and slider visibility are restored, which is how Update resumes after
    /// a pause. The slider stays hidden while the game is paused.
    /// </summary>
    public void StartBonus(BonusType type, bool resetTime = true, float time = 0)
    {
        if (HUDhidden == true)
            return;

        currentBonus = type;
        if (currentBonus != BonusType.NONE)
        {
            if (resetTime == true)
            {
                if (time == 0)
                    allTimeBonus = true;
                else
                    allTimeBonus = false;

                updateBonusTimer = time;
                bonusTime = time;
                bonusSlider.sliderValue = 1;
                bonusStart = true;
                bonusExplanationTimer = 2;
                bonusMessage.text = bonusMsgColor + bonusExplanations[(int)type - 1];
                bonusMessage.enabled = true;

                bonusMessage.gameObject.SetActive(true);
            }
            bonusSprite.spriteName = bonusToSprite[type];
            bonusSprite.enabled = true;

            if (!PoliceTrigger.Instance.bPause)
                bonusSlider.gameObject.SetActive(true);
        }
        else
        {
            updateBonusTimer = -1;
            bonusSlider.sliderValue = 0;

            bonusSprite.enabled = false;
        }
    }

    /// <summary>
    /// Unlike StartBonus, this runs even while the HUD is hidden; the countdown restarts at
    /// multiplierTime unless resetTimer is false.
    /// </summary>
    public void StartMultiplier(MultiplierType type, bool resetTimer = true)
    {
        currentMultiplier = type;
        if (currentMultiplier != MultiplierType.NONE)
        {
            if (resetTimer == true)
            {
                updateMultiplierTimer = multiplierTime;
                multiplierSlider.sliderValue = 1;
            }
            if (multiStart == false)
                multiStart = true;
    
            multiplierSprite.spriteName = multiplierToSprite[type];
            multiplierSprite.enabled = true;
            multiplierSlider.gameObject.SetActive(true);
        }
        else
        {
            updateMultiplierTimer = -1;
            multiplierSlider.sliderValue = 0;
            multiplierSprite.enabled = false;
            multiplierSlider.gameObject.SetActive(false);
        }
    }
    
    public void ShowStartHUD()
    {
        HUDhidden = false;

        //buttons
        calibrate.SetActive(true);
        pauseGame.SetActive(true);
        changeCamera.SetActive(true);

        //time elements
        timeObject.SetActive(true);


        //labels
        points.gameObject.SetActive(true);
        if (SetOfOptions.Instance.bonusMode == false)
        {
            suspects.gameObject.SetActive(true);
            waves.gameObject.SetActive(true);
        }


        //sliders
        bonusSlider.gameObject.SetActive(true);
        multiplierSprite.enabled = false;
        bonusSprite.enabled = false;
    }

    public void HideHUD()
    {
        HUDhidden = true;
        HideBonus();


        // Both objects are looked up by name on every call, so they must exist in the scene.
        GameObject.Find("bonus_lotto").renderer.enabled = false;
        GameObject.Find("bonus_lotto_2").renderer.enabled = false;

        // Deactivates every direct child, including the labels and sliders that ShowStartHUD turns
        // back on.
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void SetPoints(int pts)
    {
        if(SetOfOptions.Instance.bonusMode == false)
            points.text = pointsText + pts.ToString("00000000,0", SetOfOptions.Instance.scoreFormat);
    }

    public void SetRecord(string record)
    {
        if (SetOfOptions.Instance.bonusMode == true)
            points.text = "[ffffff]Record: [9fc3ff]" + record;
    }

    public void SetSuspects(int suspectNo)
    {
        suspects.text = suspectText + suspectNo;
    }

    public void SetWave(int waveNo)
    {
        waves.text = waveText + waveNo;
    }
    /// <summary>
    /// Normal mode shows minutes and seconds, switching to timeLowColor at 10 s or less. Bonus mode
    /// adds hundredths, so 75.456 becomes 01:15:45 because 7545 % 100 is 45.
    /// </summary>
    public void SetTime(float time)
    {
        if(SetOfOptions.Instance.bonusMode == false)
        {
            int minutes = (int)time / 60;
            int seconds = (int)time % 60;
            lastTime = time;
            if (time > 10)
            {
                timeText.text = timeColor + minutes.ToString("00") + ":" + seconds.ToString("00");
            }
            else
            {
                timeText.text = timeLowColor + minutes.ToString("00") + ":" + seconds.ToString("00");
            }
        }
        else
        {
            int minutes = (int)time / 60;
            int seconds = (int)time % 60;
            int ms = (int)(time * 100.0f) % 100;
            timeText.text = timeColor + minutes.ToString("00") + ":" + seconds.ToString("00") + ":" + ms.ToString("00"); 
            
        }
    }

    public void ShowWaveCompleted()
    {
        StartCoroutine(WaveCompletedTween());
    }

    /// <summary>
    /// Waits one frame and shows the banner for 1.5 s, then starts the tween back and signals
    /// MissionAvailable on PoliceTrigger. The banner is hidden after another second, and a new
    /// WaveComplete component is added on every call.
    /// </summary>
    IEnumerator WaveCompletedTween()
    {
        yield return null;
        waveCompleted.SetActive(true);
        WaveComplete wave = (WaveComplete)waveCompleted.AddComponent("WaveComplete");
        wave.activate();
        waveCompletedTween.Play(true);
        yield return new WaitForSeconds(1.5f);
        waveCompletedTween.Play(false);

        PoliceTrigger.Instance.SendMessage("MissionAvailable");

        yield return new WaitForSeconds(1.0f);
        waveCompleted.SetActive(false);
    }

    /// <summary>
    /// Both methods forward the button action by message name to objects looked up by name in the
    /// scene.
    /// </summary>
    void ChangeCamera()
    {
        GameObject.Find("Main Camera").SendMessage("changeCamSet");
    }
    void Calibrate()
    {
        GameObject.Find("HeliControl").SendMessage("calibrate");
    }

    /// <summary>
    /// Toggles the three buttons, the timer and the parents of both indicator sprites together.
    /// </summary>
    public void HUDShowButtons(bool show)
    {
        calibrate.SetActive(show);
        pauseGame.SetActive(show);
        changeCamera.SetActive(show);
        bonusSprite.transform.parent.gameObject.SetActive(show);
        multiplierSprite.transform.parent.gameObject.SetActive(show);
        timeObject.SetActive(show);
    }
}
