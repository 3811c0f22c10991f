using UnityEngine;

/// <summary>
/// Pickup that follows the Coin arc with a slow spin and adds a super arrow on contact.
/// </summary>
public class SuperArrow : MonoBehaviour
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
        endPos = GameManager.Player.transform.position;
    }

    void FixedUpdate()
    {
        SlerpMove();
    }

    void SlerpMove()
    {
        // Rotates 20 degrees per second, slower than the frost arrow.
        transform.Rotate(new Vector3(0, 0, 20 * Time.deltaTime));
        // Calculate the middle point
        Vector3 centerPoint = (startPos + endPos) * 0.5F;

        // Random one unit offset of the arc centre gives the curve its bend.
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
            // The super arrow count is capped by the frost arrow upgrade; e.g. with a limit of 2
            // and 2 held, no arrow is added.
            if (PlayerController.superArrow + 1 <= PlayerPrefs.GetInt("shop_frostArrowsCount")) 
            {
                PlayerController.superArrow += 1;
            }
            // Set even when the cap blocks the increment.
            bufController.haveSuperArrow = true;
            Destroy(gameObject);
        }
    }
}
