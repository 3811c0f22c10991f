// Jobs 1 to 7: a round from the tap to play through the special arrows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>Up and right of the bow, where Job07 shoots.</summary>
    static readonly Vector3 Sky = new Vector3(5, 5, 0);

    [Fact]
    public void Job01_TapToPlayStartsARound()
    {
        StartRound();
        // Keeps the player alive without shooting and makes the raccoon's 10% roll certain, so one
        // 45 s round shows every spawner at work.
        PlayerController.Immortality = true;
        Find("RacoonSpawner").GetComponent<RacoonSpawner>().percent = 0;
        var seen = new HashSet<string>();
        for (int i = 0; i < 45; i++)
        {
            Play("wait 1");
            seen.UnionWith(Engine.SceneObjects.Select(o => o.name).Where(n => n.EndsWith("(Clone)")));
        }
        Assert.False(Shown("TapToPlayGUI"));
        Assert.True(Shown("HUD"));
        Assert.Contains("Cred(Clone)", seen);
        Assert.Contains(seen, n => n.StartsWith("Bird"));
        Assert.Contains(seen, n => n.StartsWith("Racoon"));
        Assert.InRange(GameManager.score, 40, 50);
        Assert.InRange(Find("NightBar").GetComponent<Image>().fillAmount, 0.55f, 0.7f);
        Assert.True(Wrote("Play: thunder"));
        Assert.True(Wrote("Play: IngameMusic"));
        Assert.DoesNotContain(Lines, l => l.Contains("Exception"));

        // From a score of 76 on, each monster is still followed by a pause.
        GameManager.score = 80;
        int mobs = Count("Cred(Clone)") + Count("ExplosiveMob(Clone)");
        Play("wait 4.6");
        Assert.InRange(Count("Cred(Clone)") + Count("ExplosiveMob(Clone)") - mobs, 4, 6);
    }

    [Fact]
    public void Job02_DragAimsAndReleaseShoots()
    {
        StartRound();
        Play("stick -0.5 -0.5");
        var bow = Find("BowPrefab").transform;
        Assert.True(Shown("MiddleHand"));
        // Turned 45 degrees up and right.
        Assert.Equal(0.71f, bow.right.x, 2);
        Assert.Equal(0.71f, bow.right.y, 2);
        var start = bow.position;
        Play("release", "stick -0.5 -0.5", "release");
        Assert.Equal(1, Count("BattleArrow(Clone)"));
        Play("wait 0.3", "stick -0.5 -0.5", "release");
        Assert.Equal(2, Count("BattleArrow(Clone)"));
        var first = Find("BattleArrow(Clone)").transform.position;
        Assert.True(first.x > start.x + 2 && first.y > start.y + 2, "the arrow flies up and right, away from the drag");
    }

    [Fact]
    public void Job03_MonstersChaseAndBiteTheHeartsAway()
    {
        StartRound();
        Play("wait 4");
        var mob = Find("Cred(Clone)").transform;
        var player = Find("Player").transform.position;
        var far = (mob.position - player).magnitude;
        Play("wait 1");
        Assert.True((mob.position - player).magnitude < far - 1, "the monster closes in");
        for (int i = 0; i < 20 && PlayerController.isAlive; i++)
        {
            Play("wait 1");
        }
        Assert.True(Wrote("Play: monsterBite"));
        Assert.Equal(0, PlayerController.hearts);
        Assert.False(PlayerController.isAlive);
        Play("wait 2");
        Assert.True(Shown("GameOverPanel"));
    }

    /// <summary>Shoots the lowest monster until a streak of two shows and a coin drops.</summary>
    [Fact]
    public void Job04_ArrowsKillMonsters()
    {
        // The streak label shows only once the arrow storm is bought (GameManager.StartShowKillsCount).
        PlayerPrefs.SetInt("shop_ultimate", 1);
        StartRound();
        var labels = new List<string>();
        bool coin = false;
        for (int i = 0; i < 40 && !(labels.Contains("x2") && coin); i++)
        {
            var mob = Engine.SceneObjects.Where(o => o.name == "Cred(Clone)" || o.name == "ExplosiveMob(Clone)")
                .OrderBy(o => o.transform.position.y).FirstOrDefault();
            if (mob != null)
            {
                ShootAt(mob.transform.position);
            }
            Play("wait 0.1");
            if (Shown("KillCount"))
            {
                labels.Add(Label("KillCount"));
            }
            coin |= Count("coin_gold(Clone)") > 0;
        }
        Assert.True(GameManager.kills >= 2);
        Assert.Equal(GameManager.kills.ToString(), Label("KillsText"));
        Assert.Contains("x2", labels);
        Assert.True(coin, "a killed monster drops a coin");
        Assert.True(Wrote("Play Games: achievement ACHIEVEMENT_NEWBIE_ID unlocked"));
    }

    [Fact]
    public void Job05_CoinsFlyToThePlayerAndAddGold()
    {
        StartRound();
        // Drops each coin and the raccoon's bag where a mob died, as FlyingMob and Racoon do: the
        // coin's colour follows the score band, minutes into a round.
        var drops = new[] { "coin_gold", "coin_green", "coin_blue", "coin_rubin" }.Select(n => Resources.Load("Coins/" + n))
            .Append(Find("RacoonSpawner").GetComponent<RacoonSpawner>().racoonLeft.GetComponent<Racoon>().drop);
        foreach (var drop in drops)
        {
            UnityEngine.Object.Instantiate(drop, new Vector3(4, 2, 0), Quaternion.identity);
        }
        Play("wait 0.5");
        Assert.Equal(0, GameManager.money);
        Play("wait 1");
        Assert.Equal(0, Count("GoldenBag(Clone)") + Engine.SceneObjects.Count(o => o.name.StartsWith("coin_")));
        Assert.True(Wrote("Play: coin") && Wrote("Play: shopCoins"));
        Assert.Equal(90, GameManager.money);
        Assert.Equal(90, PlayerPrefs.GetInt("money"));
        Assert.Equal("+90", Label("IngameMoney"));
        Assert.Equal("90", Label("MoneyText"));
    }

    /// <summary>Shoots two health birds, a frost bird and a super bird, and collects what they drop.</summary>
    [Fact]
    public void Job06_BuffBirdsDropPotionAndArrows()
    {
        // Bought "Frost arrows 3": a frost pickup gives three.
        PlayerPrefs.SetInt("shop_frostArrowsCount", 3);
        StartRound();
        // A bite's worth, so that the potion has a heart to give back.
        PlayerController.hearts = 2;
        var spawner = Find("BirdSpawner").GetComponent<BufBirdSpawner>();
        foreach (var bird in new[] { spawner.birdHPLeft, spawner.birdHPLeft, spawner.birdFrostLeft, spawner.birdSuperLeft })
        {
            // Birds come by chance every 15 to 25 s: each one flies in just right of the bow's line.
            UnityEngine.Object.Instantiate(bird, new Vector3(0.6f, 1.5f, 0), Quaternion.identity);
            Play("stick 0 -1", "release", "wait 0.4");
        }
        Assert.Equal(0, Engine.SceneObjects.Count(o => o.name.StartsWith("Bird") && o.name.EndsWith("(Clone)")));
        Play("wait 1");
        Assert.Equal(3, PlayerController.hearts);
        Assert.Equal(3, bufController.frostArrowCount);
        Assert.Equal(1, PlayerController.superArrow);
        Assert.True(Shown("Frost") && Shown("Super"));
    }

    [Fact]
    public void Job07_FrostAndSuperButtonsArmTheBow()
    {
        // Bought "Frost arrows 2": a frost pickup gives two.
        PlayerPrefs.SetInt("shop_frostArrowsCount", 2);
        StartRound();
        // What a shot frost bird and super bird leave: the drops fly to the player.
        var spawner = Find("BirdSpawner").GetComponent<BufBirdSpawner>();
        foreach (var bird in new[] { spawner.birdFrostLeft, spawner.birdSuperLeft })
        {
            UnityEngine.Object.Instantiate(bird.GetComponent<BufBird>().drop, new Vector3(3, 2, 0), Quaternion.identity);
        }
        Play("wait 1.2");
        Assert.True(Shown("Frost") && Shown("Super"));
        ShootAt(Sky);
        Assert.Equal(1, Count("BattleArrow(Clone)"));
        Play("press Frost", "press Super");
        ShootAt(Sky);
        Assert.Equal(1, Count("BattleSuperArrow(Clone)"));
        Assert.Equal(0, Count("BattlefrostArrow(Clone)"));
        Assert.Equal(0, PlayerController.superArrow);
        Assert.False(Shown("Super"));
        ShootAt(Sky);
        Assert.Equal(1, Count("BattlefrostArrow(Clone)"));
        Assert.Equal(1, bufController.frostArrowCount);
        Assert.True(Shown("Frost"));
        ShootAt(Sky);
        ShootAt(Sky);
        Assert.Equal(2, Count("BattlefrostArrow(Clone)"));
        Assert.Equal(0, bufController.frostArrowCount);
        Assert.False(Shown("Frost"));
        Assert.Equal(2, Count("BattleArrow(Clone)"));
        Assert.Equal(1, Count("BattleSuperArrow(Clone)"));
    }
}
