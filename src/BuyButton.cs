/*
 * Buys one shop item when its button is pressed. With a nonzero itemID and enough
 * GameManager.money, it takes the price, refreshes the money display, saves the item's upgrade
 * tier in PlayerPrefs and asks Shop to recompute which item buttons are visible. Without enough
 * money it shows Shop's two-second warning in English or Russian, chosen by eng_lang. Each id from
 * 1 to 15 shows icon itemID−1 and writes one key; ids in the same chain overwrite the same key
 * with a higher tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour
{
    /// @cond
    public int itemID;
    public int price;
    public Text buttonText;
    /// @endcond
    public void BuyItem()
    {
        // 0 means no id was set in the inspector, so the press only logs.
        if (itemID == 0)
        {
            Debug.Log("No item ID set");
            return;
        }
        // A price equal to the money succeeds and leaves exactly 0.
        if (price <= GameManager.money)
        {
            AudioManager.audioManager.PlaySound("shopCoins");
            GameManager.money -= price;
            GameManager.gameManager.UpdateMoney();

            // Order matters: the tier is written, then saved, and only then does
            // CheckAlreadyBought read it, so the bought button hides and the next tier's button
            // shows.
            setPlayerPrefs();
            PlayerPrefs.Save();
            Shop.itemShop.CheckAlreadyBought();
        }
        else if (price > GameManager.money)
        {
            if (PlayerPrefs.GetInt("eng_lang") == 1)
            {
                StartCoroutine(Shop.itemShop.showWarning("Need more gold!"));
            }
            else
            {
                StartCoroutine(Shop.itemShop.showWarning("Нужно больше золота!"));
            }
        }
    }

    /// @cond
    void setPlayerPrefs()
    {
        // Each value is the one CheckAlreadyBought looks for: id 6 stores 0.8 for
        // shop_birdFrostPercent, so Shop hides item[4] and item[5] and shows item[6].
        if (itemID == 1) // OFF Warning
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[0]);
            PlayerPrefs.SetInt("shop_ArrowHit", 1);
        }
        else if (itemID == 2) // Try OFF
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[1]);
            PlayerPrefs.SetInt("shop_ArrowHit", 2);
        }
        else if (itemID == 3) // HP second
        {
            // The HP chain stores 0.5 and then 0.4; Shop treats 0.6 as nothing bought.
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[2]);
            PlayerPrefs.SetFloat("shop_birdHPpercent", 0.5f);
        }
        else if (itemID == 4) // HP third
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[3]);
            PlayerPrefs.SetFloat("shop_birdHPpercent", 0.4f);
        }
        else if (itemID == 5) // FrostBird First
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[4]);
            PlayerPrefs.SetFloat("shop_birdFrostPercent", 0.9f);
        }
        else if (itemID == 6) // FrostBird Second
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[5]);
            PlayerPrefs.SetFloat("shop_birdFrostPercent", 0.8f);
        }
        else if (itemID == 7) // FrostBird Third
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[6]);
            PlayerPrefs.SetFloat("shop_birdFrostPercent", 0.7f);
        }
        else if (itemID == 8) // SuperBird First
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[7]);
            PlayerPrefs.SetFloat("shop_birdSuperPercent", 0.9f);
        }
        else if (itemID == 9) // SuperBird Second
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[8]);
            PlayerPrefs.SetFloat("shop_birdSuperPercent", 0.8f);
        }
        else if (itemID == 10) // SuperBird Third
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[9]);
            PlayerPrefs.SetFloat("shop_birdSuperPercent", 0.7f);
        }
        else if (itemID == 11) // FrostArrows 2
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[10]);
            // The frost arrow ids 11 to 14 store counts 2 to 5; Shop treats 1 as the starting
            // count.
            PlayerPrefs.SetInt("shop_frostArrowsCount", 2);
        }
        else if (itemID == 12) // FrostArrows 3
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[11]);
            PlayerPrefs.SetInt("shop_frostArrowsCount", 3);
        }
        else if (itemID == 13) // FrostArrows 4
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[12]);
            PlayerPrefs.SetInt("shop_frostArrowsCount", 4);
        }
        else if (itemID == 14) // FrostArrows 5
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[13]);
            PlayerPrefs.SetInt("shop_frostArrowsCount", 5);
        }
        else if (itemID == 15) // Ultimate
        {
            Shop.itemShop.ShowPurchase(Shop.itemShop.itemIcons[14]);
            PlayerPrefs.SetInt("shop_ultimate", 1);
        }
    }
    /// @endcond
}
