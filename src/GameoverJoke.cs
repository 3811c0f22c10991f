/*
 * Shows one random joke on the game-over screen. Update polls every frame until the game is
 * unpaused and the player is dead, then picks from the Russian or English array by eng_lang.
 * Generated latches, so the joke is chosen once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameoverJoke : MonoBehaviour
{
    public Text text;
    public string[] jokesRus;
    public string[] jokesEng;
    private string ChoosenJoke;
    private bool Generated;

    void Start()
    {
        Generated = false;
    }

    void Update()
    {
        if (PauseGame.Pause == false && PlayerController.isAlive == false && Generated == false)
        {
            if (PlayerPrefs.GetInt("eng_lang") == 0)
            {
                // Random.Range with int bounds excludes the maximum, so index spans the whole
                // array.
                int index = Random.Range(0, jokesRus.Length);
                text.text = jokesRus[index];
                Generated = true;
            }
            else
            {
                int index = Random.Range(0, jokesEng.Length);
                text.text = jokesEng[index];
                Generated = true;
            }
        }
    }
}
