/*
 * Random-walks the object's scale every delay seconds by one step up or down, within min and max.
 * Start launches the walk, and StartLight relaunches it, for example after the object was
 * deactivated. Calling StartLight while a walk is running adds a second one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmoothLight : MonoBehaviour
{
    [SerializeField] private float min;
    [SerializeField] private float max;
    [SerializeField] private float delay = 0.03f;
    [SerializeField] private float step = 0.1f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Light());
    }
    public void StartLight()
    {
        StartCoroutine(Light());
    }
    IEnumerator Light()
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            int rand_val = Random.Range(0, 2);
            // The new x and y are both derived from the current x, and the two-argument Vector3
            // sets z to 0. With min 1, max 2 and step 0.1, a scale of 2.0 only shrinks on a flip
            // of 1; a flip of 0 leaves it unchanged. A scale outside the range that doesn't match
            // either edge case stays put until a matching flip.
            if (transform.localScale.x >= max && transform.localScale.y >= max && rand_val == 1)
            {
                transform.localScale = new Vector3(transform.localScale.x - step, transform.localScale.x - step);
            }
            else if (transform.localScale.x <= min && transform.localScale.y <= min && rand_val == 0)
            {
                transform.localScale = new Vector3(transform.localScale.x + step, transform.localScale.x + step);
            }
            else if (transform.localScale.x >= min && transform.localScale.y >= min && transform.localScale.x <= max && transform.localScale.y <= max)
            {
                switch (rand_val)
                {
                    case 0:
                        transform.localScale = new Vector3(transform.localScale.x + step, transform.localScale.x + step);
                        break;
                    case 1:
                        transform.localScale = new Vector3(transform.localScale.x - step, transform.localScale.x - step);
                        break;
                }
            }
        }
    }
}
