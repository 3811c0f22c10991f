/*
 * Hides its own object on start unless gameCompleted is non-zero; a missing key reads as 0.
 * OpenScene loads a scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowEndButton : MonoBehaviour
{
    private void Start()
    {
        if (PlayerPrefs.GetInt("gameCompleted") == 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void OpenScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
