/*
 * Watches every frame for the player's death while the game is unpaused, and stores a beaten
 * highscore in PlayerPrefs and on the leaderboard. It then plays either the win sequence or the
 * death screen, depending on GameManager's isEnd flag and the saved "gameCompleted" value. The
 * death screen starts two counting coroutines that tick the score and the earned money up on
 * screen with sounds. Because Update keeps running after death, paired boolean flags stop each
 * sequence from being started again on later frames. Retry restores normal time and reloads the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Start, so other scripts reach whichever instance ran Start last.
    /// </summary>
    public static GameOver gameOver;
    public GameObject bossTip;
    /// <summary>
    /// Hidden whenever either end sequence begins.
    /// </summary>
    [SerializeField] GameObject Panel;
    [SerializeField] GameObject GameOverPanel;
    [SerializeField] GameObject highscoreText;
    [SerializeField] GameObject winShutter;
    [SerializeField] Text Score;
    [SerializeField] Text Highscore;
    [SerializeField] Text TotalMoney;
    [SerializeField] Text EarnedMoney;
    /// <summary>
    /// Each pair works the same way: "Set" means a count has finished and "Setting" means its
    /// coroutine is running. DeathScreen checks both before starting a counter, so a counter is
    /// never started twice.
    /// </summary>
    bool isScoreSet;
    bool isScoreSetting;
    bool isEarnedMoneySet;
    bool isEarnedMoneySetting;
    bool isEndActionStarted;
    bool isDeathScreenShown;
    /// <summary>
    /// Raised by Update when this run beats the stored highscore. Update overwrites the stored
    /// value straight away, so increaseScore cannot detect the new record by comparison alone and
    /// needs this flag to show the banner.
    /// </summary>
    bool isNewHighscore;

    // Start is called before the first frame update
    void Start()
    {
        gameOver = this;
        bossTip.SetActive(false);
        isScoreSet = false;
        isScoreSetting = false;
        isEndActionStarted = false;
        isDeathScreenShown = false;
        isEarnedMoneySet = false;
        isEarnedMoneySetting = false;
        // GetInt returns 0 when no highscore has been saved yet, so a first run shows 0.
        Highscore.text = PlayerPrefs.GetInt("highscore").ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing below runs while the player is alive or the game is paused; once dead, this
        // block is entered on every unpaused frame.
        if (!PauseGame.Pause && !PlayerController.isAlive) 
        {
            // These preferences are only ever raised from 0 to 1 here, after the first death.
            if (PlayerPrefs.GetInt("showShopTip") == 0) PlayerPrefs.SetInt("showShopTip", 1);
            if (PlayerPrefs.GetInt("rateGame") == 0) PlayerPrefs.SetInt("rateGame", 1);
            // The money total is submitted on each frame this branch runs, not just once.
            PlayGames.instance.AddScoreToLeaderboard("MONEY_LEADERBOARD_ID", GameManager.money);
            // Three cases: a finished run before the game was ever completed plays the win
            // sequence; a lost run before completion shows the death screen; any run after
            // completion shows the death screen. A finished run with "gameCompleted" still 0
            // matches none once isEndActionStarted is set.
            if (GameManager.gameManager.isEnd && !isEndActionStarted && PlayerPrefs.GetInt("gameCompleted") == 0)
            {
                AudioManager.audioManager.musicSource.Stop();
                if (PlayerPrefs.GetInt("highscore") < GameManager.kills)
                {
                    PlayGames.instance.AddScoreToLeaderboard("HIGHSCORE_LEADERBOARD_ID", GameManager.kills);
                    PlayerPrefs.SetInt("highscore", GameManager.kills);
                    PlayerPrefs.Save();
                }
                Panel.SetActive(false);
                StartCoroutine(PlayerWin());
                // Without this flag, the next dead frame would start PlayerWin again.
                isEndActionStarted = true;
            }
            else if (!GameManager.gameManager.isEnd && PlayerPrefs.GetInt("gameCompleted") == 0)
            {
                if (!isDeathScreenShown)
                {
                    if (PlayerPrefs.GetInt("highscore") < GameManager.kills)
                    {
                        PlayGames.instance.AddScoreToLeaderboard("HIGHSCORE_LEADERBOARD_ID", GameManager.kills);
                        PlayerPrefs.SetInt("highscore", GameManager.kills);
                        PlayerPrefs.Save();
                        isNewHighscore = true;
                    }
                    // Set before the coroutine starts, so the next frame skips this block.
                    isDeathScreenShown = true;
                    StartCoroutine(DeathScreen());
                }
            }
            else if (PlayerPrefs.GetInt("gameCompleted") == 1 && !isDeathScreenShown)
            {
                if (PlayerPrefs.GetInt("highscore") < GameManager.kills)
                {
                    PlayGames.instance.AddScoreToLeaderboard("HIGHSCORE_LEADERBOARD_ID", GameManager.kills);
                    PlayerPrefs.SetInt("highscore", GameManager.kills);
                    PlayerPrefs.Save();
                    isNewHighscore = true;
                }
                isDeathScreenShown = true;
                StartCoroutine(DeathScreen());
            }
        }
    }

    /// <summary>
    /// After a 0.35 s delay, plays the death music (or stops music if it is disabled), swaps Panel
    /// for GameOverPanel, and starts the counters. If isEnd is true but "gameCompleted" is 0,
    /// neither branch runs and only the ad request below happens.
    /// </summary>
    IEnumerator DeathScreen()
    {
        yield return new WaitForSeconds(0.35f);
        if (!GameManager.gameManager.isEnd)
        {
            if (AudioManager.audioManager.allowMusic)
            {
                if (!GameManager.gameManager.isEnd)
                {
                    // Loads the clip from a Resources folder; the cast yields null if the asset is
                    // not an AudioClip.
                    AudioManager.audioManager.musicSource.clip = Resources.Load("Audio/Music/DeathScreen") as AudioClip;
                    AudioManager.audioManager.musicSource.loop = false;
                    AudioManager.audioManager.musicSource.Play();
                }
                else AudioManager.audioManager.musicSource.Stop();
            }
            else AudioManager.audioManager.musicSource.Stop();
            Panel.SetActive(false);
            GameOverPanel.SetActive(true);
            if (!isScoreSet && !isScoreSetting)
            {
                StartCoroutine(increaseScore());
                isScoreSetting = true;
            }
            if (!isEarnedMoneySet && !isEarnedMoneySetting)
            {
                // The total is written at once; only the earned amount is animated.
                TotalMoney.text = GameManager.money.ToString();
                StartCoroutine(increaseEarnedMoney());
                isEarnedMoneySetting = true;
            }
        }
        else if (GameManager.gameManager.isEnd && PlayerPrefs.GetInt("gameCompleted") == 1)
        {
            if (AudioManager.audioManager.allowMusic)
            {
                AudioManager.audioManager.musicSource.clip = Resources.Load("Audio/Music/DeathScreen") as AudioClip;
                AudioManager.audioManager.musicSource.loop = false;
                AudioManager.audioManager.musicSource.Play();
            }
            else AudioManager.audioManager.musicSource.Stop();
            Panel.SetActive(false);
            GameOverPanel.SetActive(true);
            if (!isScoreSet && !isScoreSetting)
            {
                StartCoroutine(increaseScore());
                isScoreSetting = true;
            }
            if (!isEarnedMoneySet && !isEarnedMoneySetting)
            {
                TotalMoney.text = GameManager.money.ToString();
                StartCoroutine(increaseEarnedMoney());
                isEarnedMoneySetting = true;
            }
        }
        // Runs whichever branch was taken above.
        if (AdController.adController.canShowAd) AdController.adController.RequestInterstitialAd();
        yield break;
    }

    /// <summary>
    /// Counts the displayed score from 0 up to GameManager.kills, one step at a time, with the
    /// delay picked by kills. For example, with kills 60 each step waits 0.01 s, which is shorter
    /// than a frame at 60 fps, so each step effectively takes one frame. With kills 0 nothing
    /// ticks; the loop waits once for 0.1 s and exits.
    /// </summary>
    IEnumerator increaseScore()
    {
        int score = 0;
        Score.text = score.ToString();
        yield return new WaitForSeconds(1f);
        while (true)
        {
            if (score < GameManager.kills)
            {
                Score.text = (++score).ToString();
                AudioManager.audioManager.PlaySound("ScoreCounter");
            }
            if (GameManager.kills < 8)
                yield return new WaitForSeconds(0.1f);
            else if (GameManager.kills >= 8 && GameManager.kills < 50)
                yield return new WaitForSeconds(0.035f);
            else if (GameManager.kills >= 50 && GameManager.kills < 100)
                yield return new WaitForSeconds(0.01f);
            else if (GameManager.kills >= 100 && GameManager.kills < 180)
                yield return new WaitForSeconds(0.005f);
            else if (GameManager.kills >= 180)
                yield return new WaitForSeconds(0.001f);
            // Checked after the wait, so the final number stays on screen for one delay before the
            // banner check.
            if (score == GameManager.kills) break;
        }
        // Update has usually saved the beaten highscore already; the banner shows either way.
        if(isNewHighscore || PlayerPrefs.GetInt("highscore") < GameManager.kills)
        {
            PlayGames.instance.AddScoreToLeaderboard("HIGHSCORE_LEADERBOARD_ID", GameManager.kills);
            highscoreText.SetActive(true);
            PlayerPrefs.SetInt("highscore", GameManager.kills);
            PlayerPrefs.Save();
        }
        // Marks the count finished and frees the running flag.
        isScoreSet = true;
        isScoreSetting = false;
        yield break;
    }

    /// <summary>
    /// Counts "+N" up to GameManager.currMoney one coin at a time. From 1500 upward it jumps
    /// straight to the full amount with a single sound: with currMoney 2000, the first pass shows
    /// "+2000" and leaves the loop.
    /// </summary>
    IEnumerator increaseEarnedMoney()
    {
        int totalMoney = 0;
        int earnedMoney = 0;
        EarnedMoney.text = earnedMoney.ToString();
        yield return new WaitForSeconds(1f);
        while(true)
        {
            if(earnedMoney < GameManager.currMoney)
            {
                if(GameManager.currMoney >= 1500)
                {
                    AudioManager.audioManager.PlaySound("shopCoins");
                    EarnedMoney.text = "+" + GameManager.currMoney.ToString();
                    break;
                }
                EarnedMoney.text = "+" + (++earnedMoney).ToString();
                AudioManager.audioManager.PlaySound("coin");
            }
            // Bigger amounts get shorter delays, so large totals finish in a similar time.
            if (GameManager.currMoney < 8)
                yield return new WaitForSeconds(0.09f);
            else if (GameManager.currMoney >= 8 && GameManager.currMoney < 50)
                yield return new WaitForSeconds(0.033f);
            else if (GameManager.currMoney >= 50 && GameManager.currMoney < 100)
                yield return new WaitForSeconds(0.009f);
            else if (GameManager.currMoney >= 100 && GameManager.currMoney < 180)
                yield return new WaitForSeconds(0.0048f);
            else if (GameManager.currMoney >= 180)
                yield return new WaitForSeconds(0.00001f);
            if (totalMoney == GameManager.money && earnedMoney == GameManager.currMoney)
                break;
        }
        isEarnedMoneySet = true;
        isEarnedMoneySetting = true;
        yield break;
    }

    /// <summary>
    /// Stops every coroutine on the Lightning instance, shows the win shutter, and plays a timed
    /// series of sounds over 2 s of waits. It does not open GameOverPanel or start the counters.
    /// </summary>
    IEnumerator PlayerWin()
    {
        Lightning.lightning.StopAllCoroutines();
        winShutter.SetActive(true);
        AudioManager.audioManager.PlaySound("thunder");
        yield return new WaitForSeconds(0.5f);
        AudioManager.audioManager.PlaySound("logoHit");
        AudioManager.audioManager.PlaySound("monsterDeath");
        yield return new WaitForSeconds(1f);
        AudioManager.audioManager.PlaySound("monsterDeath2");
        AudioManager.audioManager.PlaySound("monsterDeath3");
        yield return new WaitForSeconds(0.5f);
        AudioManager.audioManager.PlaySound("monsterDeath3");
        AudioManager.audioManager.PlaySound("monsterDeath");
        yield break;
    }

    public void Retry()
    {
        AudioManager.audioManager.PlaySound("menuClick");
        // Time.timeScale is global and survives a scene load, so it must be reset here.
        Time.timeScale = 1f;
        SceneManager.LoadScene("AmongNight");
    }
}
