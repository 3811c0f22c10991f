// Jobs 15 to 21 of DESIGN section 5: settings, the reward ad, Play Games, the training, the ending's
// menu, pause and the scene effects, played through the commands of examples/Play.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DigitalRuby.RainMaker;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Job15_SettingsSaveSwitchesClearProgressAndGiveAdminMoney()
    {
        // Progress of an earlier session.
        PlayerPrefs.SetInt("money", 9950);
        PlayerPrefs.SetInt("shop_ArrowHit", 1);
        PlayerPrefs.SetInt("shop_ultimate", 1);
        PlayerPrefs.SetInt("highscore", 42);
        Load("AmongNight");
        Play("press Music", "press Sound", "press AdminMoney");
        Assert.False(Find("Music").GetComponent<Toggle>().isOn);
        Assert.False(Find("Sound").GetComponent<Toggle>().isOn);
        Assert.False(Wrote("Play: menuClick"));
        Assert.Equal("10000", Label("MoneyText"));
        Assert.Equal(10000, PlayerPrefs.GetInt("money"));

        Play("press ClearProgress");
        Assert.True(Shown("ClearAccept"));
        Play("press ClearYes", "wait 0.1");
        Assert.False(Shown("ClearAccept"));
        Assert.Equal("0", Label("MoneyText"));
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "money", "shop_ArrowHit", "shop_ultimate", "highscore" }.Select(PlayerPrefs.GetInt));

        // A restart keeps the switches; switching music back on and the admin gold work again.
        Load("AmongNight");
        Assert.False(Find("Music").GetComponent<Toggle>().isOn);
        Assert.False(Find("Sound").GetComponent<Toggle>().isOn);
        Play("press Music", "press AdminMoney");
        Assert.True(Find("Music").GetComponent<Toggle>().isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("allowMusic"));
        Assert.Equal(0, PlayerPrefs.GetInt("allowSound"));
        Assert.Equal("100", Label("MoneyText"));
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void Job16_RewardAdShowsAfterAMinuteAndGivesGold()
    {
        Load("AmongNight");
        Play("wait 59");
        Assert.False(Shown("Reward"));
        Play("wait 1.2", "press Reward");
        Assert.True(Wrote("Rewarded video ad shown: " + AdController.rewardAd));
        Assert.Equal("40", Label("MoneyText"));
        Assert.Equal(40, PlayerPrefs.GetInt("money"));
        Assert.True(Shown("RewardPanel"));
        Assert.False(Shown("LoadingPanel"));
        Assert.False(Shown("Reward"));

        MobileAds.FailLoads = true;
        Play("wait 60.2", "press Reward");
        Assert.True(Shown("AdErrorText"));
        Assert.False(Shown("LoadingPanel"));
        Assert.Equal(40, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void Job17_PlayGamesSignsInAndItsButtonsShowTheReports()
    {
        Load("AmongNight");
        Assert.True(Wrote("Play Games: signed in"));
        Play("wait 1", "press Achievements", "press Leaderboards");
        Assert.True(Wrote("Play Games achievements: none"));
        Assert.True(Wrote("Play Games leaderboards: none"));

        // A round: one monster shot, then the idle player is bitten to death.
        Play("press TapToPlay");
        Shoot(WaitFor("Cred(Clone)", 20));
        Play("wait 1");
        Assert.True(Wrote("Play Games: achievement ACHIEVEMENT_NEWBIE_ID unlocked"));
        WaitFor("Retry", 90);
        Play("press Retry", "wait 1", "press Achievements", "press Leaderboards");
        Assert.Contains(Lines, l => l.StartsWith("Play Games achievements: ACHIEVEMENT_GIANT_KILLER_ID ")
            && l.EndsWith(", ACHIEVEMENT_NEWBIE_ID unlocked"));
        Assert.Contains("Play Games leaderboards: HIGHSCORE_LEADERBOARD_ID " + PlayerPrefs.GetInt("highscore")
            + ", MONEY_LEADERBOARD_ID " + PlayerPrefs.GetInt("money"), Lines);
    }

    [Fact]
    public void Job18_TrainingRunsFiveQuestsThenReplaysOrContinues()
    {
        Load("Training");
        PlayTraining();
        Play("press NotClear");
        Assert.True(Shown("AcceptPanel"));
        Play("press Yes", "wait 0.1");
        Assert.Equal(2, Lines.Count(l => l == "Scene loaded: Training"));
        Assert.False(Shown("LastPanel"));

        PlayTraining();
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
        Assert.True(Shown("TapToPlayRus"));
        Assert.False(Shown("TapToPlayEng"));

        PlayerPrefs.SetInt("eng_lang", 1);
        Load("Ending");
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
        Assert.Equal("Scene loaded: AmongNight", Lines.Last(l => l.StartsWith("Scene loaded")));
        Assert.True(Shown("TapToPlayEng"));
        Assert.False(Shown("TapToPlayRus"));
    }

    [Fact]
    public void Job20_PauseFreezesTheGameAndResumesIt()
    {
        StartRound();
        Play("wait 3", "press Pause");
        Assert.Equal(0f, Time.timeScale);
        string world = World();
        int score = GameManager.score;
        Play("wait 5");
        Assert.Equal(world, World());
        Assert.Equal(score, GameManager.score);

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

        // A shot shakes the camera (it rests again by the time the eyes show, below).
        GameObject mob = WaitFor("Cred(Clone)", 20);
        int kills = GameManager.kills;
        Assert.Equal(new Vector3(0, 1, 0), camera.transform.position);
        Shoot(mob, "release");
        Assert.NotEqual(new Vector3(0, 1, 0), camera.transform.position);
        // The dying mob is moved under the ceiling (where the knock-back leaves it is luck).
        for (int i = 0; i < 50 && GameManager.kills == kills; i++)
        {
            Play("wait 0.02");
        }
        mob.transform.position = new Vector3(mob.transform.position.x > 0 ? -4 : 4, 5.5f, 0);
        mob.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Play("wait 1");
        Assert.InRange(Find("BloodOnWall(Clone)").transform.position.y, 6f, 7f);

        // Lightning, with the flickering light and the rain sampled as time passes.
        var light = new List<float>();
        var rain = new List<float>();
        float saw = Find("Saw").transform.rotation.eulerAngles.z;
        for (int i = 0; i < 1500 && !Shown("LightningFlash"); i++)
        {
            Play("wait 0.02");
            light.Add(Find("Darkness").transform.localScale.x);
            rain.Add(Find("Rain").GetComponent<RainScript2D>().RainIntensity);
        }
        Assert.True(Shown("LightningFlash"));
        Assert.False(Shown("Darkness"));
        Assert.Equal(Color.black, Find("Tree").GetComponent<SpriteRenderer>().color);
        Assert.True(Wrote("Play: thunder"));
        Assert.NotEqual(saw, Find("Saw").transform.rotation.eulerAngles.z);
        Play("wait 0.4");
        Assert.False(Shown("LightningFlash"));
        Assert.True(Shown("Darkness"));
        Assert.Equal(Color.white, Find("Tree").GetComponent<SpriteRenderer>().color);
        Assert.True(light.Distinct().Count() > 3 && light.All(s => s > 0.85f && s < 1.15f));
        Assert.True(rain.Distinct().Count() > 1 && rain.All(r => r > -0.15f && r < 1.15f));

        // Eyes show in a bush; the shakes are over and the camera rests where it stood.
        GameObject eyes = WaitFor("Eyes(Clone)", 65);
        Assert.Equal(-3.5f, eyes.transform.position.y, 2);
        Assert.Equal(new Vector3(0, 1, 0), camera.transform.position);

        // The kill zone kills the player half a second after he enters it.
        Find("Player").transform.position = new Vector3(0, -8, 0);
        Play("wait 0.2");
        Assert.NotNull(Find("Player"));
        Play("wait 0.5");
        Assert.Null(Find("Player"));
        Assert.False(PlayerController.isAlive);
    }

    /// <summary>Shoots the training mobs as they come until the last panel shows.</summary>
    void PlayTraining()
    {
        for (int i = 0; i < 300 && !Shown("LastPanel"); i++)
        {
            GameObject mob = Engine.SceneObjects.FirstOrDefault(o => o.name.StartsWith("Training") && o.name.EndsWith("(Clone)"));
            if (mob != null)
            {
                Shoot(mob);
            }
            else
            {
                Play("wait 0.2");
            }
        }
        Assert.True(Shown("LastPanel"));
        Assert.True(Shown("Checkmark"));
    }

    /// <summary>Drags the stick away from the target (the arrow flies opposite the drag) and lets go.</summary>
    void Shoot(GameObject target, params string[] after)
    {
        Vector2 aim = ((Vector2)(target.transform.position - Find("Bow").transform.position)).normalized * -0.8f;
        Play(string.Create(CultureInfo.InvariantCulture, $"stick {aim.x} {aim.y}"));
        Play(after.Length > 0 ? after : new[] { "release", "wait 0.4" });
    }

    /// <summary>Lets time pass until an object of that name shows; returns it.</summary>
    GameObject WaitFor(string name, float seconds)
    {
        for (float t = 0; t < seconds && !Shown(name); t += 0.1f)
        {
            Play("wait 0.1");
        }
        Assert.True(Shown(name), name + " never showed");
        return Engine.SceneObjects.First(o => o.name == name && o.activeInHierarchy);
    }

    /// <summary>Every live sprite's name, position, turn and scale.</summary>
    static string World()
    {
        return string.Join(";", Engine.SceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<SpriteRenderer>() != null)
            .Select(o => o.name + o.transform.position + o.transform.rotation.eulerAngles.z + o.transform.localScale));
    }

    static string Label(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }
}
