/*
 * Coordinates the gem race. In bonus mode Start gathers every child RaceForGemsTriggers and loads
 * the collect sound. Each gem calls Report when it is picked up.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceForGems : MonoBehaviour
{
    public List<RaceForGemsTriggers> list = new List<RaceForGemsTriggers>();
    public AudioSource _as;

    public Object prevParticle;

    PoliceTrigger pt;

    void Start()
    {
        if (SetOfOptions.Instance.bonusMode)
        {
            gameObject.SetActive(true);

            list = new List<Component>(GetComponentsInChildren(typeof(RaceForGemsTriggers))).ConvertAll<RaceForGemsTriggers>(c => { return (RaceForGemsTriggers)c; });

            _as = GameObject.Find("CounterSound2").GetComponent<AudioSource>();
            _as.clip = (AudioClip)Resources.Load("02_collect_coins_sound_01");
        }

        pt = PoliceTrigger.Instance;
    }

    public void Report(RaceForGemsTriggers t, Object o)
    {
        list.Remove(t);

        // Only the newest pickup particle is kept; the one before it is destroyed here.
        if (prevParticle != null)
        {
            Destroy(prevParticle);
        }

        prevParticle = o;

        _as.Play();

        // After the last gem, the helicopter body turns kinematic, PoliceTrigger pauses and its
        // bonus timer stops.
        if (list.Count == 0)
        {
            ((PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController")).gameObject.rigidbody.isKinematic = true;
            pt.bPause = true;

            pt.bonusTimer.stop = true;
            pt.bonusTimer.stop_();
        }
    }
}
