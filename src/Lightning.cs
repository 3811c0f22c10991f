/*
 * Registers a tree and bushes in GameManager.AllObjects, then flashes lightning at random
 * intervals forever. Each flash toggles the Darkness and lightning objects three times, 0.1 s
 * apart, and paints every sprite in AllObjects black or white. StartLightning is the entry point;
 * the static field points at the last instance to run Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lightning : MonoBehaviour {

    public static Lightning lightning;
    public GameObject Darkness;
    public GameObject LightningObj;
    public GameObject[] Bush;
    public GameObject Tree;

    // Use this for initialization
    void Start () {
        lightning = this;
    }

    public void StartLightning()
    {
        StartCoroutine(LightningC());
    }
    /// <summary>
    /// Every entry in AllObjects needs a SpriteRenderer. Calling StartLightning twice adds the tree
    /// and bushes again and runs two flash loops.
    /// </summary>
    IEnumerator LightningC()
    {
        GameManager.AllObjects.Add(Tree);
        for (int i = 0; i < Bush.Length; i++)
        {
            GameManager.AllObjects.Add(Bush[i]);
        }
        while (true)
        {
            // Int bounds exclude the maximum, so the wait is a whole 5 to 29 seconds.
            yield return new WaitForSeconds(Random.Range(5,30));
            Darkness.SetActive(false);
            LightningObj.SetActive(true);
            AudioManager.audioManager.PlaySound("thunder");
            for (int i = 0; i < GameManager.AllObjects.Count; i++)
            {
                GameManager.AllObjects[i].GetComponent<SpriteRenderer>().color = Color.black;
            }
            yield return new WaitForSeconds(0.1f);
            Darkness.SetActive(true);
            LightningObj.SetActive(false);
            for (int i = 0; i < GameManager.AllObjects.Count; i++)
            {
                GameManager.AllObjects[i].GetComponent<SpriteRenderer>().color = Color.white;
            }
            yield return new WaitForSeconds(0.1f);
            Darkness.SetActive(false);
            LightningObj.SetActive(true);
            for (int i = 0; i < GameManager.AllObjects.Count; i++)
            {
                GameManager.AllObjects[i].GetComponent<SpriteRenderer>().color = Color.black;
            }
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < GameManager.AllObjects.Count; i++)
            {
                GameManager.AllObjects[i].GetComponent<SpriteRenderer>().color = Color.white;
            }
            Darkness.SetActive(true);
            // Deactivating Darkness stopped any coroutines on it, so this restarts its pulsing,
            // such as SmoothLight.StartLight.
            Darkness.SendMessage("StartLight");
            LightningObj.SetActive(false);
        }
    }
}
