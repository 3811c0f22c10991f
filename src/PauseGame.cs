using UnityEngine;

public class PauseGame : MonoBehaviour
{
    public static bool Pause;

    void Start()
    {
        Pause = false;
    }

    /// <summary>
    /// A time scale of 0 stops the physics and every WaitForSeconds until the game resumes.
    /// </summary>
    public void SwitchPause()
    {
        Pause = !Pause;
        if (Pause)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
}
