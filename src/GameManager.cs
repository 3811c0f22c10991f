/*
 * Runs a play session and the saved progress around it. Awake writes defaults for any missing
 * PlayerPrefs keys and loads money. Start resets per-run counters outside training, caches scene
 * objects in statics and picks menu music. StartGame is gated by a flag set one second after
 * Start. It hides the tap prompt, starts the spawners, and starts coroutines for score, a screen
 * flash and the end timer. Money is a static that pickups such as Coin change directly. Each
 * frame, CheckMoney compares it with tempMoney to save it and refresh the labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// When true, Start skips the counter resets, the start delay and the logo shake, Update does
    /// nothing, and StartGame refuses to run.
    /// </summary>
    public bool isTraining;
    //Principal variable
    public static GameManager gameManager;
    /// <summary>
    /// Found by tag in Start; the pickups read its position in their own Start, so this lookup must
    /// already have happened.
    /// </summary>
    public static GameObject Player;
    public static List<GameObject> AllObjects;
    public GameObject Spawner;
    public static GameObject MainCamera;
    public static GameObject Darkness;
    //Player Process Variables
    public static int score;
    public static int kills;
    //Money
    public static int money;
    /// <summary>
    /// Last money value written to PlayerPrefs; CheckMoney saves only when money differs from it.
    /// </summary>
    int tempMoney;
    /// <summary>
    /// Money gained in the current run, zeroed in Start and shown as "+N" by CheckMoney.
    /// </summary>
    public static int currMoney;
    //Interface Components
    [Header("GUI")]
    public GameObject scoreText;
    public GameObject killsText;
    public GameObject TapToPlayGUI;
    public GameObject mainPanel;
    public GameObject MoneyText;
    public GameObject IngameMoney;
    public GameObject ShopMoney;
    public GameObject FlashImage;
    public Text killCount;
    //For End Level
    public float timeToEnd;
    public bool isEnd;
    public Image endTimer;
    /// <summary>
    /// Static, set false in Start and true one second later by CanStartGame, so taps in that first
    /// second are ignored.
    /// </summary>
    public static bool canStartGame;
    //GUI for ads
    [Header("AdsGUI")]
    public GameObject rewardPanel;
    public GameObject adErrorText;
    public GameObject loadingPanel;
    public GameObject rewardBttn;

    void Awake()
    {
        // Runs in Awake so that money and every default key exist before this object's Start reads
        // them.
        CheckPlayerPrefs();
    }

    void Start()
    {
        if (!isTraining) 
        {
            canStartGame = false;
            StartCoroutine(CanStartGame());
            // Shows the money CheckPlayerPrefs loaded in Awake; currMoney is zeroed only
            // afterwards.
            UpdateMoney();
            currMoney = 0;
            kills = 0;
            score = 0;
        }
        
        //Set all needed links
        gameManager = this;
        Player = GameObject.FindGameObjectWithTag("Player");
        MainCamera = GameObject.Find("Main Camera");
        //Start Game function only if we are not in the Training level
        if (!isTraining) 
        {
            StartCoroutine(CameraHit());
        }
        AllObjects = new List<GameObject>();
        AllObjects.Add(Player);
        AllObjects.Add(GameObject.FindGameObjectWithTag("ground"));
        AllObjects.Add(GameObject.FindGameObjectWithTag("bow"));
        Options();

        // Uses the field AudioManager filled from PlayerPrefs in its own Awake.
        if (AudioManager.audioManager.allowMusic) 
        {
            AudioManager.audioManager.musicSource.clip = Resources.Load("Audio/Music/Menu") as AudioClip;
            AudioManager.audioManager.musicSource.Play();
        }
        else
        {
            AudioManager.audioManager.musicSource.Stop();
        }
    }

    void Update()
    {
        if (!PauseGame.Pause && !isTraining) 
        {
            // Mirrors the ad controller's flag every frame, so the button appears and hides
            // without any other call.
            if (AdController.adController.canShowRewardAd)
            {
                rewardBttn.SetActive(true);
            }
            else
            {
                rewardBttn.SetActive(false);
            }
            CheckMoney();
        }
    }

    void Options()
    {
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
        QualitySettings.shadowCascades = 0;
        QualitySettings.shadowDistance = 15;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void StartGame()
    {
        // Both a second tap and a tap during the first second are dropped, because canStartGame
        // only becomes true after the delay.
        if (canStartGame && !isTraining) 
        {
            kills = 0;
            score = 0;
            TapToPlayGUI.SetActive(false);
            mainPanel.SetActive(true);
            
            // SendMessage calls StartSpawn on every script attached to the Spawner object.
            Spawner.SendMessage("StartSpawn");
            BufBirdSpawner.bufBirdSpawner.StartSpawn();
            RacoonSpawner.racoonSpawner.StartSpawn();
            StartCoroutine(ScoreCounting());
            gameManager.SendMessage("StartLightning");
            StartCoroutine(Flash());
            StartCoroutine(TimeToEndCounting());
            // Reads PlayerPrefs here, unlike Start, which reads AudioManager's allowMusic field.
            if (PlayerPrefs.GetInt("allowMusic") == 1) 
            {
                AudioManager.audioManager.musicSource.clip = Resources.Load("Audio/Music/Ingame") as AudioClip;
                AudioManager.audioManager.musicSource.Play();
            }
            else
            {
                AudioManager.audioManager.musicSource.Stop();
            }
            AudioManager.audioManager.PlaySound("start");
        }
    }

    public void AddScore(int newScoreValue)
    {
        score += newScoreValue;
    }

    public void AddKill(int newKillsValue) 
    {
        kills += newKillsValue;
        // Both labels show kills; score is never written to a label in this code.
        killsText.GetComponent<UnityEngine.UI.Text>().text = "" + kills;
        scoreText.GetComponent<UnityEngine.UI.Text>().text = "" + kills;
    }

    public void UpdateMoney()
    {
        MoneyText.GetComponent<UnityEngine.UI.Text>().text = "" + money;
        ShopMoney.GetComponent<UnityEngine.UI.Text>().text = "" + money;
    }

    /// <summary>
    /// Writes a default only for keys that are absent, so existing progress survives; ClearPrefs
    /// calls it again to reseed what it deleted.
    /// </summary>
    void CheckPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey("money"))
        {
            tempMoney = money = 0;
            PlayerPrefs.SetInt("money", money);
        }
        else
        {
            tempMoney = money = PlayerPrefs.GetInt("money");
            // The label is set only when a saved value exists, so MoneyText must be assigned by
            // Awake.
            MoneyText.GetComponent<UnityEngine.UI.Text>().text = "" + money;
        }

        if (!PlayerPrefs.HasKey("shop_ArrowHit"))
        {
            PlayerPrefs.SetInt("shop_ArrowHit", 0);
        }

        if (!PlayerPrefs.HasKey("shop_birdHPpercent"))
        {
            PlayerPrefs.SetFloat("shop_birdHPpercent", 0.6f);
        }

        if (!PlayerPrefs.HasKey("shop_birdFrostPercent"))
        {
            PlayerPrefs.SetFloat("shop_birdFrostPercent", 0.95f);
        }

        if (!PlayerPrefs.HasKey("shop_birdSuperPercent"))
        {
            PlayerPrefs.SetFloat("shop_birdSuperPercent", 0.95f);
        }

        if (!PlayerPrefs.HasKey("shop_frostArrowsCount"))
        {
            PlayerPrefs.SetInt("shop_frostArrowsCount", 1);
        }
        
        if (!PlayerPrefs.HasKey("shop_ultimate"))
        {
            PlayerPrefs.SetInt("shop_ultimate", 0);
        }

        if (!PlayerPrefs.HasKey("allowMusic"))
        {
            PlayerPrefs.SetInt("allowMusic", 1);
        }

        if (!PlayerPrefs.HasKey("allowSound"))
        {
            PlayerPrefs.SetInt("allowSound", 1);
        }

        if (!PlayerPrefs.HasKey("dontShowTraining"))
        {
            PlayerPrefs.SetInt("dontShowTraining", 0);
        }

        if (!PlayerPrefs.HasKey("highscore"))
        {
            PlayerPrefs.SetInt("highscore", 0);
        }

        if (!PlayerPrefs.HasKey("gameCompleted"))
        {
            PlayerPrefs.SetInt("gameCompleted", 0);
        }

        if (!PlayerPrefs.HasKey("showShopTip"))
        {
            PlayerPrefs.SetInt("showShopTip", 0);
        }

        if (!PlayerPrefs.HasKey("rateGame"))
        {
            PlayerPrefs.SetInt("rateGame", 0);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// allowMusic, allowSound, dontShowTraining and rateGame are not deleted, so those settings
    /// survive a reset. Reseeding runs before the shop check so that it reads the fresh defaults.
    /// </summary>
    public void ClearPrefs()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        PlayerPrefs.DeleteKey("money");
        PlayerPrefs.DeleteKey("shop_ArrowHit");
        PlayerPrefs.DeleteKey("shop_birdHPpercent");
        PlayerPrefs.DeleteKey("shop_birdFrostPercent");
        PlayerPrefs.DeleteKey("shop_birdSuperPercent");
        PlayerPrefs.DeleteKey("shop_frostArrowsCount");
        PlayerPrefs.DeleteKey("shop_ultimate");
        PlayerPrefs.DeleteKey("highscore");
        PlayerPrefs.DeleteKey("gameCompleted");
        PlayerPrefs.DeleteKey("showShopTip");
        money = 0;
        tempMoney = 0;
        PlayerPrefs.Save();
        CheckPlayerPrefs();
        AudioManager.audioManager.CheckmarksSet();
        Shop.itemShop.CheckAlreadyBought();
        // SendMessage calls StartHideClearAccept, passing 0, on every script attached to this
        // object.
        gameObject.SendMessage("StartHideClearAccept", 0f);
        UpdateMoney();
    }

    public void GiveAdminMoney()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        money = money + 100;
        tempMoney = money;
        // Example: 9950 plus 100 gives 10050, which is capped so 10000 is saved.
        if (money > 10000) 
        {
            money = 10000;
        }
        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.Save();
        UpdateMoney();
    }

    public void GiveAdReward()
    {
        AudioManager.audioManager.PlaySound("shopCoins");
        money = money + 40;
        tempMoney = money;
        rewardPanel.SetActive(true);
        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.Save();
        // Submits the whole money total, not the 40-coin reward, as the leaderboard score.
        PlayGames.instance.AddScoreToLeaderboard("LEADERBOARD_ID_PLACEHOLDER", money);
        UpdateMoney();
    }

    /// <summary>
    /// Example: a blue coin pickup raises money from 50 to 53 while tempMoney is still 50. The next
    /// frame saves 53, refreshes both money labels and shows "+3" if that was the run's only
    /// pickup.
    /// </summary>
    public void CheckMoney()
    {
        if (money != tempMoney)
        {
            tempMoney = money;
            PlayerPrefs.SetInt("money", money);
            PlayerPrefs.Save();
            UpdateMoney();
            IngameMoney.GetComponent<UnityEngine.UI.Text>().text = "+" + currMoney;
        }
    }

    //Coroutines
    IEnumerator CameraHit()
    {
        yield return new WaitForSeconds(0.4f);
        AudioManager.audioManager.PlaySound("logoHit");
        MainCamera.SendMessage("StartingShake", 2f);
    }

    IEnumerator ScoreCounting()
    {
        // Never ends on its own; it adds one point per second while the player is alive and pauses
        // counting during death.
        while (true) 
        {
            yield return new WaitForSeconds(1f);
            if (PlayerController.isAlive)
            { 
                AddScore(1);
            }
        }
    }

    IEnumerator Flash()
    {
        FlashImage.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        FlashImage.SetActive(false);
    }

    public void StartShowKillsCount()
    {
        if (PlayerPrefs.GetInt("shop_ultimate") == 1) 
        {
            // The string form is needed so StopCoroutine can cancel a display already running,
            // restarting its one-second timer.
            StopCoroutine("showKillsCount");
            StartCoroutine("showKillsCount");
        }
    }

    IEnumerator showKillsCount()
    {
        // While the ultimate bow is active, the streak label stays hidden.
        if (!Bow.bow.ultaBowGunActive)
        {
            killCount.gameObject.SetActive(false);
            // Streaks of one show an empty label; three kills in a row shows "x3".
            if (PlayerController.killsInARow > 1)
            {
                killCount.text = "x" + PlayerController.killsInARow;
            }
            else
            {
                killCount.text = "";
            }
            killCount.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            killCount.gameObject.SetActive(false);
        }
        else
        {
            killCount.gameObject.SetActive(false);
        }
    }

    IEnumerator TimeToEndCounting()
    {
        isEnd = false;
        float tempFillAmount = 1;
        // The loop stops when the player dies, leaving the fill where it was; a timeToEnd of 0
        // makes the step infinite, so it ends after the first tick.
        while (!isEnd && PlayerController.isAlive)
        {
            yield return new WaitForSeconds(1f);
            tempFillAmount = tempFillAmount - (1 / timeToEnd);
            endTimer.fillAmount = tempFillAmount;
            if (tempFillAmount <= 0)
            {
                isEnd = true;
                Debug.Log("Ты прошел игру!");
            }
        }
    }

    IEnumerator CanStartGame()
    {
        yield return new WaitForSeconds(1f);
        // This one-second delay is what lets StartGame begin accepting taps.
        canStartGame = true;
    }
}
