/*
 * Activates the Russian or the English tap-to-play object by eng_lang. A missing key reads as 0,
 * so Russian shows by default; neither object is disabled here.
 */
using UnityEngine;

public class tapToPlayMenu : MonoBehaviour
{
    [SerializeField] GameObject engTapToPlay;
    [SerializeField] GameObject rusTapToPlay;
    
    private void Start()
    {
        if (PlayerPrefs.GetInt("eng_lang") == 0)
        {
            rusTapToPlay.SetActive(true);
        }
        else
        {
            engTapToPlay.SetActive(true);
        }
    }
}
