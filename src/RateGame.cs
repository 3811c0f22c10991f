using UnityEngine;

/// <summary>
/// The panel follows the stored "rateGame" value on every unpaused frame, and only the value 1
/// shows it.
/// </summary>
public class RateGame : MonoBehaviour
{
    [SerializeField]
    private GameObject rateGamePanel;

	void Update ()
    {
        if (PauseGame.Pause)
        {
            return;
        }

        if (PlayerPrefs.GetInt("rateGame") == 1)
        {
            rateGamePanel.SetActive(true);
        }
        else
        {
            rateGamePanel.SetActive(false);
        }
	}

    /// <summary>
    /// This writes no pref, so the next unpaused Update restores visibility from "rateGame".
    /// </summary>
    public void NeverShowAgain()
    {
        if (PlayerPrefs.GetInt("rateGame") == 2)
        {
            rateGamePanel.SetActive(true);
        }
        else
        {
            rateGamePanel.SetActive(false);
        }
    }
 }
