/*
 * On start, casts a very short ray upward from one unit above this object and, if it hits a
 * collider, spawns the BloodOnWall prefab at the hit point.
 */
using UnityEngine;

public class SpawnBloodOnWall : MonoBehaviour
{
 
    [SerializeField] private GameObject BloodOnWall;

    // Start is called before the first frame update
    void Start()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.up, Vector2.up, 0.01f);
        
        Debug.DrawLine(transform.position, Vector2.up, Color.green);

       if(hit.collider != null){
        Debug.Log("SVERHU POTOLOK");
        Instantiate(BloodOnWall, hit.point, Quaternion.identity);
       }
    }

}
