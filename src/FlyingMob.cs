/*
 * Drives a flying enemy that chases the player, bites on contact and dies when its health reaches
 * zero. Unless the game is paused, Update checks health and moves toward the target while the mob
 * is alive, and it fades knockback velocity on every frame. Bullet triggers lower health and push
 * the mob back. Touching the player starts one bite coroutine, which takes hearts until contact
 * ends or the mob dies. Death runs once when health runs out: it counts the kill, plays effects,
 * may drop a coin chosen by score band, and destroys the object after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class FlyingMob : MonoBehaviour
{

    [SerializeField] private bool isTraining = false;
    public GameObject deathEffect;
    [SerializeField] private float health;
    public GameObject blood;
    public GameObject[] Splatters;
    public float speed = 0f;
    [SerializeField] private GameObject target = null;
    [SerializeField] private float Mob_Weight = 5f;
    [SerializeField] private bool goToTarget = false;
    [SerializeField] private bool OnTarget;
    /// <summary>
    /// Alive gates the per-frame health check and movement, so Death starts only once, and its
    /// value also ends the bite loop.
    /// </summary>
    private bool Alive;
    /// <summary>
    /// Stays true while a startBite coroutine runs, so repeated contact cannot start a second bite
    /// loop.
    /// </summary>
    private bool isBiting;
    /// <summary>
    /// Unit vector pointing from the target to the mob; movement subtracts it to approach, and
    /// FlipSide reads it.
    /// </summary>
    private Vector3 direction = Vector3.zero;
    public bool dropCoin = true;
    void Start()
    {
        Alive = true;
        target = GameManager.Player;
        goToTarget = true;
        // Starts as not touching the player (see the trigger handlers).
        OnTarget = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PauseGame.Pause) {
            if (Alive == true)
            {
                CheckHealth();
                FindTargetDirection();
                GoBack();
            }
            // Runs outside the Alive check, so a dying mob's knockback still slows to a stop
            // during the death delay.
            FadeKnockback();   
        }
    }

    void CheckHealth()
    {
        if (health <= 0)
        {
            Alive = false;
            StartCoroutine(Death());
        }
    }


    IEnumerator Death()
    {
        GameManager.gameManager.AddKill(1);

        gameObject.tag = "Untagged";
        // Integer Range excludes its upper bound, so rolls run from 0 to 3, and a roll of 3 plays
        // no death sound.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                AudioManager.audioManager.PlaySound("monsterDeath");
                break;
            case 1:
                AudioManager.audioManager.PlaySound("monsterDeath2");
                break;
            case 2:
                AudioManager.audioManager.PlaySound("monsterDeath3");
                break;
        }
        // The bite loop was started by name, so it can be stopped by name here; this ends any
        // biting during the death delay.
        StopCoroutine("startBite");
        PlayerController.killsInARow++;
        GameManager.gameManager.StartShowKillsCount();
        
        yield return new WaitForSeconds(0.479f);
        GameManager.AllObjects.Remove(gameObject);
        
        if (dropCoin) {
            // The score bands do not overlap, so only the matching band's roll is reached, and a
            // coin drops 40% of the time. For a score of 90, only the green branch passes its
            // range test. A negative score drops nothing.
            if (GameManager.score >= 0 && GameManager.score <= 60 && UnityEngine.Random.value > 0.6f) {
                Instantiate(Resources.Load("Coins/coin_gold"), gameObject.transform.position, Quaternion.identity);
            } else if (GameManager.score > 60 && GameManager.score <= 120 && UnityEngine.Random.value > 0.6f) {
                Instantiate(Resources.Load("Coins/coin_green"), gameObject.transform.position, Quaternion.identity);
            } else if (GameManager.score > 120 && GameManager.score <= 160 && UnityEngine.Random.value > 0.6f) {
                Instantiate(Resources.Load("Coins/coin_blue"), gameObject.transform.position, Quaternion.identity);
            } else if (GameManager.score > 160 && UnityEngine.Random.value > 0.6f) {
                Instantiate(Resources.Load("Coins/coin_rubin"), gameObject.transform.position, Quaternion.identity);
            }
        }
        Instantiate(deathEffect, gameObject.transform.position, Quaternion.identity);
        PlayGames.instance.UnlockAchievement("ACHIEVEMENT_NEWBIE_ID");
        PlayGames.instance.IncrementAchievement("ACHIEVEMENT_GIANT_KILLER_ID", 1);
        // Stops any remaining coroutines on this object before it is destroyed.
        StopAllCoroutines();
        Destroy(gameObject);
    }

    void GoBack()
    {
        // Moves along direction, away from the target, until it is 4 units off, then resumes the
        // chase at half its current speed.
        if (goToTarget == false)
        {
            Vector3 heading = transform.position - target.transform.position;
            var distance = heading.magnitude;
            if (distance < 4)
            {
                transform.position += (direction.normalized * Time.deltaTime * speed);
            }
            else {
                goToTarget = true;
                speed = speed / 2;
            }
        }
    }
    IEnumerator DelaySpeed(float NewSpeed)
    {
        float temp = speed;
        speed = NewSpeed;
        yield return new WaitForSeconds(0.3f);
        speed = temp;
    }

    void HitKnockback(GameObject Arrow)
    {
        // A zero LastVelocity gives no direction to copy. The push then points from the first
        // entry of GameManager.AllObjects toward the arrow, with length 15 for Cred mobs and 4 for
        // HardCred mobs. Names matching neither prefix get no knockback.
        if (Arrow.GetComponent<arrow>().LastVelocity == new Vector2(0f,0f)) {
            Vector2 newVelocity = Arrow.transform.position - GameManager.AllObjects[0].transform.position;
            if (gameObject.name.StartsWith("Cred") || gameObject.name.StartsWith("TrainingCred")) {
                GetComponent<Rigidbody2D>().velocity = newVelocity.normalized * 15f;
            } else if (gameObject.name.StartsWith("HardCred") || gameObject.name.StartsWith("TrainingHardCred")) {
                GetComponent<Rigidbody2D>().velocity = newVelocity.normalized * 4f;
            }
        } else {
            if (gameObject.name.StartsWith("Cred") || gameObject.name.StartsWith("TrainingCred")) {
                GetComponent<Rigidbody2D>().velocity = Arrow.GetComponent<arrow>().LastVelocity;
            } else if (gameObject.name.StartsWith("HardCred") || gameObject.name.StartsWith("TrainingHardCred")) {
                // HardCred mobs take the arrow's velocity divided by 2.1, so an arrow moving at
                // (21, 0) gives them (10, 0).
                GetComponent<Rigidbody2D>().velocity = Arrow.GetComponent<arrow>().LastVelocity / 2.1f;
            }
            
        }
    }

    void FadeKnockback()
    {
        if (GetComponent<Rigidbody2D>().velocity != new Vector2(0f, 0f))
            GetComponent<Rigidbody2D>().velocity = Vector2.Lerp(GetComponent<Rigidbody2D>().velocity, new Vector2(0f, 0f), Time.deltaTime * Mob_Weight);
    }
    

    IEnumerator Hit(GameObject arrow)
    {
        HitKnockback(arrow);
        yield return new WaitForSeconds(0.1f);
    }
    IEnumerator startBite()
    {
        isBiting = true;
        float speedSave = speed;
        // Zeroing speed holds the mob still while it bites; speedSave restores it when the loop
        // ends.
        speed = 0;
        while (Alive && !OnTarget)
        {
            
            gameObject.GetComponent<Animator>().SetBool("bite", true);
            // Damage comes only after this wait and only if contact still holds, so a player who
            // leaves within 0.68 s takes no bite.
            yield return new WaitForSeconds(0.68f);
            // Hearts drop only while at least one remains and the player is not immortal. Mobs
            // whose names start with a Training prefix bite without a sound.
            if (PlayerController.hearts > 1 && !PlayerController.Immortality && !OnTarget)
            {
                if (gameObject.name.StartsWith("Cred"))
                {
                    AudioManager.audioManager.PlaySound("monsterBite");
                }
                else if (gameObject.name.StartsWith("HardCred"))
                {
                    AudioManager.audioManager.PlaySound("hardMonsterBite");
                }
                PlayerController.hearts--;
                GameManager.MainCamera.SendMessage("StartingShake", 1f);
            }
            else if (PlayerController.hearts == 1 && !PlayerController.Immortality && !OnTarget)
            {
                if (gameObject.name.StartsWith("Cred"))
                {
                    AudioManager.audioManager.PlaySound("monsterBite");
                }
                else if (gameObject.name.StartsWith("HardCred"))
                {
                    AudioManager.audioManager.PlaySound("hardMonsterBite");
                }
                PlayerController.hearts--;
                GameManager.MainCamera.SendMessage("StartingShake", 1f);
            }
            gameObject.GetComponent<Animator>().SetBool("bite", false);
        }
        speed = speedSave;
        isBiting = false;
    }

    void FindTargetDirection()
    {
        if (goToTarget == true)
        {
            Vector3 heading = transform.position - target.transform.position;
            var distance = heading.magnitude;
            // Dividing by the distance gives a unit vector, and subtracting it from the position
            // below moves the mob toward the target.
            direction = heading / distance; // This is now the normalized direction.
            if (!isTraining)
            {
                transform.position -= (direction.normalized * Time.deltaTime * speed);
            }
            else if (isTraining && distance >= 4)
            {
                transform.position -= (direction.normalized * Time.deltaTime * speed);
            }
        }
        FlipSide();
    }

    void FlipSide()
    {
        // direction points away from the target, so an angle under 90 degrees means the target
        // lies on the side opposite transform.right, and flipX is set true.
        float angle = Vector3.Angle(direction, transform.right);
        if (angle < 90)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
        else if (angle >= 90)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "bullet")
        {
            if (col.name.StartsWith("BattlefrostArrow"))
            {
                // This divides the current speed, so repeated frost hits compound: a speed of 4
                // becomes 1, then 0.25.
                speed = speed / 4;
                gameObject.GetComponent<SpriteRenderer>().color = new Color32(122, 233, 255, 255);
                AudioManager.audioManager.PlaySound("frostHitSound");
                StartCoroutine(Hit(col.gameObject));
                health = health - 10;
            }
            else if (col.name.StartsWith("BattleSuperArrow"))
            {
                AudioManager.audioManager.PlaySound("burning");
                StartCoroutine(Hit(col.gameObject));
                // Health is only lowered here; the next Update makes the death check.
                health = health - 100;
            }
            else
            {
                StartCoroutine(Hit(col.gameObject));
                health = health - 10;
            }
        }
        if (col.tag == "Player")
        {
            // OnTarget here means "not touching the player". A bite loop that is still waiting
            // goes on biting, so no second one starts.
            OnTarget = false;
            if (!isBiting)
            {
                StartCoroutine("startBite");
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            // Marks contact as ended, so the bite loop exits after its current wait without
            // dealing damage.
            OnTarget = true;
        }
    }
}
