/*
 * On each unpaused frame, shows the shop tip only while the saved showShopTip value equals 1.
 */
using UnityEngine;

public class ShopTip : MonoBehaviour
{
    [SerializeField]
    private GameObject shopTip;

    void Update()
    {
        if (PauseGame.Pause)
        {
            return;
        }

        if (PlayerPrefs.GetInt("showShopTip") == 1)
        {
            shopTip.SetActive(true);
        }
        else
        {
            shopTip.SetActive(false);
        }
    }
}
