/*
 * Moves an enemy toward the player every unpaused frame and flips its sprite to face them. Each
 * bullet trigger costs 10 health and briefly flashes and slows the mob. It dies when its health
 * falls to zero, or on touching the player, which costs a heart unless Immortality is set. Death
 * plays the audio, hides the sprite, counts a kill, untags the object and destroys it 0.479 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveMob : MonoBehaviour
{
    /// <summary>
    /// Must be set above zero in the inspector; at 0 the mob dies on its first unpaused Update.
    /// </summary>
    [SerializeField] private float health = 0;
    public GameObject blood;
    public GameObject[] Splatters;
    public float speed;
    
    GameObject gameManager;
    [SerializeField] GameObject target = null;
    bool Alive;
    Vector3 direction = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        target = GameManager.Player;
        gameManager = GameManager.gameManager.gameObject;
        Alive = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Stops moving and checking health while paused; once Alive is false, Update does nothing,
        // so Death is started only once from here.
        if (!PauseGame.Pause && Alive)
        {
            CheckHealth();
            FindTargetDirection();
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
        gameObject.GetComponent<AudioSource>().Play();
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameManager.GetComponent<GameManager>().AddKill(1);
        gameObject.tag = "Untagged";
        yield return new WaitForSeconds(0.479f);
        GameManager.AllObjects.Remove(this.gameObject);
        Object.Destroy(this.gameObject);
    }
    IEnumerator DelaySpeed(float NewSpeed)
    {
        float temp = speed;
        speed = NewSpeed;
        yield return new WaitForSeconds(0.3f);
        speed += temp - NewSpeed;
    }
    /// <summary>
    /// Flashes red for 0.1 s, then sets a fixed tint rather than restoring the previous color.
    /// </summary>
    IEnumerator Hit()
    {
        GetComponent<SpriteRenderer>().color = new Color(1f, 0.28627450980392155f, 0.28627450980392155f, 1f);
        yield return new WaitForSeconds(.1f);
        GetComponent<SpriteRenderer>().color = new Color(0.4862745098039216f, 0.4862745098039216f, 0.4862745098039216f, 1f);
        // Each hit halves speed for 0.3 s, then gives back what it took, so overlapping hits end at
        // the full speed.
        StartCoroutine(DelaySpeed(speed/2));
    }
    
    void FindTargetDirection()
    {
        // Points from the player to the mob, so subtracting it below moves the mob toward the
        // player at speed units per second.
        Vector3 distance = transform.position - target.transform.position;
        float vectorLength = distance.magnitude;
        direction = distance / vectorLength;
        transform.position -= direction.normalized * Time.deltaTime * speed;
        FlipSide();
    }
    void FlipSide()
    {
        // An angle under 90 degrees means the mob is to the right of the player. For example,
        // player at x=0 and mob at x=5 gives direction (1,0,0), angle 0, so flipX is set.
        var angle = Vector3.Angle(direction, transform.right);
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
        // Bullet damage applies even after death has started, but CheckHealth no longer runs by
        // then.
        if (col.tag == "bullet")
        {
            StartCoroutine(Hit());
            health -= 10;
        }
        if (col.tag == "Player" && Alive)
        {            
            // With several hearts left, contact also shakes the camera; on the last heart there is
            // no shake. With Immortality set or no hearts left, nothing happens and the mob keeps
            // chasing. Either contact path still counts a kill through Death.
            if (PlayerController.hearts > 1 && !PlayerController.Immortality)
            {
                PlayerController.hearts--;
                Alive = false;
                GameManager.MainCamera.SendMessage("StartingShake", 0.6f);
                StartCoroutine(Death());
            }
            else if (PlayerController.hearts == 1 && !PlayerController.Immortality)
            {
                PlayerController.hearts--;
                Alive = false;
                StartCoroutine(Death());
            }
        }
    }
}
