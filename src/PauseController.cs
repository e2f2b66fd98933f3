/*
 * Fades a set of top elements out while a settings panel slides in, and reverses this on the way
 * back. Options plays the panel's TweenPosition and starts EnableSettings, and BackFromOptions
 * starts DisableSettings. The 0.5 s waits in both coroutines match the fade length set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public GameObject gameSettings;
    public GameObject backFromOptions;
    public List<GameObject> topElements = new List<GameObject>();

    void Awake()
    {
        for (int i = 0; i < topElements.Count; i ++)
        {
            // An element that already has a TweenAlpha keeps it; the later ones are still checked.
            if (topElements [i].GetComponent<TweenAlpha>() != null)
                continue;

            // Added by string name, with a 0.5 s fade from transparent to opaque that the
            // coroutines play in both directions.
            TweenAlpha t = (TweenAlpha)topElements [i].AddComponent("TweenAlpha");
            t.duration = 0.5f;
            t.from = 0.0f;
            t.to = 1.0f;
        }
    }

    void Options ()
    {
        TweenPosition t = gameSettings.transform.FindChild("tween").GetComponent<TweenPosition>();

        t.enabled = true;
        t.Reset ();
        t.Play (true);

        StartCoroutine (EnableSettings ());
    }
    
    void BackFromOptions () {
        StartCoroutine(DisableSettings());
    }

    IEnumerator EnableSettings () {
        for (int i = 0; i < topElements.Count; i ++) {
            topElements [i].GetComponent<TweenAlpha>().enabled = true;
            // Play(false) runs the tween in reverse, so the element fades from opaque toward
            // transparent.
            topElements[i].GetComponent<TweenAlpha>().Play(false);
        }
        gameSettings.SetActive(true);
        gameSettings.SendMessage("SetSettings");

        yield return new WaitForSeconds(0.5f);

        // Colliders go off only after the fade, so the hidden elements stop taking input while the
        // panel is open.
        for (int i = 0; i < topElements.Count; i ++) {
            if (topElements[i].collider != null) {
                topElements[i].collider.enabled = false;
            }

        }
        backFromOptions.SetActive(true);
    }

    IEnumerator DisableSettings () {
        // Waits one frame before hiding the back button, then another 0.5 s before giving input
        // back and fading the elements in.
        yield return null;
        backFromOptions.SetActive(false);
        
        yield return new WaitForSeconds(0.5f);
        
        for (int i = 0; i < topElements.Count; i ++) {
            if (topElements[i].collider != null) {
                topElements[i].collider.enabled = true;
            }
            topElements[i].GetComponent<TweenAlpha>().Play(true);
        }
        gameSettings.SetActive(false);
    }
}
