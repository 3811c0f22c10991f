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
        Time.timeScale = Pause ? 0f : 1f;
    }
}
