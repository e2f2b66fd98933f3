/*
 * Drives a helicopter choice screen: arrow presses move an index through the per-helicopter stats
 * objects in levels and forward each press to heliPick, and OK confirms only when the chosen
 * helicopter is unlocked. RunHeliSelector plays the entry tweens. StopHeliSelector plays them in
 * reverse, then after a short wait tells heliPick to choose and shows the start HUD. The two index
 * fields are shared by the arrow and lock logic, so they are updated before UpdateArrows and
 * UpdateLock run. Presses are ignored until Enable(true) is called. When playAgain is set, the
 * screen goes straight to the HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeliSelect : MonoBehaviour
{
    public TweenPosition heliStatsTween;
    public TweenPosition okTween;
    public TweenPosition leftArrow;
    public TweenPosition rightArrow;
    public TweenPosition chooseHeli;
    public TweenAlpha locked;

    public List<GameObject> levels = new List<GameObject>();
    public GameObject heliPick;

    private int chopperIdx = 0;
    /// <summary>
    /// Index before the last move; UpdateArrows compares it with chopperIdx to decide which arrow
    /// to show or hide.
    /// </summary>
    private int chopperPrevIdx = 0;
    private bool isHeliLocked = false;
    private bool enabledButtons = false;

    public void Enable(bool enable)
    {
        enabledButtons = enable;
    }

    private void Awake()
    {
        // On replay, heliPick is not looked up and the saved model is not loaded; RunHeliSelector
        // then switches straight to the HUD.
        if (SetOfOptions.Instance.playAgain)
            return;

        heliPick = GameObject.Find("heliPickScreen");
        heliPick.GetComponent<HeliPick>().heliSelect = this;

        chopperIdx = DataFile.Instance.ChopperModel;
        chopperPrevIdx = chopperIdx;
    }

    private void Prev()
    {
        if (!enabledButtons)
            return;

        // heliPick receives Prev on every enabled press, even at index 0 where nothing else
        // changes.
        heliPick.SendMessage("Prev");
        if (chopperIdx > 0) {
            chopperPrevIdx = chopperIdx;
            chopperIdx--;

            UpdateArrows();
            UpdateLock();
            StartCoroutine(UpdateLevels());
        }
    }

    private void Next()
    {
        if (!enabledButtons)
            return;

        heliPick.SendMessage("Next");
        // The number of stats objects in levels sets the highest selectable index.
        if (chopperIdx < levels.Count - 1) {
            chopperPrevIdx = chopperIdx;
            chopperIdx++;

            UpdateArrows();
            UpdateLock();
            StartCoroutine(UpdateLevels());
        }
    }
	
    private void OK()
    {
        int level = SetOfOptions.Instance.GetPlayerLevel();
		// Same thresholds as UpdateLock: index 1 needs level 5, index 2 needs level 10, and index
		// 3 needs Nightwolf. For example, at player level 7, index 2 returns here and the screen
		// stays open.
		if (!DataFile.Instance.EverythingUnlocked)
		{
			if (chopperIdx == 1 && level < 5)
				return;
			if (chopperIdx == 2 && level < 10)
				return;
			if (chopperIdx == 3 && !DataFile.Instance.Nightwolf)
				return;
		}
        StopHeliSelector();
    }
	
    private void RunHeliSelector()
    {
        if (SetOfOptions.Instance.playAgain)
        {
            GameObject hud = GameObject.Find("HUD").GetComponent<HUDController>().HUD;
            hud.SetActive(true);
            hud.GetComponent<HUDElements>().ShowStartHUD();
            gameObject.SetActive(false);
            return;
        }

        ActivateChildren();
        chooseHeli.Play(true);
        okTween.Play(true);

        SetLevels();
        UpdateArrows();
        UpdateLock();
    }

    private void StopHeliSelector()
    {
        heliStatsTween.Play(false);
        okTween.Play(false);
        chooseHeli.Play(false);

        // Tweens are reversed only where they are showing: the lock only if it is displayed, and
        // an arrow only if the index is not at that end.
        if (isHeliLocked)
            locked.Play(false);

        if (chopperIdx < levels.Count - 1)
            rightArrow.Play(false);
        if (chopperIdx > 0)
            leftArrow.Play(false);

        StartCoroutine(Deactivate());
    }

    private void ActivateChildren()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    private IEnumerator Deactivate()
    {
        // Waiting one frame and then 0.5 seconds lets the reverse tweens play before this object
        // is disabled.
        yield return null;
        yield return new WaitForSeconds(0.5f);

		heliPick.SendMessage("Choose");

        gameObject.SetActive(false);
        GameObject hud = GameObject.Find("HUD").GetComponent<HUDController>().HUD;
        hud.SetActive(true);
        hud.GetComponent<HUDElements>().ShowStartHUD();
    }

    private void UpdateLock()
    {
        int level = SetOfOptions.Instance.GetPlayerLevel();
        bool state = false;
		if (DataFile.Instance.LoadIntValue("EverythingUnlocked") != 1)
		{
	        if (chopperIdx == 1 && level < 5)
	            state = true;
	        if (chopperIdx == 2 && level < 10)
	            state = true;
	        if (chopperIdx == 3 && !DataFile.Instance.Nightwolf)
	            state = true;
		}

        // The lock tween plays only on a change, so isHeliLocked always matches what is displayed.
        if (state != isHeliLocked) {
            isHeliLocked = state;
            locked.Play(isHeliLocked);
        }
    }

    private IEnumerator UpdateLevels()
    {
        yield return null;
        // Hides the stats panel, waits for it to go, then SetLevels swaps the active stats object
        // and plays the panel back in.
        heliStatsTween.Play(false);
        yield return new WaitForSeconds(0.5f);

        SetLevels();
    }

    private void SetLevels()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            if (chopperIdx == i)
                levels[i].SetActive(true);
            else
                levels[i].SetActive(false);
        }

        heliStatsTween.Play(true);
    }

    private void UpdateArrows()
    {
        // Equal indices mean the first display with no move yet, so each arrow that has a
        // helicopter beyond it is shown.
        if (chopperIdx == chopperPrevIdx) {
            if (chopperIdx == 0)
                rightArrow.Play(true);
            else if (chopperIdx == levels.Count - 1)
                leftArrow.Play(true);
            else {
                rightArrow.Play(true);
                leftArrow.Play(true);
            }
        }
        else {
            // A single step only changes the arrow at an edge. Leaving 0 shows the left arrow and
            // reaching 0 hides it. With 4 levels, moving from 3 to 2 shows the right arrow, and
            // moving from 2 to 3 hides it.
            if (chopperPrevIdx == 0 && chopperIdx == 1)
                leftArrow.Play(true);
            else if (chopperPrevIdx == 1 && chopperIdx == 0)
                leftArrow.Play(false);
            else if (chopperIdx == levels.Count - 2 && chopperPrevIdx == levels.Count - 1)
                rightArrow.Play(true);
            else if (chopperIdx == levels.Count - 1 && chopperPrevIdx == levels.Count - 2)
                rightArrow.Play(false);
        }
    }
}
