/*
 * Shows a power-up countdown as a GUITexture bar. startPowerUpTimer fills the bar and sets the
 * duration, and Update shrinks it each frame. When the time runs out, Update plays a pickup sound
 * on CounterSound2 and hides the bar.
 */
using UnityEngine;

public class PowerUpTimer : MonoBehaviour
{
    public float originalTime;
    public float time;
    public int width = 50;
    public int originalWidth = 50;

    AudioClip bonusTakeClip = new AudioClip();

    void Start()
    {
        bonusTakeClip = (AudioClip)Resources.Load("HelicopterGame_bonus_take_02");

        if (Screen.height > 320)
        {
            // Scales from a 960-pixel-wide layout, e.g. on a 1920-wide screen 50 becomes 100.
            // Screens 320 high or less keep 50.
            width = (int)(width * (Screen.width / 960.0f));
            originalWidth = (int)(originalWidth * (Screen.width / 960.0f));
        }
    }

    void Update()
    {
        if (time > 0)
        {
            Rect r = ((GUITexture)GetComponent("GUITexture")).pixelInset;

            // The width tracks the time left: 2.5 s left of 5 s gives half of originalWidth.
            r.width = (time / originalTime) * originalWidth;

            ((GUITexture)GetComponent("GUITexture")).pixelInset = r;

            time -= Time.deltaTime;

            if (time <= 0.0f)
            {
                ((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).volume = 0.4f;
                ((AudioSource)GameObject.Find("CounterSound2").GetComponent("AudioSource")).PlayOneShot(bonusTakeClip);
                ((GUITexture)GetComponent("GUITexture")).enabled = false;
            }
        }
    }

    public void startPowerUpTimer(float t)
    {
        Rect r = ((GUITexture)GetComponent("GUITexture")).pixelInset;

        r.width = originalWidth;

        ((GUITexture)GetComponent("GUITexture")).pixelInset = r;

        ((GUITexture)GetComponent("GUITexture")).enabled = true;

        originalTime = time = t;
    }
}
