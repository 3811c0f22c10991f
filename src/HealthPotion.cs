using UnityEngine;

/// <summary>
/// Pickup that follows the Coin arc and restores one heart on contact.
/// </summary>
public class HealthPotion : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;
    private float timeCounter;
    private float startTime;
    private float RandomDirection;

    [SerializeField]
    private float speed = 0.4f;
    [SerializeField]
    private float journeyTime = 1.0F;

    // Use this for initialization
    void Start()
    {
        if (Random.value >= 0.5f)
        {
            RandomDirection = 1;
        }
        else
        {
            RandomDirection = -1;
        }
        startTime = Time.time;
        startPos = gameObject.transform.position;
        // Target is taken once; the potion flies to where the player was at spawn.
        endPos = GameManager.Player.transform.position;
    }

    void FixedUpdate()
    {
        SlerpMove();
    }

    void SlerpMove()
    {
        // Calculate the middle point
        Vector3 centerPoint = (startPos + endPos) * 0.5F;

        // A one unit offset from the midpoint gives Slerp a curved path, bowed up or down at
        // random.
        centerPoint -= new Vector3(0, RandomDirection, 0);

        // Get the relative positions of your startPos and endPos based 
        // on the new center
        Vector3 startRelCenter = startPos - centerPoint;
        Vector3 endRelCenter = endPos - centerPoint;

        // The fracJourney is the journey based on your journeyTime (in 
        // seconds) based on the current time.
        float fracJourney = (Time.time - startTime) / journeyTime;

        // Speherically interpolate between the start and end points, 
        // shouldn't have to change the frac value.
        transform.position = Vector3.Slerp(startRelCenter, endRelCenter, fracJourney);

        // Your new centerpoint is relative. Add it to the position 
        // so you can see it laying around in the environment.
        transform.position += centerPoint;
    }

    void MoveObjectDirectly()
    {
        timeCounter += Time.deltaTime;
        transform.position = Vector3.Lerp(startPos, endPos, speed * timeCounter);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Hearts cap at three; a pickup at full health is consumed with no effect.
            if (PlayerController.hearts < 3)
            {
                PlayerController.hearts = PlayerController.hearts + 1;
            }
            Destroy(gameObject);
        }
    }
}
