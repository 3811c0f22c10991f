using UnityEngine;

public class arrow : MonoBehaviour
{
    /// <summary>
    /// The velocity before the physics step, so a trigger hit still reads the arrow's flight.
    /// </summary>
    public Vector2 LastVelocity;

    void FixedUpdate()
    {
        LastVelocity = GetComponent<Rigidbody2D>().velocity;
    }
}
