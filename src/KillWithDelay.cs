/*
 * When the player enters this trigger, waits delayTime seconds, then marks the player dead and
 * destroys the player object; each entry starts its own timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class KillWithDelay : MonoBehaviour
{
    [SerializeField] private float delayTime;

    IEnumerator kill(GameObject Player) {
        yield return new WaitForSeconds(delayTime);
        PlayerController.isAlive = false;
            Destroy(Player);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.tag == "Player") {
            StartCoroutine(kill(other.gameObject));
        }
    }

}
