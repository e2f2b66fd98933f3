/*
 * Owns the scene's bonus pickups and a points ticker. Start collects each Bonus component,
 * registers this object with PoliceTrigger and hides every pickup. After that, TurnBonusOn,
 * TurnBonusOff and CancelBonus switch the pickups as a group, while Update keeps adding
 * pointsForSeconds to the shared score.
 */
using UnityEngine;
using System.Collections.Generic;

//this class is responsible for making bonuses visible, setting them in correct places and reseting them
public class BonusNode : MonoBehaviour
{
    //all bonuses in this scene are stored here, and their game objects
    public List<GameObject> bonusObj;
    public List<Bonus> bonus;

    public GameObject luckMachine;
    public LuckMachine lm;

    public float lastTimePtsAdded = 0;
    private PoliceTrigger pt;
    private float pointsSpeed = 0.25f;

    void Start()
    {
        foreach (GameObject bobj in bonusObj)
            bonus.Add((Bonus)bobj.GetComponent("Bonus"));

        luckMachine = GameObject.Find("Luck");
        lm = (LuckMachine)luckMachine.GetComponent("LuckMachine");

        pt = PoliceTrigger.Instance;
        PoliceTrigger.Instance.bonusNode = gameObject;

        TurnBonusOff();
    }

    void Update()
    {
        // Uses real time, so ticks keep their pace regardless of time scale; the default 0.25 s
        // gives four additions a second, and the bPause check halts them.
        if (Time.realtimeSinceStartup - lastTimePtsAdded > pointsSpeed && pt.bPause == false)
        {
            lastTimePtsAdded = Time.realtimeSinceStartup;
            HUDElements.Instance.SetPoints(pt.points += pt.pointsForSeconds);
        }
    }

    public void TurnBonusOff()
    {
        foreach (Bonus b in bonus)
        {
            b.renderer.enabled = false;
            b.particleSystem.enableEmission = false;
            b.collider.enabled = false;
            b.animation.Stop();
            if (b.h != null)
                b.h.enabled = false;
        }
    }

    public void TurnBonusOn()
    {
        foreach (Bonus b in bonus)
        {
            if (b.h != null)
                b.h.enabled = true;
            b.animation.Play();
            b.collider.enabled = true;
            b.renderer.enabled = true;
        }
    }

    public void CancelBonus()
    {
        foreach (Bonus b in bonus)
            b.End();
    }

    /// <summary>
    /// 0.05 s gives twenty additions a second until SlowDownPoints restores 0.25 s.
    /// </summary>
    public void IncreasePointsSpeed()
    {
        pointsSpeed = 0.05f;
    }

    public void SlowDownPoints()
    {
        pointsSpeed = 0.25f;
    }
}
