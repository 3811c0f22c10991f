/*
 * For as long as the object is enabled, waits a random 0 to 59 whole seconds. It then spawns
 * EyesObj at a random entry of pos and pauses 4 more seconds before repeating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BushEyes : MonoBehaviour
{
    [SerializeField]
    Vector3[] pos;

    public GameObject EyesObj;
    // Start is called before the first frame update

    void Start()
    {
        StartCoroutine(Eyes());
    }

    IEnumerator Eyes()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(0,60));
            Instantiate(EyesObj, pos[Random.Range(0, pos.Length)], Quaternion.identity);

            yield return new WaitForSeconds(4);            
        }
    }
}
