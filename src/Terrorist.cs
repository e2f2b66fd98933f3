/*
 * An enemy that turns toward the player's helicopter while visible and fires a rocket every 1 to 3
 * seconds. Update alternates between an aiming countdown and a shooting frame. Shoot aims above
 * the player and places a spawn point ahead of and above the enemy. It then picks the rocket
 * prefab by scene and mission type.
 */
using UnityEngine;

public class Terrorist : MonoBehaviour
{
    PlayerController pc;

    float timer;

    bool bIsShooting;

    void Start()
    {
        pc = (PlayerController)GameObject.Find("HeliControl").GetComponent("PlayerController");
    }

    void Update()
    {
        if (renderer.isVisible)
        {
            if (bIsShooting == true)
            {
                Shoot();

                timer = UnityEngine.Random.Range(1.0f, 3.0f);
                bIsShooting = false;
            }
            else
            {
                Quaternion wantedRotation = Quaternion.LookRotation(pc.transform.position - transform.position, Vector3.up);

                // timer starts at 0, so the first shot comes on the third visible frame. One frame
                // decrements the timer below zero, one sets the flag, and one shoots.
                if (timer < 0.0f)
                {
                    bIsShooting = true;
                }
                else
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * 5);

                    timer -= Time.deltaTime;
                }
            }
        }
    }

    void Shoot()
    {
        Vector3 target = pc.transform.position;
        // Aims 3.85 units above the player's position.
        target.y += 3.85f;

        transform.LookAt(target);

        GameObject spawnPoint = new GameObject();
        spawnPoint.transform.position = this.transform.position;
        // spawnPoint has identity rotation, so Translate moves it 1 unit along this enemy's world
        // forward and 1 along its up.
        spawnPoint.transform.Translate(transform.forward * 1.0f);
        spawnPoint.transform.Translate(transform.up * 1.0f);

        spawnPoint.transform.LookAt(target);

        if (Application.loadedLevelName == "NY_01" && (PoliceTrigger.Instance.missionType == 4 || PoliceTrigger.Instance.missionType == 10))
        {
            Instantiate(Resources.Load("MissionPrefabs/Tony/RocketObjCar"), spawnPoint.transform.position, spawnPoint.transform.rotation);
        }
        else if (Application.loadedLevelName == "LA_01")
        {
            Instantiate(Resources.Load("MissionPrefabs/Tony/RocketObjLAM5"), spawnPoint.transform.position, spawnPoint.transform.rotation);
        }
        else
        {
            Instantiate(Resources.Load("MissionPrefabs/Tony/RocketObj"), spawnPoint.transform.position, spawnPoint.transform.rotation);
        }

        // The spawn point only places and orients the rocket and is destroyed in the same call.
        Destroy(spawnPoint);
    }
}
