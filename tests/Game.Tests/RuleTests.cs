// The rules, branches and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// Puts a clone of the prefab on the target, so the next physics step makes them meet.
    /// </summary>
    static GameObject Drop(GameObject prefab, GameObject target)
    {
        // The clone takes only the target's position, with identity rotation, and is returned for
        // later checks.
        return Object.Instantiate(prefab, target.transform.position, Quaternion.identity);
    }

    [Fact]
    public void Shop_EachItemWritesItsTierAndShowsTheNext()
    {
        Load("AmongNight");
        // Purchases are checked against GameManager.money, so this sets the starting balance that
        // each price is taken from.
        GameManager.money = 10000;
        Play("press Shop");
        var tiers = new (string key, float value)[]
        {
            ("shop_ArrowHit", 1), ("shop_ArrowHit", 2), ("shop_birdHPpercent", 0.5f), ("shop_birdHPpercent", 0.4f),
            ("shop_birdFrostPercent", 0.9f), ("shop_birdFrostPercent", 0.8f), ("shop_birdFrostPercent", 0.7f),
            ("shop_birdSuperPercent", 0.9f), ("shop_birdSuperPercent", 0.8f), ("shop_birdSuperPercent", 0.7f),
            ("shop_frostArrowsCount", 2), ("shop_frostArrowsCount", 3), ("shop_frostArrowsCount", 4),
            ("shop_frostArrowsCount", 5), ("shop_ultimate", 1)
        };
        // Zero-based indices of the last tier in each upgrade line: 1 ends shop_ArrowHit, 3
        // shop_birdHPpercent, 6 and 9 the frost and super percents, 13 shop_frostArrowsCount and
        // 14 shop_ultimate; after these no follow-on item is required.
        int[] lastOfLine = { 1, 3, 6, 9, 13, 14 };
        for (int i = 0; i < tiers.Length; i++)
        {
            // The expected balance is read before buying, from the current money minus the integer
            // shown on Item(i+1)'s price label.
            int money = GameManager.money - int.Parse(Label("Item" + (i + 1) + "Price"));
            Play("press Buy" + (i + 1), "press ClosePurchase");
            Assert.Equal(money, PlayerPrefs.GetInt("money"));
            // Keys ending in "percent", in any case, are read as floats and all others as ints, so
            // shop_birdHPpercent uses GetFloat and shop_ArrowHit uses GetInt.
            float saved = tiers[i].key.ToLower().EndsWith("percent") ? PlayerPrefs.GetFloat(tiers[i].key) : PlayerPrefs.GetInt(tiers[i].key);
            Assert.Equal(tiers[i].value, saved);
            Assert.False(Shown("Item" + (i + 1)));
            // A bought item must hide and, unless it ends its line, Item(i+2) must appear; for i =
            // 1 the line ends, so Item3 is not required.
            Assert.True(lastOfLine.Contains(i) || Shown("Item" + (i + 2)));
        }
    }

    [Fact]
    public void Prefs_DefaultsAreWritten()
    {
        Load("AmongNight");
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("shop_birdHPpercent"));
        Assert.Equal(0.95f, PlayerPrefs.GetFloat("shop_birdFrostPercent"));
        Assert.Equal(0.95f, PlayerPrefs.GetFloat("shop_birdSuperPercent"));
        Assert.Equal(1, PlayerPrefs.GetInt("shop_frostArrowsCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("allowMusic"));
        Assert.Equal(1, PlayerPrefs.GetInt("allowSound"));
        // These keys are only required to exist; their values are not checked.
        Assert.True(new[] { "money", "shop_ultimate", "highscore", "gameCompleted", "dontShowTraining", "rateGame" }.All(PlayerPrefs.HasKey));
    }

    [Fact]
    public void SuperArrowPickups_CapAtTheFrostArrowCount()
    {
        StartRound();
        // The pickup prefab is the drop field on the left super bird's BufBird component.
        var super = BufBirdSpawner.bufBirdSpawner.birdSuperLeft.GetComponent<BufBird>().drop;
        Drop(super, GameManager.Player);
        Drop(super, GameManager.Player);
        Play("wait 0.1");
        // With the default shop_frostArrowsCount of 1, the second pickup adds nothing.
        Assert.Equal(1, PlayerController.superArrow);
        Assert.True(bufController.haveSuperArrow);
        // Raising the pref mid-round lets the next pickup count, so the test expects the cap to be
        // read when a pickup lands rather than at round start.
        PlayerPrefs.SetInt("shop_frostArrowsCount", 2);
        Drop(super, GameManager.Player);
        Play("wait 0.1");
        Assert.Equal(2, PlayerController.superArrow);
    }

    [Fact]
    public void Bow_LastFrostArrowStartsTheCooldown()
    {
        StartRound();
        PlayerController.Immortality = true;
        bufController.frostArrowCount = 1;
        bufController.haveFrostArrow = true;
        // Two aim-and-release shots with a single frost arrow in stock: the first fires the frost
        // arrow and the second fires nothing.
        Play("wait 0.1", "press Frost", "stick 0 -0.5", "release", "stick 0 -0.5", "release");
        Assert.Equal(1, Count("BattlefrostArrow(Clone)"));
        Assert.Equal(0, Count("BattleArrow(Clone)"));
        Assert.False(PlayerController.frostArrow);
        Assert.False(bufController.haveFrostArrow);
        // After another 0.3 seconds a plain arrow fires, so frost mode has ended and the cooldown
        // has passed.
        Play("wait 0.3", "stick 0 -0.5", "release");
        Assert.Equal(1, Count("BattleArrow(Clone)"));
    }

    /// <summary>
    /// HardCred has 30 health: three plain or frost hits, or one super hit, kill it; frost quarters its speed.
    /// </summary>
    [Theory]
    [InlineData("arrow", 3, 1f)]
    [InlineData("frostArrow", 3, 0.25f)]
    [InlineData("superArrow", 1, 1f)]
    public void Monsters_TakeDamageByArrowName(string arrowField, int hitsToKill, float speedAfterHit)
    {
        StartRound();
        // Reads the public Bow field named by the test data, such as "frostArrow".
        var arrow = (GameObject)typeof(Bow).GetField(arrowField).GetValue(Bow.bow);
        var boss = Field<GameObject>(MonsterSpawner.monsterSpawner, "Boss");
        var hardCred = Object.Instantiate(Field<GameObject[]>(boss.GetComponent<BossController>(), "Monsters")[1], new Vector3(0f, 4f, 40f), Quaternion.identity);
        float speed = hardCred.GetComponent<FlyingMob>().speed;
        for (int i = 0; i < hitsToKill; i++)
        {
            // Kills must stay at zero before every hit, so only the last hit may kill.
            Assert.Equal(0, GameManager.kills);
            Drop(arrow, hardCred);
            Play("wait 0.04");
            // Speed is checked after the first hit only when the mob survives it; frost gives
            // speed × 0.25 and a plain arrow leaves it unchanged.
            if (i == 0 && hitsToKill > 1)
            {
                Assert.Equal(speed * speedAfterHit, hardCred.GetComponent<FlyingMob>().speed);
            }
        }
        Assert.Equal(1, GameManager.kills);
    }

    static T Field<T>(object target, string name)
    {
        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        // GetField returns null for a missing name, which throws here, and a field of another type
        // fails the cast.
        return (T)target.GetType().GetField(name, flags).GetValue(target);
    }

    /// <summary>
    /// The boss is held back until its minute; the score and boss count it meets set its rubies and its eyes' health.
    /// </summary>
    [Theory]
    [InlineData(40, 0, 0, 80)]
    [InlineData(150, 2, 3, 100)]
    [InlineData(500, 5, 6, 120)]
    public void Boss_RubiesByScoreBand_EyeHealthByBossNumber(int score, int bossNum, int rubies, float eyeHealth)
    {
        StartRound();
        PlayerController.Immortality = true;
        // Score and boss number are set after 59 seconds, so the boss that arrives within the next
        // 1.5 seconds sees these values.
        Play("wait 59");
        GameManager.score = score;
        MonsterSpawner.monsterSpawner.bossNum = bossNum;
        Play("wait 1.5");
        var eyes = Engine.SceneObjects.Where(o => o.GetComponent<bossEye>() != null).ToList();
        Assert.Equal(2, eyes.Count);
        Assert.All(eyes, eye => Assert.Equal(eyeHealth, eye.GetComponent<bossEye>().health));
        int money = GameManager.money;
        var first = eyes[0].GetComponent<bossEye>();
        // Enables the first eye's collider so the dropped arrows can collide with it.
        eyes[0].GetComponent<CapsuleCollider2D>().enabled = true;
        // Remaining health is cumulative: 10, then 20 more, then 50 more; at 80 this gives 70, 50
        // and 0, so the super arrow kills, while at 100 the eye keeps 20.
        foreach (var (arrow, left) in new[] { (Bow.bow.arrow, eyeHealth - 10), (Bow.bow.frostArrow, eyeHealth - 30), (Bow.bow.superArrow, eyeHealth - 80) })
        {
            Drop(arrow, eyes[0]);
            Play("wait 0.04");
            // Unity's bool conversion on the component is false once it is destroyed, so the eye
            // must be alive exactly while health is left.
            Assert.Equal(left > 0, first == true);
            Assert.True(left <= 0 || left == first.health);
        }
        // Each surviving eye takes three super arrows, 150 damage, above every eye health tested.
        foreach (var eye in eyes.Where(e => e == true))
        {
            eye.GetComponent<CapsuleCollider2D>().enabled = true;
            Drop(Bow.bow.superArrow, eye);
            Drop(Bow.bow.superArrow, eye);
            Drop(Bow.bow.superArrow, eye);
            Play("wait 0.04");
        }
        Play("wait 5");
        Assert.Null(Find("Boss(Clone)"));
        // Money grows by four times the rubies, for example 12 when rubies is 3.
        Assert.Equal(money + 4 * rubies, GameManager.money);
    }

    [Fact]
    public void GameOver_KeepsAHighscoreThatIsNotBeaten()
    {
        PlayerPrefs.SetInt("highscore", 5);
        StartRound();
        // Three kills stay below the stored highscore of 5, and zero hearts ends the round.
        GameManager.kills = 3;
        PlayerController.hearts = 0;
        Play("wait 3");
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal(5, PlayerPrefs.GetInt("highscore"));
        // No logged line may mention the leaderboard id when the score is not beaten.
        Assert.DoesNotContain(Lines, l => l.Contains("HIGHSCORE_LEADERBOARD_ID"));
        Assert.False(Shown("NewHighscore"));
    }

    /// <summary>
    /// Once the game was completed, a death after the night ends shows the death screen, not the win.
    /// </summary>
    [Fact]
    public void GameOver_CompletedGameShowsTheDeathScreenAfterTheNight()
    {
        PlayerPrefs.SetInt("gameCompleted", 1);
        StartRound();
        // Marks the night as ended before the death, which is the case that could show the win.
        GameManager.gameManager.isEnd = true;
        PlayerController.hearts = 0;
        Play("wait 8");
        Assert.False(Shown("WinShutter"));
        Assert.False(Wrote("Scene loaded: Ending"));
        Assert.True(Shown("GameOverPanel"));
    }
}
