using UnityEngine;

/// <summary>
/// Pickup that arcs from its spawn point to where the player stood at spawn time and pays out coins
/// on contact.
/// </summary>
public class Coin : MonoBehaviour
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
        // Picks whether the arc bows up or down with even odds.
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
        // The target is fixed at spawn; a moving player is not followed.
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

        // Shifting the centre one unit off the midpoint makes Slerp trace a curve; without it
        // start and end relative to the centre are opposite and the path has no defined bend.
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

    /// <summary>
    /// Any tag outside the listed ones gives no coins but is still destroyed.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (gameObject.tag == "GoldCoin")
            {
                AudioManager.audioManager.PlaySound("coin");
                GameManager.money += 1;
                GameManager.currMoney += 1;
            }
            else if (gameObject.tag == "goldenBag")
            {
                AudioManager.audioManager.PlaySound("shopCoins");
                // A golden bag pays 80 coins; coloured coins pay 1 to 4.
                GameManager.money += 80;
                GameManager.currMoney += 80;
            }
            else if(gameObject.tag == "GreenCoin")
            {
                AudioManager.audioManager.PlaySound("coin");
                GameManager.money += 2;
                GameManager.currMoney += 2;
            }
            else if (gameObject.tag == "BlueCoin")
            {
                AudioManager.audioManager.PlaySound("coin");
                GameManager.money += 3;
                GameManager.currMoney += 3;
            }
            else if (gameObject.tag == "RedCoin")
            {
                AudioManager.audioManager.PlaySound("coin");
                GameManager.money += 4;
                GameManager.currMoney += 4;
            }
            Destroy(gameObject);
        }
    }
}
