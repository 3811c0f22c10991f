/*
 * Spawns three kinds of buff bird while the player is alive. Each kind runs its own coroutine,
 * ticking every 15, 20 and 25 seconds. On each tick the spawner draws Random.value and spawns only
 * if it beats a threshold read from PlayerPrefs. It then picks a random spawn point: indexes 0 and
 * 1 use the Right prefab and higher indexes use the Left one. Each spawned bird is added to
 * GameManager.AllObjects. Nothing starts until another object calls StartSpawn through the static
 * reference set in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BufBirdSpawner : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static BufBirdSpawner bufBirdSpawner;
    public GameObject[] spawnPositions;
    public GameObject birdHPLeft;
    public GameObject birdHPRight;
    public GameObject birdFrostRight;
    public GameObject birdFrostLeft;

    public GameObject birdSuperRight;
    public GameObject birdSuperLeft;



    void Start()
    {
        bufBirdSpawner = this;
    }
    
    /// <summary>
    /// Calling it again while the loops run adds a second set of them.
    /// </summary>
    public void StartSpawn()
    {
        
            StartCoroutine(SpawnHP());

        
            StartCoroutine(SpawnFrost());


        
            StartCoroutine(SpawnSuper());


    }

    IEnumerator SpawnHP()
    {
        while (PlayerController.isAlive == true)
        {
            yield return new WaitForSeconds(15);
            // The stored value is a skip chance. With 0.8 stored, only draws above 0.8 spawn,
            // about one tick in five. A missing key reads as 0, so almost every tick spawns.
            if (Random.value > PlayerPrefs.GetFloat("shop_birdHPpercent"))
            {
                // Integer Random.Range excludes the upper bound, so i covers every index of
                // spawnPositions.
                var i = Random.Range(0, spawnPositions.Length);

                // Spawn points 0 and 1 receive the birdHPRight prefab; every other index receives
                // birdHPLeft.
                if (i < 2)
                {


                    var HP = Instantiate(birdHPRight, spawnPositions[i].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(HP);



                }
                else if (i >= 2)
                {

                    var HP = Instantiate(birdHPLeft, spawnPositions[i].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(HP);

                }



            }

        }

        // Once the player is no longer alive, this stops every coroutine on the component,
        // including the other two spawn loops.
        StopAllCoroutines();

    }

    IEnumerator SpawnFrost()
    {

        while (PlayerController.isAlive == true)
        {
            yield return new WaitForSeconds(20);
            // Same skip-chance rule, using the frost bird's own PlayerPrefs key.
            if (Random.value > PlayerPrefs.GetFloat("shop_birdFrostPercent"))
            {
                var k = Random.Range(0, spawnPositions.Length);

                if (k < 2)
                {

                    var HP = Instantiate(birdFrostRight, spawnPositions[k].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(HP);



                }
                else if (k >= 2)
                {

                    var HP = Instantiate(birdFrostLeft, spawnPositions[k].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(HP);


                }


            }

        }
        StopAllCoroutines();
    }

    IEnumerator SpawnSuper()
    {
        

        while (PlayerController.isAlive == true)
        {
            yield return new WaitForSeconds(25);
            // Same skip-chance rule for the super bird, on the slowest 25-second tick.
            if (Random.value > PlayerPrefs.GetFloat("shop_birdSuperPercent"))
            {
                var spawnNum = Random.Range(0, spawnPositions.Length);

                if (spawnNum < 2)
                {

                    var HP = Instantiate(birdSuperRight, spawnPositions[spawnNum].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(HP);


                }
                else if (spawnNum >= 2)
                {

                    var HP = Instantiate(birdSuperLeft, spawnPositions[spawnNum].transform.position, Quaternion.identity);
                    GameManager.AllObjects.Add(HP);

                }


            }
        }
        StopAllCoroutines();
    }
}
