// Jobs 8 to 14: raccoon, arrow storm, boss, explosive mob, game over, win and ending, shop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test reaches its feature by letting Defend fight like a player until a condition holds,
/// then checks scene objects, labels, saved prefs and the lines the game wrote.
/// </summary>
public class FightTests : GameTest
{
    /// <summary>
    /// Defend's default targets. Raccoons, birds, the boss and its eyes are not listed, so Defend
    /// never shoots them unless a caller passes other names.
    /// </summary>
    static readonly string[] Mobs = { "Cred(Clone)", "HardCred(Clone)", "ExplosiveMob(Clone)" };

    /// <summary>The nearest live monster of those names within reach (an exploding mob hides its sprite).</summary>
    static GameObject Nearest(string[] names, float reach = 6)
    {
        // Keeps objects with one of the names whose sprite is enabled, measures each from the bow
        // (not the player), drops any at or beyond reach and returns the closest. With mobs at 3
        // and 7 units and reach 6 it returns the one at 3; if only the one at 7 exists it returns
        // null.
        return Engine.SceneObjects.Where(o => names.Contains(o.name) && o.GetComponent<SpriteRenderer>().enabled)
            .Select(o => (o, d: (o.transform.position - Bow.bow.transform.position).magnitude))
            .Where(p => p.d < reach).OrderBy(p => p.d).Select(p => p.o).FirstOrDefault();
    }

    /// <summary>Plays as a player does: shoots the nearest monster until done() holds or the time is up.</summary>
    void Defend(float seconds, Func<bool> done = null, string[] targets = null)
    {
        // With done null, done?.Invoke() is null and null != true holds, so only the time limit
        // and the player's death end the loop. Time moves only through the Play commands inside,
        // so each pass advances it.
        for (float end = Time.time + seconds; Time.time < end && PlayerController.isAlive && done?.Invoke() != true;)
        {
            // Targets are looked up again on each pass, because the previous shot may have killed
            // the last nearest one.
            GameObject mob = Nearest(targets ?? Mobs);
            if (mob != null)
            {
                ShootAt(mob.transform.position);
            }
            else
            {
                // With nothing in reach, waiting a tenth of a second lets time pass, so the loop
                // cannot spin at a fixed Time.time.
                Play("wait 0.1");
            }
        }
    }

    /// <summary>Waits, not shooting, until the monsters have bitten the player to death.</summary>
    void Die()
    {
        // Up to 200 waits of 0.2 s, which is 40 s of game time; if the player is still alive after
        // that, the assert fails the test.
        for (int i = 0; i < 200 && PlayerController.isAlive; i++)
        {
            Play("wait 0.2");
        }
        Assert.False(PlayerController.isAlive);
    }

