/*
 * Runs a boss fight as a timed cycle on one coroutine. Start makes both eyes unhittable and
 * records the spawn-point count and the score. After a three-second pause, AnimationController
 * loops: it shields the eyes, then rises in the first two cycles (or bites the player in later
 * cycles), spawns one sweep of monsters in each of the first two cycles, and ends by descending
 * and exposing the eyes for six seconds. Update polls the two eye references; once both are gone
 * it stops the loop and runs BossDeath, which pays out coins based on the recorded score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossController : MonoBehaviour
{

    /// <summary>
    /// Prefabs for wave spawns. Only indices 0 and 1 are used: index 1 is picked when Random.value
    /// exceeds 0.8, which is about one spawn in five. Each prefab must carry a FlyingMob.
    /// </summary>
    [SerializeField] GameObject[] Monsters;
    /// <summary>
    /// Exactly two entries are read, and each needs a CapsuleCollider2D and an Animator. The boss
    /// only dies once both have been destroyed.
    /// </summary>
    public GameObject[] eyes;
    Animator animator;
    public GameObject deathEffect;
    /// <summary>
    /// Spawn-point count taken once in Start. Each wave uses positions 0 through monsterCount-3, so
    /// the last two points never receive a monster.
    /// </summary>
    int monsterCount;
    /// <summary>
    /// Score snapshot from Start; the death payout uses this, not the score at the moment of death.
    /// </summary>
    int gameManagerScore;
    bool isAlive;

    // Use this for initialization
    void Start()
    {
        AudioManager.audioManager.PlaySound("bossScream");
        GameManager.MainCamera.SendMessage("StartingLongShake", 5.0f);
        isAlive = true;
        animator = GetComponent<Animator>();
        StartCoroutine(AnimationController());
        // Eyes start out of reach of bullets; AnimationController turns their colliders on only at
        // the end of each cycle.
        eyes[0].GetComponent<CapsuleCollider2D>().enabled = false;
        eyes[1].GetComponent<CapsuleCollider2D>().enabled = false;
        monsterCount = MonsterSpawner.monsterSpawner.spawnPositions.Length;
        gameManagerScore = GameManager.score;
    }

	// Update is called once per frame
	void Update ()
    {
        if (isAlive)
        {
            CheckHealth();
        }
    }

    void CheckHealth()
    {
        // Unity's == reports destroyed objects as null, so this becomes true once bossEye has
        // destroyed both eye objects.
        if (eyes[0]== null && eyes[1]== null)
        {
            isAlive = false;
            // Halts AnimationController wherever it is waiting, so no further waves, bites or eye
            // exposure happen during the death sequence.
            StopAllCoroutines();
            StartCoroutine(BossDeath());
        }
    }
    /// <summary>
    /// waveNum counts spawned waves. Cycles one and two rise and spawn (waveNum goes 0 to 1 to 2);
    /// every later cycle takes the bite branch and spawns nothing. Every cycle that is not stopped
    /// ends with the descent and the six-second eye window.
    /// </summary>
    IEnumerator AnimationController()
    {
        int waveNum = 0;
        yield return new WaitForSeconds(3);
        // Added only after the opening pause; Lightning recolors every object in this list.
        GameManager.AllObjects.Add(this.gameObject);
        while (isAlive)
        {
            if (eyes[0] != null)
            {
                eyes[0].GetComponent<CapsuleCollider2D>().enabled = false;
                eyes[0].GetComponent<Animator>().SetBool("combat", false);
            }
            if (eyes[1] != null)
            {
                eyes[1].GetComponent<CapsuleCollider2D>().enabled = false;
                eyes[1].GetComponent<Animator>().SetBool("combat", false);
            }
            if (waveNum < 2)
            {
                animator.SetBool("goUp", true);
                yield return new WaitForSeconds(3);
                animator.SetBool("goUp", false);
                yield return new WaitForSeconds(1);
            }
            else
            {
                animator.SetBool("eatPlayer", true);
                yield return new WaitForSeconds(1.35f);
                GameManager.MainCamera.SendMessage("StartingShake", 0.8f);
                AudioManager.audioManager.PlaySound("bossBite");
                // Subtracting hearts from itself sets it to zero, whatever its value.
                PlayerController.hearts -= PlayerController.hearts;
                yield return new WaitForSeconds(2);
                GameOver.gameOver.bossTip.SetActive(true);
                yield return new WaitForSeconds(10);
                // With the player dead, the loop ends here, skipping the scream, the descent and
                // the eye window.
                if (PlayerController.isAlive==false)
                {
                    StopAllCoroutines();
                }
            }
            if (waveNum < 2)
            {
                // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1.
                // Case 0 sweeps the points upward with a random x and y offset of -0.5 to 2; case
                // 1 sweeps downward at the exact points.
                switch (Random.Range(0, 2))
                {
                    case 0:
                        if (PlayerController.isAlive)
                        {
                            for (int j = 0; j < 1; j++)
                            {
                                float waitTime = 0.2f;
                                // Gaps start at 0.2 s and grow by 0.02 s. With seven spawn points,
                                // five monsters appear with gaps of 0.2+0.22+0.24+0.26+0.28 = 1.2
                                // s, then a 1 s pause follows. Fewer than three points spawn
                                // nothing.
                                for (int i = 0; i < monsterCount - 2; i++)
                                {
                                    int monsterNum = 0;
                                    if (Random.value > 0.8f)
                                    {
                                        monsterNum = 1;
                                    }
                                    else
                                    {
                                        monsterNum = 0;
                                    }
                                    GameObject Clone = Instantiate(Monsters[monsterNum], (MonsterSpawner.monsterSpawner.spawnPositions[i].transform.position + new Vector3(Random.Range(-0.5f, 2.0f), Random.Range(-0.5f, 2.0f), 0)), Quaternion.identity);
                                    GameManager.AllObjects.Add(Clone);
                                    Clone.GetComponent<FlyingMob>().dropCoin = false;
                                    yield return new WaitForSeconds(waitTime);
                                    waitTime += 0.02f;
                                }
                                yield return new WaitForSeconds(1f);
                            }
                        }
                        break;
                    case 1:
                        if (PlayerController.isAlive)
                        {
                            for (int j = 0; j < 1; j++)
                            {
                                float waitTime = 0.2f;
                                for (int i = monsterCount-3; i >= 0 ; i--)
                                {
                                    int monsterNum = 0;
                                    if (Random.value > 0.8f)
                                    {
                                        monsterNum = 1;
                                    }
                                    else
                                    {
                                        monsterNum = 0;
                                    }
                                    GameObject Clone = Instantiate(Monsters[monsterNum], MonsterSpawner.monsterSpawner.spawnPositions[i].transform.position, Quaternion.identity);
                                    GameManager.AllObjects.Add(Clone);
                                    Clone.GetComponent<FlyingMob>().dropCoin = false;
                                    yield return new WaitForSeconds(waitTime);
                                    waitTime += 0.02f;
                                }
                                yield return new WaitForSeconds(1f);
                            }
                        }
                        break;
                }
                waveNum++;
            }
            AudioManager.audioManager.PlaySound("bossScream");
            GameManager.MainCamera.SendMessage("StartingLongShake", 5.0f);
            yield return new WaitForSeconds(3.4f);
            animator.SetBool("goDown", true);
            yield return new WaitForSeconds(3.2f);
            animator.SetBool("goDown", false);
            // Eyes that still exist become hittable and switch to their combat animation. The
            // following six seconds are the only window in which bossEye can take damage.
            if (eyes[0]!= null)
            {
                eyes[0].GetComponent<CapsuleCollider2D>().enabled = true;
                eyes[0].GetComponent<Animator>().SetBool("combat", true);
            }
            if (eyes[1]!= null)
            {
                eyes[1].GetComponent<CapsuleCollider2D>().enabled = true;
                eyes[1].GetComponent<Animator>().SetBool("combat", true);
            }
            yield return new WaitForSeconds(6);
        }
    }
    /// <summary>
    /// Coins depend on the Start score: below 60 gives none, 60–139 gives two, 140–239 three,
    /// 240–359 four, 360–439 five, and 440 or more six. For example, a score of 250 gives four
    /// coins, all at the boss position.
    /// </summary>
    IEnumerator BossDeath()
    {
        animator.SetBool("death", true);
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioManager.PlaySound("bossDeath");
        yield return new WaitForSeconds(1.5f);
        Instantiate(deathEffect, new Vector3(-0.07f, 3.38f, 40), Quaternion.identity);
        if (gameManagerScore >= 60 && gameManagerScore < 140)
        {
            for (int i = 0; i < 2; i++)
            {
                Instantiate(Resources.Load("Coins/coin_rubin"), transform.position, Quaternion.identity);
            }
        }
        else if (gameManagerScore >= 140 && gameManagerScore < 240)
        {
            for (int i = 0; i < 3; i++)
            {
                Instantiate(Resources.Load("Coins/coin_rubin"), transform.position, Quaternion.identity);
            }
        }
        else if (gameManagerScore >= 240 && gameManagerScore < 360)
        {
            for (int i = 0; i < 4; i++)
            {
                Instantiate(Resources.Load("Coins/coin_rubin"), transform.position, Quaternion.identity);
            }
        }
        else if (gameManagerScore >= 360 && gameManagerScore < 440)
        {
            for (int i = 0; i < 5; i++)
            {
                Instantiate(Resources.Load("Coins/coin_rubin"), transform.position, Quaternion.identity);
            }
        }
        else if (gameManagerScore >= 440)
        {
            for (int i = 0; i < 6; i++)
            {
                Instantiate(Resources.Load("Coins/coin_rubin"), transform.position, Quaternion.identity);
            }
        }
        PlayGames.instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_BOSS_KILLED");
        PlayGames.instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_BOSS_KILLS", 1);
        // Removed from AllObjects before destruction so that Lightning's recolor loops never reach
        // a destroyed entry.
        GameManager.AllObjects.Remove(this.gameObject);
        Object.Destroy(this.gameObject);
    }
    public void PlayEyeSound()
    {
        AudioManager.audioManager.PlaySound("bossPain");
        AudioManager.audioManager.PlaySound("bossEyeDeath");
    }
    void PlayWingSound()
    {
        AudioManager.audioManager.PlaySound("bossWing");
    }
}
