using UnityEngine;

public class saw : MonoBehaviour
{
    public float speed = 0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // speed is in degrees per second around z. A paused game freezes the saw.
        if(!PauseGame.Pause)
            gameObject.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * speed);
    }
}