    [Fact]
    public void Job08_ShotRaccoonDropsGoldenBagWorth80()
    {
        // StartRound has already spent about a second before the tap, so the 39 s of Defend below
        // stops just short of the first raccoon check.
        StartRound();
        // Every check (the first at 40 s) spawns one, instead of one time in ten.
        RacoonSpawner.racoonSpawner.percent = 0;
        // A raccoon may come from either side, so both clone names are tried.
        Func<GameObject> racoon = () => Find("RacoonLeft(Clone)") ?? Find("RacoonRight(Clone)");
        Defend(39);
        Assert.Null(racoon());
        // Up to 5 more seconds, which covers the first check and lets the raccoon enter.
        Defend(5, () => racoon() != null);
        GameObject runner = racoon();
        Assert.NotNull(runner);
        // Comparing x before and after 0.2 s shows that it runs sideways.
        float x = runner.transform.position.x;
        Play("wait 0.2");
        Assert.NotEqual(x, runner.transform.position.x);
        // Shoot it once it is close, where the arrow cannot miss.
        Defend(10, () => runner == null || Math.Abs(runner.transform.position.x) < 2.5f);
        // The baseline is taken before the kill, so the difference below is the gold the bag
        // brought.
        int money = GameManager.money;
        // Up to five aimed shots. The loop stops early once the destroyed raccoon compares equal
        // to null.
        for (int i = 0; i < 5 && runner != null; i++)
        {
            ShootAt(runner.transform.position);
        }
        Assert.True(runner == null);
        Assert.True(Wrote("Play: racoonDeath"));
        Assert.True(Find("GoldenBag(Clone)") != null);
        // In 1.5 s the bag flies to the player and is collected, which also writes the coin sound
        // line.
        Play("wait 1.5");
        Assert.True(Find("GoldenBag(Clone)") == null);
        Assert.True(Wrote("Play: shopCoins"));
        // The bag counts for 80; the upper bound of 90 leaves room for up to 10 gold from other
        // coins landing in the same window.
        Assert.InRange(GameManager.money - money, 80, 90);
        // Money is written to prefs as soon as it changes.
        Assert.Equal(GameManager.money, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void Job09_StreakOfTenStartsFiveSecondArrowStorm()
    {
        PlayerPrefs.SetInt("shop_ultimate", 1); // bought earlier: the shop test buys items
        StartRound();
        // Defend keeps killing until the storm's image shows or 60 s pass; a streak of ten kills
        // starts the storm.
        Defend(60, () => Shown("UltimateImage"));
        Assert.True(Shown("UltimateImage"));
        Assert.True(PlayerController.killsInARow >= 10);
        // Shot sounds are counted from here, so only the three touches below add to the
        // difference.
        int shots = Lines.Count(l => l == "Play: shotSound");
        // In the storm each touch shoots at once, with no cooldown between shots.
        Play("stick 0 -0.9", "release", "stick 0.3 -0.9", "release", "stick -0.3 -0.9", "release");
        // Three shots with no wait between them: outside the storm the 0.3 s cooldown would drop
        // the second and third.
        Assert.Equal(3, Lines.Count(l => l == "Play: shotSound") - shots);
        Assert.True(Shown("IdleHand"), "a release lowers the bow");
        // The image must still show 4 s on and be gone 1 s later, which bounds the storm at about
        // five seconds.
        Play("wait 4");
        Assert.True(Shown("UltimateImage"));
        Play("wait 1");
        Assert.False(Shown("UltimateImage"));
        // The streak is reset when the storm ends.
        Assert.True(PlayerController.killsInARow < 10);
    }

    [Fact]
    public void Job10_BossSummonsOpensEyesDiesToEyeShotsAndLaterBites()
    {
        StartRound();
        // 58 s of play is just short of the boss; the next 4 s must bring it.
        Defend(58);
        Assert.Null(Find("Boss(Clone)"));
        Defend(4, () => Find("Boss(Clone)") != null);
        Assert.NotNull(Find("Boss(Clone)"));
        Assert.True(Wrote("Play: bossScream"));
        // The eyes are found once, right after the boss appears; an entry turns null when its eye
        // is destroyed.
        var eyes = new[] { Find("LeftEye"), Find("RightEye") };
        // An eye counts as open while its collider is enabled, because only then can an arrow hit
        // it.
        Func<bool> open = () => eyes.Any(e => e != null && e.GetComponent<Collider2D>().enabled);
        Assert.False(open());
        var summoned = new HashSet<GameObject>();
        Defend(25, () =>
        {
            // Summoned monsters are the flying mobs that drop no coin. They are gathered on every
            // pass, because Defend kills them before the eyes open. Objects without a FlyingMob
            // give null, and null == false is false, so they are left out.
            summoned.UnionWith(Engine.SceneObjects.Where(o => o.GetComponent<FlyingMob>()?.dropCoin == false));
            return open();
        });
        Assert.True(open());
        Assert.True(summoned.Count >= 4, "summoned " + summoned.Count);
        // Shoot the eyes while they are open, the monsters otherwise.
        for (float end = Time.time + 30; Time.time < end && eyes.Any(e => e != null);)
        {
            // Only an open eye is aimed at; a closed one would let the arrow pass through.
            GameObject eye = eyes.FirstOrDefault(e => e != null && e.GetComponent<Collider2D>().enabled);
            if (eye != null)
            {
                ShootAt(eye.transform.position);
            }
            else
            {
                // While both eyes are shut, a short Defend deals with the summoned monsters and
                // lets time pass until the eyes open.
                Defend(0.3f);
            }
        }
        Assert.True(eyes.All(e => e == null));
        Defend(5, () => Find("Boss(Clone)") == null);
        Assert.Null(Find("Boss(Clone)"));
        Assert.True(Wrote("Play Games: achievement YOUR_ACHIEVEMENT_ID_BOSS_KILLED unlocked"));
        // Killing the boss drops at least one ruby coin.
        Assert.NotEqual(0, Count("coin_rubin(Clone)"));
        // The next boss, left alone, bites the player dead. Its Inspector wait (80 s) is cut short to keep the test quick.
        typeof(MonsterSpawner).GetField("timeToBoss", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MonsterSpawner.monsterSpawner, 2);
        // After the private wait is cut to 2, the next boss comes within 10 s. GetField returns
        // null if the name does not match, and SetValue would then throw.
        Defend(10, () => Find("Boss(Clone)") != null);
        Assert.NotNull(Find("Boss(Clone)"));
        // Defend never targets the boss or its eyes, so the boss lives until it bites.
        Defend(60, () => Wrote("Play: bossBite"));
        Assert.True(Wrote("Play: bossBite"));
        // One frame after the bite, hearts are zero and the player is dead.
        Play("wait 0.1");
        Assert.Equal(0, PlayerController.hearts);
        Assert.False(PlayerController.isAlive);
    }

    [Fact]
    public void Job11_ExplosiveMobChasesCostsHeartOrDiesFromArrows()
    {
        StartRound();
        // The first explosive mob appears within 5 s of the tap.
        GameObject mob = WaitFor("ExplosiveMob(Clone)", 5);
        // Distance is measured to the player, whom the mob chases, not to the bow.
        Func<float> distance = () => (mob.transform.position - GameManager.Player.transform.position).magnitude;
        float far = distance();
        Play("wait 0.5");
        // In half a second it must close in by more than half a unit.
        Assert.True(distance() < far - 0.5f);
        // Nothing is shot, so within 10 s the mob reaches the player and blows up.
        for (int i = 0; i < 100 && mob != null; i++)
        {
            Play("wait 0.1");
        }
        Assert.True(mob == null);
        // That one explosion leaves the player with two hearts.
        Assert.Equal(2, PlayerController.hearts);
        Assert.True(Wrote("Play: explosion"));
        // The next one is shot down before it gets near.
        string[] creds = { "Cred(Clone)", "HardCred(Clone)" };
        // Only creds are shot, so this stops with the next explosive mob inside the bow's reach of
        // 6 and still unhurt.
        Defend(40, () => Nearest(new[] { "ExplosiveMob(Clone)" }) != null, creds);
        mob = Nearest(new[] { "ExplosiveMob(Clone)" });
        Assert.NotNull(mob);
        // Kills that are not flying mobs: those report a step of the giant killer achievement each.
        Func<int> others = () => GameManager.kills - Lines.Where(l => l.StartsWith("Play Games: achievement ACHIEVEMENT_GIANT_KILLER_ID "))
            .Select(l => int.Parse(l.Split(' ')[4])).LastOrDefault();
        // others() subtracts the step count from the last giant-killer line (its fifth
        // space-separated word) from total kills, and counts 0 steps if no such line exists. With
        // 12 kills and a last line reporting 9, it gives 3. An explosive mob is not a flying mob,
        // so its kill raises this by one.
        int kills = others();
        int hearts = PlayerController.hearts;
        // An exploding mob hides its sprite, so shooting stops as soon as it is hit, after at most
        // ten shots.
        for (int i = 0; i < 10 && mob.GetComponent<SpriteRenderer>().enabled; i++)
        {
            ShootAt(mob.transform.position);
        }
        Play("wait 0.5");
        Assert.True(mob == null);
        // Shot far from the player, the explosion costs no heart.
        Assert.Equal(hearts, PlayerController.hearts);
        Assert.Equal(kills + 1, others());
        Assert.Equal(GameManager.kills.ToString(), Label("KillsText"));
        // The shot mob also explodes, so there are two explosion lines in total.
        Assert.Equal(2, Lines.Count(l => l == "Play: explosion"));
    }

    [Fact]
    public void Job12_DeathScreenCountsAndSavesThenRetryReloads()
    {
        Load("AmongNight");
        // Idle on the menu past the first 120 s, after which a death ad may show.
        Play("wait 121", "press TapToPlay");
        // Twelve seconds of fighting gives a kill count above zero.
        Defend(12);
        Die();
        int kills = GameManager.kills;
        Assert.True(kills > 0);
        Play("wait 0.5");
        Assert.True(Shown("GameOverPanel"));
        Assert.False(Shown("HUD"));
        // Four seconds let the score counter finish counting up to the kill total.
        Play("wait 4");
        Assert.Equal(kills.ToString(), Label("Score"));
        Assert.True(Wrote("Play: ScoreCounter"));
        Assert.True(GameManager.currMoney > 0);
        Assert.Equal("+" + GameManager.currMoney, Label("EarnedMoney"));
        Assert.Equal(GameManager.money.ToString(), Label("TotalMoney"));
        // Prefs start empty in each test, so this round's kills become the highscore, which shows
        // NewHighscore.
        Assert.Equal(kills, PlayerPrefs.GetInt("highscore"));
        Assert.True(Shown("NewHighscore"));
        Assert.True(Wrote("Play Games: leaderboard HIGHSCORE_LEADERBOARD_ID best score " + kills));
        Assert.Contains(Label("Joke"), Find("GameOver").GetComponent<GameoverJoke>().jokesRus);
        Assert.True(Shown("RatePanel"));
        // RateNever closes the rating panel, and the shop tip is then shown.
        Play("press RateNever", "wait 0.1");
        Assert.False(Shown("RatePanel"));
        Assert.True(Shown("ShopTip"));
        // The death ad shows because the menu idle has passed 120 s.
        Assert.True(Wrote("Interstitial ad shown: " + AdController.deathAd));
        Play("press Retry");
        // Retry loads the scene a second time, so two scene-loaded lines are written.
        Assert.Equal(2, Lines.Count(l => l == "Scene loaded: AmongNight"));
        Play("wait 0.1");
        Assert.True(Shown("TapToPlayGUI"));
        Assert.False(Shown("GameOverPanel"));
        Assert.True(PlayerController.isAlive);
    }

    [Fact]
    public void Job13_NightRunsOutThenEndingPlaysAndUnlocksEndingButton()
    {
        Load("AmongNight");
        GameManager.gameManager.timeToEnd = 20; // a short night, over before the boss comes
        Assert.False(Shown("Ending"));
        Play("wait 1", "press TapToPlay");
        // Defend runs until the 20 s night is over, leaving the night bar empty and the player
        // alive.
        Defend(25, () => GameManager.gameManager.isEnd);
        Assert.Equal(0f, Find("NightBar").GetComponent<Image>().fillAmount);
        Assert.True(PlayerController.isAlive);
        // A death after the night ends leads to the win shutter instead of the game-over panel.
        Die();
        Play("wait 0.1");
        Assert.True(Shown("WinShutter"));
        Assert.False(Shown("GameOverPanel"));
        Assert.True(GameManager.kills > 0);
        Assert.Equal(GameManager.kills, PlayerPrefs.GetInt("highscore"));
        // The Ending scene loads 7.5 s after the shutter.
        Play("wait 7.5");
        Assert.True(Wrote("Scene loaded: Ending"));
        var frames = Find("EndingFrameChanger").GetComponent<EndingFrameChanger>().endingFrame;
        Play("wait 3");
        // The message types out letter by letter: after 3 s, one to three letters show, and the
        // message must start with them.
        Assert.InRange(Label("Text0").Length, 1, 3);
        Assert.StartsWith(Label("Text0"), frames[0].rusMessageText);
        Play("wait 8");
        // Eight more seconds finish the first frame's text.
        Assert.Equal(frames[0].rusMessageText, Label("Text0"));
        // Each Next button hides the previous frame and shows the next with its full message after
        // 3 s.
        for (int n = 1; n <= 5; n++)
        {
            Play("press Next" + n, "wait 3");
            Assert.False(Shown("Frame" + (n - 1)));
            Assert.True(Shown("Frame" + n));
            Assert.Equal(frames[n].rusMessageText, Label("Text" + n));
        }
        Play("press Next6", "wait 3");
        Assert.Equal(frames[6].rusMessageText, Label("Text6"));
        // The logo appears only about 10 s after the last frame's text.
        Assert.False(Shown("Logo"));
        Play("wait 10");
        Assert.True(Shown("Logo"));
        Assert.True(Wrote("Play Games: achievement YOUR_ACHIEVEMENT_ID_GAME_COMPLETED unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameCompleted"));
        // Back on the menu, the ending button shows because gameCompleted is saved.
        Play("press Play", "wait 0.1");
        Assert.True(Shown("Ending"));
    }

    [Fact]
    public void Job14_ShopSellsTiersWarnsAndCloses()
    {
        Load("AmongNight");
        // Two admin presses fund the purchases that follow: money reads 150 after the first buy
        // and 50 after the second.
        Play("press AdminMoney", "press AdminMoney", "press Shop");
        Assert.True(Shown("ShopUI"));
        Assert.False(Shown("TapToPlayGUI"));
        // Tiers show one at a time: Item2 is hidden until Item1 is bought.
        Assert.True(Shown("Item1") && !Shown("Item2"));
        Play("press Buy1");
        Assert.Equal(150, GameManager.money);
        Assert.Equal("150", Label("ShopMoney"));
        Assert.True(Shown("PurchasePanel"));
        Play("press ClosePurchase");
        Assert.False(Shown("PurchasePanel"));
        Assert.True(!Shown("Item1") && Shown("Item2"));
        Play("press Buy2", "press ClosePurchase");
        Assert.Equal(50, PlayerPrefs.GetInt("money"));
        // Buying two tiers saves level 2 of the arrow-hit upgrade.
        Assert.Equal(2, PlayerPrefs.GetInt("shop_ArrowHit"));
        // After the second tier, no further item of this line shows.
        Assert.True(!Shown("Item1") && !Shown("Item2"));
        // With 50 gold this item cannot be bought: money stays the same, a warning shows and no
        // purchase panel opens.
        Play("press Buy15");
        Assert.Equal(50, GameManager.money);
        Assert.True(Shown("Warning"));
        Assert.Equal("Нужно больше золота!", Label("WarningText"));
        Assert.False(Shown("PurchasePanel"));
        // The warning hides itself within 2.1 s.
        Play("wait 2.1");
        Assert.False(Shown("Warning"));
        Play("press CloseShop");
        Assert.False(Shown("ShopUI"));
        Assert.True(Shown("TapToPlayGUI"));
    }
}
