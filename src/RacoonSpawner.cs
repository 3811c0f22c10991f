/*
 * Waits 40 seconds, then tries every 10 seconds while the player is alive. Each try spawns with
 * probability 1 - percent, which is 0.1 by default. Index 0 spawns racoonRight, index 1 spawns
 * racoonLeft, and higher indexes spawn nothing. A successful spawn calls StopAllCoroutines, so
 * each StartSpawn yields at most one raccoon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RacoonSpawner : MonoBehaviour
{
    public static RacoonSpawner racoonSpawner;
    public GameObject[] spawnPositions;
    public GameObject racoonLeft;
    public GameObject racoonRight;

    public float percent = 0.9f;
    void Start()
    {
        racoonSpawner = this;
    }

    public void StartSpawn()
    {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {  
        yield return new WaitForSeconds(40);
        while (PlayerController.isAlive == true)
        {
            // With percent 0.9, only draws above 0.9 spawn, about one try in ten.
            if (Random.value > percent)
            {
                var i = Random.Range(0, spawnPositions.Length);

                if (i == 0)
                {
                    
                    var racoon = Instantiate(racoonRight, spawnPositions[i].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(racoon);
                  
                    // Halts this coroutine at its next yield, ending spawning until StartSpawn is
                    // called again.
                    StopAllCoroutines();


                }
                else if (i == 1)
                {
                    
                    var racoon = Instantiate(racoonLeft, spawnPositions[i].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(racoon);
                    
                    StopAllCoroutines();

                }
                



            }
            yield return new WaitForSeconds(10);
        }
        StopAllCoroutines();
    }
}
