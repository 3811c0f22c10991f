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
    /// Stores 2, which neither Update nor a later death turns back into 1.
    /// </summary>
    public void NeverShowAgain()
    {
        PlayerPrefs.SetInt("rateGame", 2);
        PlayerPrefs.Save();
        rateGamePanel.SetActive(false);
    }
 }
