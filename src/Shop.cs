/*
 * Runs the shop screen through the static itemShop. OpenShop and CloseShop swap ShopUI with
 * TapToPlayUI. CheckAlreadyBought reads the upgrade tiers saved in PlayerPrefs and shows, in each
 * chain, only the button for the next tier, hiding them all once the top tier is owned. BuyButton
 * calls ShowPurchase, CheckAlreadyBought and showWarning during a purchase. showWarning shows a
 * message for two seconds and drops any request made while one is showing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs.
    /// </summary>
    public static Shop itemShop;
    /// @cond
    public GameObject[] item;
    public Sprite[] itemIcons;
    [Header("UI")]
    public GameObject ShopUI;
    public GameObject purchasePanel;
    public Image boughtItemImage;
    public GameObject TapToPlayUI;
    public GameObject ShutterUI;
    public GameObject Flash;
    public GameObject warningMessage;
    public GameObject warningMessageText;

    [Header("Other")]
    public GameObject ItemHolderPrefab;
    public Transform grid;
    /// @endcond
    private bool warningActive = true;

    void Start ()
    {
        warningActive = false;
        itemShop = this;
    }

    public void OpenShop()
    {
        // Storing 2 hides the shop tip for good, since ShopTip shows it only on 1.
        PlayerPrefs.SetInt("showShopTip", 2);
        AudioManager.audioManager.PlaySound("menuClick");
        ShopUI.SetActive(true);


        CheckAlreadyBought();


        TapToPlayUI.SetActive(false);
    }

    public void CloseShop()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        // Clearing the guard along with the message lets the next warning show at once.
        warningActive = false;
        warningMessage.SetActive(false);
        ShopUI.SetActive(false);



        TapToPlayUI.SetActive(true);
    }

    public void ClosePurchase()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        purchasePanel.SetActive(false);
    }

    public void ShowPurchase(Sprite image)
    {
        AudioManager.audioManager.PlaySound("menuClick");
        boughtItemImage.GetComponent<Image>().sprite = image;
        itemShop.purchasePanel.SetActive(true);
    }

    /// <summary>
    /// Buttons follow saved values compared by exact equality against the numbers BuyButton writes.
    /// A value that matches no branch leaves the HP, frost arrow and ultimate buttons as they were.
    /// </summary>
    public void CheckAlreadyBought()
    {
        if (PlayerPrefs.GetInt("shop_ArrowHit") == 0)
        {
            item[0].SetActive(true);
            item[1].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("shop_ArrowHit") == 1)
        {
            item[0].SetActive(false);
            item[1].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("shop_ArrowHit") == 2)
        {
            item[0].SetActive(false);
            item[1].SetActive(false);
        }
        // 0.6 is the base HP tier; 0.4 means the chain is finished.
        if (PlayerPrefs.GetFloat("shop_birdHPpercent") == 0.6f)
        {
            item[2].SetActive(true);
            item[3].SetActive(false);
        }
        else if (PlayerPrefs.GetFloat("shop_birdHPpercent") == 0.5f)
        {
            item[2].SetActive(false);
            item[3].SetActive(true);
        }
        else if (PlayerPrefs.GetFloat("shop_birdHPpercent") == 0.4f)
        {
            item[2].SetActive(false);
            item[3].SetActive(false);
        }

        // 0.95 is the base tier. Any other unlisted value, including 0 for a missing key, is
        // rewritten to 0.95 and the buttons are left unchanged until the next call.
        if (PlayerPrefs.GetFloat("shop_birdFrostPercent") == 0.95f)
        {
            item[4].SetActive(true);
            item[5].SetActive(false);
            item[6].SetActive(false);
        }
        else if (PlayerPrefs.GetFloat("shop_birdFrostPercent") == 0.9f)
        {
            item[4].SetActive(false);
            item[5].SetActive(true);
            item[6].SetActive(false);
        }
        else if (PlayerPrefs.GetFloat("shop_birdFrostPercent") == 0.8f)
        {
            item[4].SetActive(false);
            item[5].SetActive(false);
            item[6].SetActive(true);
        }
        else if (PlayerPrefs.GetFloat("shop_birdFrostPercent") == 0.7f)
        {
            item[4].SetActive(false);
            item[5].SetActive(false);
            item[6].SetActive(false);
        }
        else
        {
            PlayerPrefs.SetFloat("shop_birdFrostPercent", 0.95f);
        }

        if (PlayerPrefs.GetFloat("shop_birdSuperPercent") == 0.95f)
        {
            item[7].SetActive(true);
            item[8].SetActive(false);
            item[9].SetActive(false);
        }
        else if (PlayerPrefs.GetFloat("shop_birdSuperPercent") == 0.9f)
        {
            item[7].SetActive(false);
            item[8].SetActive(true);
            item[9].SetActive(false);
        }
        else if (PlayerPrefs.GetFloat("shop_birdSuperPercent") == 0.8f)
        {
            item[7].SetActive(false);
            item[8].SetActive(false);
            item[9].SetActive(true);
        }
        else if (PlayerPrefs.GetFloat("shop_birdSuperPercent") == 0.7f)
        {
            item[7].SetActive(false);
            item[8].SetActive(false);
            item[9].SetActive(false);
        }
        else
        {
            PlayerPrefs.SetFloat("shop_birdSuperPercent", 0.95f);
        }

        // Frost arrow count 1 is the base and 5 is the maximum.
        if (PlayerPrefs.GetInt("shop_frostArrowsCount") == 1)
        {
            item[10].SetActive(true);
            item[11].SetActive(false);
            item[12].SetActive(false);
            item[13].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("shop_frostArrowsCount") == 2)
        {
            item[10].SetActive(false);
            item[11].SetActive(true);
            item[12].SetActive(false);
            item[13].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("shop_frostArrowsCount") == 3)
        {
            item[10].SetActive(false);
            item[11].SetActive(false);
            item[12].SetActive(true);
            item[13].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("shop_frostArrowsCount") == 4)
        {
            item[10].SetActive(false);
            item[11].SetActive(false);
            item[12].SetActive(false);
            item[13].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("shop_frostArrowsCount") == 5)
        {
            item[10].SetActive(false);
            item[11].SetActive(false);
            item[12].SetActive(false);
            item[13].SetActive(false);
        }

        // 0 shows the ultimate button and 1 hides it.
        if (PlayerPrefs.GetInt("shop_ultimate") == 0)
        {
            item[14].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("shop_ultimate") == 1)
        {
            item[14].SetActive(false);
        }
    }
    /// @cond
    public IEnumerator showWarning(string warning)
    {
        // A second call while a warning is showing ends at once and is not queued.
        if (warningActive)
        {
            yield break;
        }
        
        warningMessageText.GetComponent<Text>().text = warning;
        warningActive = true;
        warningMessage.SetActive(true);
        yield return new WaitForSeconds(2f);
        warningActive = false;
        warningMessage.SetActive(false);
    }
    IEnumerator buyFlash()
    {
        // Shows Flash for half a second.
        Flash.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Flash.SetActive(false);
    }
    /// @endcond
}
