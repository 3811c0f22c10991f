using UnityEngine;

/// <summary>
/// Relays calls to the shared PlayGames.instance, so both methods throw if it is null.
/// </summary>
public class GPbttnHolder : MonoBehaviour
{
    public void ShowLeaderboards()
    {
        PlayGames.instance.ShowLeaderboardsUI();
    }

    public void ShowAchievements()
    {
        PlayGames.instance.ShowAchievementsUI();
    }
}
