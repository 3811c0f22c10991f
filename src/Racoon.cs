/*
 * Moves a raccoon sideways at a steady speed on every unpaused frame, leftward when runLeft is
 * set. It leaves GameManager.AllObjects and is destroyed outside the x range from -9 to 9.3, or
 * when a bullet-tagged collider hits it. A hit reports an achievement through PlayGames and plays
 * racoonDeath. It also spawns the drop, explosion and dust prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Racoon : MonoBehaviour
{
    public GameObject explosionEffect;
    
    public GameObject dustEffect;
    [SerializeField]
    private bool RandomizeSpeed;
    public GameObject drop;
    public bool runLeft;
    public float speedMin = 2;
    public float speedMax = 4;

    [SerializeField]
    private float speed = 2;

    void Start()
    {

        if (RandomizeSpeed)
        {
            // Float range including both ends; with the defaults the speed is between 2 and 4.
            speed = Random.Range(speedMin, speedMax);
        }
        if (runLeft)
        {
            // Mirrors the whole object, including its children and colliders, by negating x scale
            // once; the scale stays negated, so it is not redone each frame.
            gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        }

    }

    
    void Update()
    {
        if (!PauseGame.Pause)
        {
            checkDestroy();

            if (runLeft)
            {
                transform.position = new Vector3(transform.position.x - speed * Time.deltaTime, transform.position.y, transform.position.z);
            }
            else if (!runLeft)
            { 
                transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
            }
        }


    }

    void checkDestroy()
    {
        // Same bounds as the birds; spawn points must sit inside them, or the raccoon is removed
        // on its first frame.
        if (gameObject.transform.position.x <= -9f || gameObject.transform.position.x >= 9.3f)
        {
            GameManager.AllObjects.Remove(gameObject);
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "bullet")
        {


            // Reached through the static PlayGames.instance, so a PlayGames object must already
            // exist; the unlock is reported again on every kill.
            PlayGames.instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");

            AudioManager.audioManager.PlaySound("racoonDeath");
            Instantiate(drop, transform.position, Quaternion.identity);
            Instantiate(explosionEffect, transform.position, Quaternion.identity);
            Instantiate(dustEffect, transform.position, Quaternion.identity);
            GameManager.AllObjects.Remove(gameObject);
            Destroy(gameObject);
            
        }
    }
}
