/*
 * Moves a bird sideways at a steady speed on every unpaused frame. It removes itself from
 * GameManager.AllObjects and is destroyed when it leaves the x range from -9 to 9.3, or when a
 * bullet-tagged collider hits it. A hit also plays the crowDeath sound and spawns the drop and
 * dust prefabs at its position.
 */
using System.Collections.Generic;
using UnityEngine;

public class BufBird : MonoBehaviour
{ public GameObject dustEffect;
    [SerializeField]
    private bool RandomizeSpeed;
    public GameObject drop;
    
    public bool flyLeft;
    public float speedMin = 2;
    public float speedMax = 4;

    [SerializeField]
    private float speed = 2;

    
    void Start()
    {

        if (RandomizeSpeed)
        {
            // Float Random.Range includes both ends, so with the defaults the speed is any value
            // from 2 to 4 units per second.
            speed = Random.Range(speedMin, speedMax);
        }
    }

    
    void Update()
    {
        // While paused the bird neither moves nor checks its bounds.
        if (!PauseGame.Pause)
        {
            checkDestroy();

            if (flyLeft)
            {
                transform.position = new Vector3(transform.position.x - speed * Time.deltaTime, transform.position.y, transform.position.z);
            }
            else if (!flyLeft)
            {
                // Right-moving birds are mirrored with flipX; left-moving ones keep the sprite as
                // authored.
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
                transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
            }
        }
    }

    void checkDestroy()
    {
        // Spawn points must lie strictly inside this range; a bird placed at x = -9 would be
        // removed on its first unpaused frame.
        if (gameObject.transform.position.x <= -9f || gameObject.transform.position.x >= 9.3f)
        {
            // Removed from the shared list before Destroy, so AllObjects does not keep a reference
            // to a destroyed object.
            GameManager.AllObjects.Remove(gameObject);
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "bullet")
        {

            AudioManager.audioManager.PlaySound("crowDeath");
            Instantiate(drop, transform.position, Quaternion.identity);
            Instantiate(dustEffect, transform.position, Quaternion.identity);
            GameManager.AllObjects.Remove(gameObject);
            Destroy(gameObject);
            
        }
    }
}
