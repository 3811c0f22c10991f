/*
 * Spawns monsters at random spawn points while the player is alive, pacing the batches by
 * GameManager.score, and periodically pauses normal spawning for a boss. Nothing spawns until
 * StartSpawn is called, which runs the spawn loop and the boss timer side by side. The two
 * coroutines share canSpawn: BossFight clears it, waits until the boss is gone, then sets it
 * again. It also restores the score saved when the boss appeared and re-arms the timer with a 20 s
 * longer wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawner : MonoBehaviour
{
    public static MonsterSpawner monsterSpawner;
    public GameObject[] spawnPositions;

    /// <summary>
    /// Seconds before the next boss; grows by 20 per boss, giving waits of 60, 80, 100 s and so on.
    /// </summary>
    [SerializeField] int timeToBoss = 60;
    [SerializeField] int monsterCount = 1;
    [SerializeField] GameObject[] Monsters;
    [SerializeField] GameObject Boss;
    [SerializeField] bool canSpawn = true;
    int bossAppearTime;
    /// <summary>
    /// Counts defeated bosses; it rises only after a boss object is gone.
    /// </summary>
    public int bossNum;

    void Start()
    {
        bossNum = 0;
        monsterSpawner = this;
    }

    public void StartSpawn()
    {
        monsterCount = 1;
        bossAppearTime = 60;
        StartCoroutine(Spawn());
        StartCoroutine(TimeToBoss());
    }

    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(1f);
        while (PlayerController.isAlive)
        {
            if (canSpawn)
            {
                for (int i = 0; i < monsterCount; i++)
                {
                    int monsterNum = 0;
                    // Random.value lies in [0, 1], so about 20% of spawns use Monsters[1]; the
                    // array needs at least two entries.
                    if (Random.value > 0.8f) 
                        monsterNum = 1;
                    else monsterNum = 0;
                    // The integer Range excludes its maximum, so every index is valid.
                    var spawnNum = Random.Range(0, spawnPositions.Length);
                    // The offsets range from -0.5 to 2 on x and y, so spawns skew up and to the
                    // right of the point.
                    GameObject Clone = Instantiate(Monsters[monsterNum], spawnPositions[spawnNum].transform.position + new Vector3(Random.Range(-0.5f, 2f), Random.Range(-0.5f, 2f)), Quaternion.identity);
                    GameManager.AllObjects.Add(Clone);
                    // There is 0.5 s between monsters in a batch, so a batch of two takes 1 s
                    // before the tier delay.
                    yield return new WaitForSeconds(0.5f);
                }
                // The new count applies to the next batch. For example, score 150 gives 2 monsters
                // and a 0.36 s pause. A negative score matches no tier and gets no pause beyond
                // the frame below.
                if (GameManager.score >= 0 && GameManager.score <= 5)
                {
                    monsterCount = 1;
                    yield return new WaitForSeconds(2f);
                }
                else if (GameManager.score > 5 && GameManager.score <= 20)
                {
                    monsterCount = 1;
                    yield return new WaitForSeconds(1f);
                }
                else if (GameManager.score > 20 && GameManager.score <= 30)
                {
                    monsterCount = 1;
                    yield return new WaitForSeconds(1f);
                }
                else if (GameManager.score > 30 && GameManager.score <= 60)
                {
                    monsterCount = 1;
                    yield return new WaitForSeconds(0.5f);
                }
                else if (GameManager.score > 60 && GameManager.score <= 75)
                {
                    monsterCount = 1;
                    yield return new WaitForSeconds(0.45f);
                }
                else if (GameManager.score > 75 && GameManager.score <= 105)
                {
                    monsterCount = 1;
                    yield return new WaitForSeconds(0.4f);
                }
                else if (GameManager.score > 105 && GameManager.score <= 260)
                {
                    monsterCount = 2;
                    yield return new WaitForSeconds(0.36f);
                }
                else if (GameManager.score > 260)
                {
                    monsterCount = 2;
                    yield return new WaitForSeconds(0.3f);
                }
            }
            // Yields a frame so the loop does not spin while canSpawn is false.
            yield return null;
        }
        // Also stops the boss timer and any running BossFight on this component.
        StopAllCoroutines();
    }

    IEnumerator TimeToBoss()
    {
        yield return new WaitForSeconds(timeToBoss);
        // Raised before the fight, so the next wait is longer.
        timeToBoss += 20;
        StartCoroutine(BossFight());
        StopCoroutine(TimeToBoss());
    }

    IEnumerator BossFight()
    {
        canSpawn = false;
        // Saved here and written back at the end, so any change to GameManager.score during the
        // fight is undone.
        int currScore = GameManager.score;
        yield return null;
        GameObject bossClone = Instantiate(Boss, new Vector3(-12f, 5f, 40f), Quaternion.identity);
        // A destroyed Unity object compares equal to null. Polling every 2 s means spawning
        // resumes up to 2 s after the boss dies.
        while (bossClone != null)
            yield return new WaitForSeconds(2f);
        bossNum++;
        bossAppearTime += 20;
        StartCoroutine(TimeToBoss());
        canSpawn = true;
        GameManager.score = currScore;
    }
}
