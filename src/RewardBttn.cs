/*
 * Button handler that shows the loading panel and asks AdController for a rewarded video;
 * AdController's callbacks hide the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardBttn : MonoBehaviour
{
    public void ShowRewardAd()
    {
        GameManager.gameManager.loadingPanel.SetActive(true);
        AdController.adController.RequestRewardedVideo();
    }
}
