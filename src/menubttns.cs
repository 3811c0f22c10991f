/*
 * Menu button handlers: load the AmongNight scene, quit the application, or open an external
 * profile page in the browser.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class menubttns : MonoBehaviour
{
    public void StartGame()
    {
        SceneManager.LoadScene("AmongNight");
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void twitter()
    {
        Application.OpenURL("https://twitter.com/example_studio");
    }
}
