/*
 * Destroys its GameObject once more than 2 seconds of game time have passed since Start.
 */
using UnityEngine;

public class FireDestructor : MonoBehaviour {
    float Created;
    
    void Start() {
        Created = Time.time;
	}
	void Update () {
        if (Time.time - Created > 2)
            Destroy(this.gameObject);
    }
}
