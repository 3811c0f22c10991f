// Jobs 15 to 21: settings, the reward ad, Play Games, the training, the ending's
// menu, pause and the scene effects, played through the commands of examples/Play.
using System.Collections.Generic;
using System.Linq;
using DigitalRuby.RainMaker;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Menu, ad, Play Games, training, ending, pause and scene-effect tests, each driven by the same
/// commands a player types.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void Job15_SettingsSaveSwitchesClearProgressAndGiveAdminMoney()
    {
        // Progress of an earlier session.
        PlayerPrefs.SetInt("money", 9950);
        // These keys are among the progress that ClearYes must zero below.
        PlayerPrefs.SetInt("shop_ArrowHit", 1);
        PlayerPrefs.SetInt("shop_ultimate", 1);
        PlayerPrefs.SetInt("highscore", 42);
        // The training and rating choices are set so the test can show that clearing keeps them.
        PlayerPrefs.SetInt("dontShowTraining", 1);
        PlayerPrefs.SetInt("rateGame", 2);
        Load("AmongNight");
        Play("press Music", "press Sound", "press AdminMoney");
        Assert.False(Find("Music").GetComponent<Toggle>().isOn);
        Assert.False(Find("Sound").GetComponent<Toggle>().isOn);
        // None of the presses, the two switch presses included, writes a menu-click line.
        Assert.False(Wrote("Play: menuClick"));
        // The admin gold takes 9950 to 10000, on screen and in prefs.
        Assert.Equal("10000", Label("MoneyText"));
        Assert.Equal(10000, PlayerPrefs.GetInt("money"));

        // Backing out keeps the progress.
        Play("press ClearProgress", "press ClearNo");
        // ClearNo closes the confirm panel and changes no prefs.
        Assert.False(Shown("ClearAccept"));
        Assert.Equal(10000, PlayerPrefs.GetInt("money"));
        Play("press ClearProgress");
        Assert.True(Shown("ClearAccept"));
        Play("press ClearYes", "wait 0.1");
        Assert.False(Shown("ClearAccept"));
        Assert.Equal("0", Label("MoneyText"));
        // Select(PlayerPrefs.GetInt) reads the four cleared keys in order, and each must now be 0.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "money", "shop_ArrowHit", "shop_ultimate", "highscore" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(1, PlayerPrefs.GetInt("dontShowTraining"));
        Assert.Equal(2, PlayerPrefs.GetInt("rateGame"));

        // A restart keeps the switches; switching music back on plays the menu music, and the admin gold works again.
        Load("AmongNight");
        // The switch states come back from prefs after the scene is rebuilt.
        Assert.False(Find("Music").GetComponent<Toggle>().isOn);
        Assert.False(Find("Sound").GetComponent<Toggle>().isOn);
        // The baseline lets the check below count only the play started by switching music on.
        int played = Lines.Count(l => l == "Play: MenuMusic");
        Play("press Music", "press AdminMoney");
        Assert.True(Find("Music").GetComponent<Toggle>().isOn);
        Assert.Equal(played + 1, Lines.Count(l => l == "Play: MenuMusic"));
        Assert.Equal(1, PlayerPrefs.GetInt("allowMusic"));
        Assert.Equal(0, PlayerPrefs.GetInt("allowSound"));
        // Starting from cleared gold, one admin press gives 100.
        Assert.Equal("100", Label("MoneyText"));
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void Job16_RewardAdShowsAfterAMinuteAndGivesGold()
    {
        Load("AmongNight");
        // Before a minute has passed, the reward button stays hidden.
        Play("wait 59");
        Assert.False(Shown("Reward"));
        // At about 60.2 s the button shows, and pressing it plays the ad and pays 40 gold.
        Play("wait 1.2", "press Reward");
        Assert.True(Wrote("Rewarded video ad shown: " + AdController.rewardAd));
        Assert.Equal("40", Label("MoneyText"));
        Assert.Equal(40, PlayerPrefs.GetInt("money"));
        Assert.True(Shown("RewardPanel"));
        Assert.False(Shown("LoadingPanel"));
        Assert.False(Shown("Reward"));
        Play("press CloseReward");
        Assert.False(Shown("RewardPanel"));

        // From here ad loads fail, so the next reward press only shows the error.
        MobileAds.FailLoads = true;
        // Another 60.2 s passes before the button shows again.
        Play("wait 60.2", "press Reward");
        Assert.True(Shown("AdErrorText"));
        Assert.False(Shown("LoadingPanel"));
        // The failed ad pays nothing, so the gold stays at 40.
        Assert.Equal(40, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void Job17_PlayGamesSignsInAndItsButtonsShowTheReports()
    {
        Load("AmongNight");
        // Sign-in happens as the menu scene loads.
        Assert.True(Wrote("Play Games: signed in"));

        // A round: one monster shot, then the idle player is bitten to death.
        Play("wait 1", "press TapToPlay");
        // The first cred is shot as soon as it shows; that kill unlocks the newbie achievement.
        ShootAt(WaitFor("Cred(Clone)", 20).transform.position);
        Play("wait 1");
        Assert.True(Wrote("Play Games: achievement ACHIEVEMENT_NEWBIE_ID unlocked"));
        // Left idle, the player is bitten to death, and the game-over Retry button appears within
        // 90 s.
        WaitFor("Retry", 90);
        Play("press Retry", "wait 1", "press Achievements", "press Leaderboards");
        // The achievements report lists the giant-killer progress and ends with the unlocked
        // newbie achievement.
        Assert.Contains(Lines, l => l.StartsWith("Play Games achievements: ACHIEVEMENT_GIANT_KILLER_ID ")
            && l.EndsWith(", ACHIEVEMENT_NEWBIE_ID unlocked"));
        // The leaderboards report carries the saved highscore and money.
        Assert.Contains("Play Games leaderboards: HIGHSCORE_LEADERBOARD_ID " + PlayerPrefs.GetInt("highscore")
            + ", MONEY_LEADERBOARD_ID " + PlayerPrefs.GetInt("money"), Lines);
    }

    [Fact]
    public void Job18_TrainingRunsFiveQuestsThenReplaysOrContinues()
    {
        Load("Training");
        // One pass through all five quests ends on the last panel.
        PlayTraining();
        Play("press NotClear");
        Assert.True(Shown("AcceptPanel"));
        // Confirming in the accept panel reloads Training from the start.
        Play("press Yes", "wait 0.1");
        Assert.Equal(2, Lines.Count(l => l == "Scene loaded: Training"));
        Assert.False(Shown("LastPanel"));

        PlayTraining();
        // NextScene saves the skip flag, unlocks the trained achievement and loads the main scene.
        Play("press NextScene");
        Assert.Equal(1, PlayerPrefs.GetInt("dontShowTraining"));
        Assert.True(Wrote("Play Games: achievement ACHIEVEMENT_TRAINED_KID_ID unlocked"));
        Assert.True(Wrote("Scene loaded: AmongNight"));
        Assert.NotNull(Find("TapToPlay"));
    }

    [Fact]
    public void Job19_EndingMenuPlaysExitsAndOpensTwitterInTheSavedLanguage()
    {
        Load("AmongNight");
        // With no language saved, the menu shows the Russian tap-to-play.
        Assert.True(Shown("TapToPlayRus"));
        Assert.False(Shown("TapToPlayEng"));

        // The language is set before the Ending scene loads, so that scene and the menu after it
        // read English.
        PlayerPrefs.SetInt("eng_lang", 1);
        Load("Ending");
        // Each Next button appears only once its frame's text has finished, so the test waits up
        // to 20 s for each.
        for (int n = 1; n <= 6; n++)
        {
            WaitFor("Next" + n, 20);
            Play("press Next" + n);
        }
        WaitFor("Logo", 30);
        Play("press Twitter", "press Exit");
        Assert.True(Wrote("Open URL: https://twitter.com/example_studio"));
        Assert.True(Wrote("Application.Quit"));
        Play("press Play", "wait 0.1");
        // Only the latest scene-loaded line matters, since Ending was loaded earlier in the test.
        Assert.Equal("Scene loaded: AmongNight", Lines.Last(l => l.StartsWith("Scene loaded")));
        Assert.True(Shown("TapToPlayEng"));
        Assert.False(Shown("TapToPlayRus"));
    }

    [Fact]
    public void Job20_PauseFreezesTheGameAndResumesIt()
    {
        StartRound();
        // Pausing sets the time scale to 0.
        Play("wait 3", "press Pause");
        Assert.Equal(0f, Time.timeScale);
        string world = World();
        int score = GameManager.score;
        Play("wait 5");
        // After 5 s paused, the sprite snapshot and the score are unchanged, so nothing moved and
        // nothing scored.
        Assert.Equal(world, World());
        Assert.Equal(score, GameManager.score);

        // A second press resumes; within 2 s sprites move and the score rises.
        Play("press Pause", "wait 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(world, World());
        Assert.True(GameManager.score > score);
    }

    [Fact]
    public void Job21_SceneEffectsPlay()
    {
        StartRound();
        Play("wait 1");
        GameObject camera = Find("Main Camera"), title = Find("Title");
        Assert.Equal(16, title.GetComponent<TextMesh>().fontSize);
        Assert.Equal(0.0625f, title.GetComponent<TextMesh>().characterSize, 4);

        // A shot shakes the camera.
        GameObject mob = WaitFor("Cred(Clone)", 20);
        // The kill baseline tells the loop below when the shot has killed the mob.
        int kills = GameManager.kills;
        Vector3 rest = camera.transform.position;
        ShootAt(mob.transform.position);
        // The camera is checked right after the shot, while the shake is still moving it.
        Assert.NotEqual(rest, camera.transform.position);
        // The dying mob is moved under the ceiling (where the knock-back leaves it is luck).
        for (int i = 0; i < 50 && GameManager.kills == kills; i++)
        {
            // Polls in 0.02 s steps, up to a second, until the kill is counted.
            Play("wait 0.02");
        }
        // The mob goes to the side opposite its x, under the ceiling: at x 1.2 it moves to (-4,
        // 5.5).
        mob.transform.position = new Vector3(mob.transform.position.x > 0 ? -4 : 4, 5.5f, 0);
        // Zero velocity keeps it where it was put, so its blood lands at a known height.
        mob.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        Play("wait 1");
        // The blood splat ends between 6 and 7 on y.
        Assert.InRange(Find("BloodOnWall(Clone)").transform.position.y, 6f, 7f);

        // Lightning, with the flickering light and the rain sampled as time passes.
        var light = new List<float>();
        var rain = new List<float>();
        // The saw's direction before the flash; the flash must turn it.
        Vector3 saw = Find("Saw").transform.right;
        for (int i = 0; i < 1500 && !Shown("LightningFlash"); i++)
        {
            // Samples light and rain every 0.02 s, for at most 1500 steps (30 s), until a
            // lightning flash shows.
            Play("wait 0.02");
            light.Add(Find("Darkness").transform.localScale.x);
            rain.Add(Find("Rain").GetComponent<RainScript2D>().RainIntensity);
        }
        Assert.True(Shown("LightningFlash"));
        // During the flash, Darkness hides and the tree turns black; 0.4 s later both return.
        Assert.False(Shown("Darkness"));
        Assert.Equal(Color.black, Find("Tree").GetComponent<SpriteRenderer>().color);
        Assert.True(Wrote("Play: thunder"));
        Assert.NotEqual(saw, Find("Saw").transform.right);
        Play("wait 0.4");
        Assert.False(Shown("LightningFlash"));
        Assert.True(Shown("Darkness"));
        Assert.Equal(Color.white, Find("Tree").GetComponent<SpriteRenderer>().color);
        // The light's scale took more than three distinct values, all between 0.85 and 1.15.
        Assert.True(light.Distinct().Count() > 3 && light.All(s => s > 0.85f && s < 1.15f));
        // The rain intensity changed at least once and stayed between -0.15 and 1.15.
        Assert.True(rain.Distinct().Count() > 1 && rain.All(r => r > -0.15f && r < 1.15f));

        // Eyes show in a bush.
        GameObject eyes = WaitFor("Eyes(Clone)", 65);
        // The eyes sit at y -3.5, checked to two decimals.
        Assert.Equal(-3.5f, eyes.transform.position.y, 2);

        // The kill zone kills the player half a second after he enters it.
        Find("Player").transform.position = new Vector3(0, -8, 0);
        // 0.2 s into the kill zone the player still exists; by 0.7 s he has been destroyed.
        Play("wait 0.2");
        Assert.NotNull(Find("Player"));
        Play("wait 0.5");
        Assert.Null(Find("Player"));
        Assert.False(PlayerController.isAlive);
    }

    /// <summary>Shoots the training mobs as they come until the last panel shows.</summary>
    void PlayTraining()
    {
        // At most 300 passes. A pass with a mob shoots and then waits 0.4 s; a pass without one
        // waits 0.2 s.
        for (int i = 0; i < 300 && !Shown("LastPanel"); i++)
        {
            // Any clone whose name starts with Training counts as a quest mob.
            GameObject mob = Engine.SceneObjects.FirstOrDefault(o => o.name.StartsWith("Training") && o.name.EndsWith("(Clone)"));
            if (mob != null)
            {
                ShootAt(mob.transform.position);
                Play("wait 0.1");
            }
            else
            {
                Play("wait 0.2");
            }
        }
        Assert.True(Shown("LastPanel"));
        Assert.True(Shown("Checkmark"));
    }

    /// <summary>Every live sprite's name, position, turn and scale.</summary>
    static string World()
    {
        // Joins each active sprite's name, position, right vector and x scale into one string, so
        // that two equal snapshots mean nothing moved, turned or resized.
        return string.Join(";", Engine.SceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<SpriteRenderer>() != null)
            .Select(o => string.Join(" ", o.name, o.transform.position.x, o.transform.position.y, o.transform.right.x, o.transform.right.y, o.transform.localScale.x)));
    }
}
