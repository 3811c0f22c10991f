// The game's scenes and prefabs, built as Unity's loader builds them from the scene files: every
// object, component and Inspector value that the scripts in src/ look up or reference, and the
// assets they load from Resources. Art and audio are blank placeholders with names. No game rule
// lives here: buttons call what the scene wires to them, as their OnClick lists do in Unity.
using System;
using System.Linq;
using System.Reflection;
using DigitalRuby.RainMaker;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene builder creates its objects first and then wires them together by field name through
/// Set. A field name that a script no longer has throws an ArgumentException while the scene is
/// being built, not later during play.
/// </summary>
public static class Scenes
{
    /// <summary>Every name that src/ plays through AudioManager.PlaySound.</summary>
    public static readonly string[] SoundNames =
    {
        "ScoreCounter", "bossBite", "bossDeath", "bossEyeDeath", "bossEyeHit", "bossPain", "bossScream", "bossWing",
        "burning", "coin", "crowDeath", "frostHitSound", "frostShotSound", "groundRumbling", "hardMonsterBite",
        "hitSound", "logoHit", "menuClick", "monsterBite", "monsterDeath", "monsterDeath2", "monsterDeath3",
        "newQuest", "pop", "questDone", "racoonDeath", "shopCoins", "shortClick", "shotSound", "start",
        "superArrowSound", "thunder", "tick", "triggeringSound", "wormRoar"
    };

    /// <summary>
    /// Parallel to Items, so both arrays need 15 entries to match the 15 shop slots built in
    /// AmongNight. For example, index 14 is "Arrow storm" at 500, sold by Buy15 with itemID 15. An
    /// array shorter than 15 throws IndexOutOfRangeException inside the shop loop.
    /// </summary>
    static readonly int[] Prices = { 50, 100, 60, 150, 50, 120, 250, 80, 160, 300, 50, 100, 200, 350, 500 };
    /// <summary>
    /// These names are also the shop's icon sprite names, because AmongNight maps each one through
    /// Art.
    /// </summary>
    static readonly string[] Items =
    {
        "Arrow hit I", "Arrow hit II", "Health bird II", "Health bird III", "Frost bird I", "Frost bird II",
        "Frost bird III", "Super bird I", "Super bird II", "Super bird III", "Frost arrows 2", "Frost arrows 3",
        "Frost arrows 4", "Frost arrows 5", "Arrow storm"
    };

    /// <summary>Registers the three scenes and the Resources assets with the engine.</summary>
    public static void Register()
    {
        Engine.RegisterScene("AmongNight", 1, AmongNight);
        Engine.RegisterScene("Training", 2, Training);
        Engine.RegisterScene("Ending", 3, Ending);
        // Each coin prefab is built once per Register call, not on every scene load. The four
        // prefabs differ in name and tag.
        Engine.RegisterResource("Coins/coin_gold", Coin("coin_gold", "GoldCoin"));
        Engine.RegisterResource("Coins/coin_green", Coin("coin_green", "GreenCoin"));
        Engine.RegisterResource("Coins/coin_blue", Coin("coin_blue", "BlueCoin"));
        Engine.RegisterResource("Coins/coin_rubin", Coin("coin_rubin", "RedCoin"));
        // Audio loads the menu clip by this key through Resources.Load, so these registrations
        // must come before any scene is built. Main calls Register before LoadScene.
        Engine.RegisterResource("Audio/Music/Menu", new AudioClip { name = "MenuMusic" });
        Engine.RegisterResource("Audio/Music/Ingame", new AudioClip { name = "IngameMusic" });
        Engine.RegisterResource("Audio/Music/DeathScreen", new AudioClip { name = "DeathScreenMusic" });
        Engine.RegisterResource("Materials/arrow", new Material { name = "arrow" });
    }

    // ---- Scenes ----

    static void AmongNight()
    {
        // Services runs first in every scene, so PlayGames and AdController come before the
        // scene's own objects.
        Services();
        // Lightning and ClearAccept are added before GameManager on the same object. Later code
        // reaches them through gm.GetComponent: the ClearNo button and the two Set calls at the
        // end of this method.
        var gm = Obj("GameManager").With<Lightning>().With<ClearAccept>().AddComponent<GameManager>();
        var canvas = Obj("Canvas").With<PauseGame>();
        var shop = canvas.AddComponent<Shop>();
        var over = Obj("GameOver").With<RateGame>().With<ShopTip>().With<GameoverJoke>().AddComponent<GameOver>();

        // Tap-to-play screen, with the menu buttons and the settings.
        var menu = Ui("TapToPlayGUI", canvas);
        // A method group such as gm.StartGame converts to the Action that Button wires into
        // onClick.
        Button("TapToPlay", menu, gm.StartGame);
        // Both labels start inactive. They are passed as objects, and Convert swaps each one for
        // its Text component if the tapToPlayMenu field is typed as a component.
        menu.With<tapToPlayMenu>("engTapToPlay", Label("TapToPlayEng", menu, "Tap to play", false),
            "rusTapToPlay", Label("TapToPlayRus", menu, "Нажми, чтобы играть", false));
        // This menu label is kept so it can be handed to GameManager as MoneyText at the end of
        // the method.
        var money = Label("MoneyText", menu, "0");
        Button("Shop", menu, shop.OpenShop);
        var gp = Obj("PlayGamesButtons", menu).AddComponent<GPbttnHolder>();
        Button("Leaderboards", menu, gp.ShowLeaderboards);
        Button("Achievements", menu, gp.ShowAchievements);
        // Button<RewardBttn> returns the script rather than the object, so the later Set passes
        // reward.gameObject.
        var reward = Button<RewardBttn>("Reward", menu, r => r.ShowRewardAd(), false);
        Button<ShowEndButton>("Ending", menu, s => s.OpenScene("Ending"));
        var settings = Ui("Settings", menu);
        // The toggle lambdas read this variable only when clicked. The method's last step assigns
        // it, so it is only null while the scene is still being built.
        AudioManager audio = null;
        var music = Toggle("Music", settings, () => audio.SetAllowMusic());
        var sound = Toggle("Sound", settings, () => audio.SetAllowSound());
        // The confirmation panel starts hidden. ClearProgress only shows it, and ClearYes or
        // ClearNo act on it.
        var accept = Ui("ClearAccept", settings, false);
        Button("ClearProgress", settings, () => accept.SetActive(true));
        Button("ClearYes", accept, gm.ClearPrefs);
        Button("ClearNo", accept, () => gm.GetComponent<ClearAccept>().StartHideClearAccept(0));
        Button("AdminMoney", settings, gm.GiveAdminMoney);

        // The shop: 15 items, item i sold by the button Buy{i+1} with itemID i+1.
        var shopUi = Ui("ShopUI", canvas, false);
        var shopMoney = Label("ShopMoney", shopUi, "0");
        Button("CloseShop", shopUi, shop.CloseShop);
        var grid = Obj("Grid", shopUi);
        // Fifteen slots, matching the lengths of Prices and Items; the array itself is handed to
        // Shop as its item field.
        var items = new GameObject[15];
        for (int i = 0; i < items.Length; i++)
        {
            // Slot numbers are 1-based: slot i = 0 becomes Item1 and Buy1.
            var n = i + 1;
            items[i] = Ui("Item" + n, grid);
            // The BuyButton script sits on the button's own object, and a click calls its BuyItem.
            var buy = Button<BuyButton>("Buy" + n, items[i], b => b.BuyItem());
            // Slot i = 0 gets itemID 1 and price 50. The "Buy" caption is a child of the button
            // object.
            Set(buy, "itemID", n, "price", Prices[i], "buttonText", Label("Buy" + n + "Text", buy.gameObject, "Buy"));
            // The ItemHolder on each slot points at that slot's name, price, icon and buy button.
            // Convert turns each object into the component its field needs, or passes it through
            // as a GameObject.
            items[i].With<ItemHolder>("itemName", Label("Item" + n + "Name", items[i], Items[i]),
                "itemPrice", Label("Item" + n + "Price", items[i], Prices[i].ToString()),
                "itemImage", Ui("Item" + n + "Icon", items[i]), "buyButton", buy.gameObject);
        }
        // The purchase panel and warning start hidden under ShopUI, and their references go to
        // Shop in the Set that follows.
        var purchase = Ui("PurchasePanel", shopUi, false);
        var bought = Ui("BoughtItem", purchase);
        Button("ClosePurchase", purchase, shop.ClosePurchase);
        var warning = Ui("Warning", shopUi, false);
        // The icons are fresh sprites named after the item names. ItemHolderPrefab is a separate
        // prefab with an empty ItemHolder, apart from the 15 built slots.
        Set(shop, "item", items, "itemIcons", Items.Select(Art).ToArray(), "ShopUI", shopUi, "purchasePanel", purchase,
            "boughtItemImage", bought, "TapToPlayUI", menu, "ShutterUI", Ui("ShopShutter", shopUi, false),
            "Flash", Ui("ShopFlash", shopUi, false), "warningMessage", warning,
            "warningMessageText", Label("WarningText", warning, ""),
            "ItemHolderPrefab", Obj("ItemHolder").With<ItemHolder>().Prefab(), "grid", grid);

        // The HUD of a round.
        var hud = Ui("HUD", canvas, false);
        // bufController lives on the HUD object, so it is active only while the HUD is.
        var buffs = hud.AddComponent<bufController>();
        // Button returns a GameObject; Convert turns it into the Button component if frostButton
        // and superButton are typed that way. Both buttons start inactive.
        Set(buffs, "frostButton", Button("Frost", hud, buffs.ActivateFrostArrow, false),
            "superButton", Button("Super", hud, buffs.ActivateSuperArrow, false));
        // PauseGame was added to the canvas when the canvas was created, so GetComponent finds it
        // here.
        Button("Pause", hud, canvas.GetComponent<PauseGame>().SwitchPause);
        // Hero passes this hidden image on to the Bow as its ultimateImage.
        var ultimate = Ui("UltimateImage", hud, false);

        // Game over and win screens.
        var deathPanel = Ui("GameOverPanel", canvas, false);
        // Retry is a child of GameOverPanel, so it can only be pressed while that panel is active.
        Button("Retry", deathPanel, over.Retry);
        var rate = Ui("RatePanel", deathPanel, false);
        Button("RateNever", rate, over.GetComponent<RateGame>().NeverShowAgain);
        // The boss tip is parented to the canvas rather than the death panel, and the GameOver's
        // Panel field receives the HUD.
        Set(over, "bossTip", Label("BossTip", canvas, "Shoot the boss's eyes while they are open!", false), "Panel", hud,
            "GameOverPanel", deathPanel, "highscoreText", Label("NewHighscore", deathPanel, "New highscore!", false),
            "winShutter", Ui("WinShutter", canvas, false), "Score", Label("Score", deathPanel, "0"),
            "Highscore", Label("Highscore", deathPanel, "0"), "TotalMoney", Label("TotalMoney", deathPanel, "0"),
            "EarnedMoney", Label("EarnedMoney", deathPanel, "+0"));
        // RateGame, ShopTip and GameoverJoke were added next to GameOver on the same object, which
        // is why GetComponent reaches them.
        Set(over.GetComponent<RateGame>(), "rateGamePanel", rate);
        Set(over.GetComponent<ShopTip>(), "shopTip", Label("ShopTip", deathPanel, "Spend your gold in the shop!", false));
        // The joke label starts empty and active; the two arrays give three lines per language.
        Set(over.GetComponent<GameoverJoke>(), "text", Label("Joke", deathPanel, ""),
            "jokesRus", new[] { "Монстры передают привет.", "Ночь была длинной.", "Попробуй целиться в монстров." },
            "jokesEng", new[] { "The monsters say hi.", "It was a long night.", "Try aiming at the monsters." });

        // The world.
        Hero(ultimate);
        // Darkness gets a SmoothLight with min 0.9, max 1.1 and step 0.02.
        var darkness = Obj("Darkness").Sprite().With<SmoothLight>("min", 0.9f, "max", 1.1f, "step", 0.02f);
        // The bushes have no parent, so their local positions are also their world positions.
        var bushes = new[] { Obj("Bush1", x: -4, y: -3.8f).Sprite(), Obj("Bush2", x: 5, y: -3.8f).Sprite() };
        // Eye positions are the bush positions raised by 0.3, giving (-4, -3.5, 0) and (5, -3.5,
        // 0).
        Obj("BushEyes").With<BushEyes>("pos", bushes.Select(b => b.transform.position + Vector3.up * 0.3f).ToArray(),
            "EyesObj", Obj("Eyes").Sprite().Prefab());
        // RainScript2D is added before SmoothRain so that the rain object already carries it when
        // SmoothRain's RainScript field is set from that object.
        var rain = Obj("Rain").With<RainScript2D>("RainIntensity", 0.5f);
        rain.With<SmoothRain>("RainScript", rain);
        Obj("Saw", x: 8, y: -4).Sprite().With<saw>("speed", 180f);
        var title = Obj("Title", y: 4.5f).With<TextMesh>("text", "Night archer");
        title.With<SharpText>("sizeInUnits", 1f, "textMesh", title);
        Obj("Ceiling", y: 6.5f).Box(20, 1);
        // The kill zone sits at y -8, below the ground at -4.5, and spans 20 by 1.
        Obj("KillZone", y: -8).Box(20, 1).With<KillWithDelay>("delayTime", 0.5f);
        Obj("EndLoader").With<EndLoader>();

        // Spawners and what they spawn.
        var cred = Mob("Cred", 10, 2, 1.2f, false);
        // The spawner's Monsters are the regular mob and the exploding mob. The boss prefab
        // receives the same regular mob together with a tougher one: 30 health, 1.2 speed, size
        // 1.8.
        var spawner = Obj("Spawner").With<MonsterSpawner>("timeToBoss", 60,
            "Monsters", new[] { cred, Explosive() }, "Boss", Boss(cred, Mob("HardCred", 30, 1.2f, 1.8f, false)));
        // This is a separate Set because Points needs the spawner as its parent. It makes six
        // children: (-8.5, 4), (-6, 5.5), (-2, 6), (2, 6), (5.5, 5.5) and (7, 4).
        Set(spawner.GetComponent<MonsterSpawner>(), "spawnPositions", Points(spawner, -8.5f, 4, -6, 5.5f, -2, 6, 2, 6, 5.5f, 5.5f, 7, 4));
        var birds = Obj("BirdSpawner");
        // Each pickup prefab is shared by its left and right bird.
        var potion = Pickup<HealthPotion>("HealthPotion");
        var frost = Pickup<FrostArrow>("FrostArrowPickup");
        var super = Pickup<SuperArrow>("SuperArrowPickup");
        // There are four spawn points, two at x -8.8 and two at x 9. Each bird's direction is
        // fixed by its flyLeft flag.
        birds.With<BufBirdSpawner>("spawnPositions", Points(birds, -8.8f, 2.5f, -8.8f, 4, 9, 3, 9, 4.5f),
            "birdHPLeft", Bird("BirdHPLeft", true, potion), "birdHPRight", Bird("BirdHPRight", false, potion),
            "birdFrostLeft", Bird("BirdFrostLeft", true, frost), "birdFrostRight", Bird("BirdFrostRight", false, frost),
            "birdSuperLeft", Bird("BirdSuperLeft", true, super), "birdSuperRight", Bird("BirdSuperRight", false, super));
        var racoons = Obj("RacoonSpawner");
        // The bag's collider is 0.6 square and its tag is goldenBag, so it is told apart from the
        // coin prefabs, which carry coin-colour tags.
        var bag = Obj("GoldenBag", tag: "goldenBag").Sprite().With<Coin>().Box(0.6f, 0.6f).Prefab();
        racoons.With<RacoonSpawner>("spawnPositions", Points(racoons, -8.8f, -4, 9, -4),
            "racoonRight", Racoon("RacoonRight", false, bag), "racoonLeft", Racoon("RacoonLeft", true, bag));

        // The reward panel is an inactive label reading "+40". Its close button is a child of it,
        // so the button can only be pressed while the panel shows.
        var rewardPanel = Label("RewardPanel", canvas, "+40", false);
        Button("CloseReward", rewardPanel, () => rewardPanel.SetActive(false));

        // The GameManager's object, and the AudioManager after it (its Awake reads the prefs that
        // GameManager.Awake defaults).
        Set(gm, "Spawner", spawner, "timeToEnd", 120f, "scoreText", Label("ScoreText", hud, "0"),
            "killsText", Label("KillsText", hud, "0"), "TapToPlayGUI", menu, "mainPanel", hud, "MoneyText", money,
            "IngameMoney", Label("IngameMoney", hud, "+0"), "ShopMoney", shopMoney,
            "FlashImage", Ui("Flash", canvas, false), "killCount", Label("KillCount", hud, "", false),
            "endTimer", Ui("NightBar", hud), "rewardPanel", rewardPanel,
            "adErrorText", Label("AdErrorText", canvas, "Ad failed to load", false),
            "loadingPanel", Label("LoadingPanel", canvas, "Loading...", false), "rewardBttn", reward.gameObject);
        // LightningFlash starts inactive at y 3; the two bushes and a tree are also handed to
        // Lightning.
        Set(gm.GetComponent<Lightning>(), "Darkness", darkness, "LightningObj", Obj("LightningFlash", y: 3, active: false).Sprite(),
            "Bush", bushes, "Tree", Obj("Tree", x: -6.5f, y: -1).Sprite());
        // GameManager's Awake runs before this Set, so ClearAccept's panel is assigned after the
        // GameManager component was added.
        Set(gm.GetComponent<ClearAccept>(), "clearAcceptPanel", accept);
        audio = Audio(false, music, sound);
    }

    static void Training()
    {
        // Training builds only one GameManager object, without Lightning or ClearAccept, and no
        // shop, HUD or spawner.
        Services();
        var gm = Obj("GameManager").AddComponent<GameManager>();
        var canvas = Obj("Canvas");
        var training = Obj("Training").AddComponent<Training>();
        var kills = Label("KillsText", canvas, "0");
        // One label serves as both scoreText and killsText, so both fields write the same Text.
        // The money label starts hidden.
        Set(gm, "isTraining", true, "scoreText", kills, "killsText", kills, "MoneyText", Label("MoneyText", canvas, "0", false),
            "killCount", Label("KillCount", canvas, "", false));
        // The mission panel starts hidden and carries an Animator; MissionText and MissionDone are
        // its children.
        var mission = Ui("Mission", canvas, false).With<Animator>();
        var last = Ui("LastPanel", canvas, false);
        var accept = Ui("AcceptPanel", canvas, false);
        Button("NextScene", last, training.NextScene);
        Button("NotClear", last, training.NotClearForPlayer);
        Button("Yes", accept, training.Yes);
        Button("No", accept, training.No);
        // Training gets its own mob prefabs with isTraining true. Their health, speed and size
        // match the AmongNight regular and tough mobs.
        Set(training, "missionObj", mission, "missionText", Label("MissionText", mission, ""),
            "missionToggle", Ui("MissionDone", mission, false), "pointer", Ui("Pointer", canvas).With<Animator>(),
            "mob", Mob("TrainingCred", 10, 2, 1.2f, true), "hugeMob", Mob("TrainingHardCred", 30, 1.2f, 1.8f, true),
            "arrowPanel", Hint("ArrowHint1", canvas, "Drag the stick to aim"),
            "arrowPanel2", Hint("ArrowHint2", canvas, "Let go to shoot"),
            "arrowPanel3", Hint("ArrowHint3", canvas, "Birds drop potions and arrows"),
            "health", Label("HealthHint", canvas, "These are your hearts", false),
            "moonPanel", Hint("MoonHint1", canvas, "Survive until morning"),
            "moonPanel2", Hint("MoonHint2", canvas, "The moon shows the night left"),
            "moonPanel3", Hint("MoonHint3", canvas, "The sun comes at the end"),
            "sunIcon", Ui("SunIcon", canvas, false), "moonIcon", Ui("MoonIcon", canvas, false),
            "moonLight", Obj("MoonLight", y: 4, active: false).Sprite(), "checkmark", Ui("Checkmark", canvas, false),
            "lastPanel", last, "acceptPanel", accept);
        // Training has no HUD, so the hidden UltimateImage sits directly on the canvas.
        Hero(Ui("UltimateImage", canvas, false));
        Obj("EndLoader").With<EndLoader>("isTraining", true);
        var settings = Ui("Settings", canvas, false);
        // These toggles are plain Toggle components without a Button. The press command needs a
        // Button, so it cannot reach them, and their parent Settings panel is inactive anyway.
        Audio(false, Obj("MusicToggle", settings).With<Toggle>(), Obj("SoundToggle", settings).With<Toggle>());
    }

    /// <summary>
    /// Seven lines per language, one for each ending frame. Frame i reads index i of each array.
    /// </summary>
    static readonly string[] EndingRus =
        { "Рассвет.", "Монстры ушли в лес.", "Лучник пошёл домой.", "Но земля дрожала.", "Что-то шло из глубины.", "Оно проснулось.", "Червь!" };
    static readonly string[] EndingEng =
        { "Dawn.", "The monsters fled to the woods.", "The archer went home.", "But the ground shook.", "Something rose from below.", "It woke up.", "The Worm!" };

    static void Ending()
    {
        Services();
        // The ending camera stays at the origin, unlike the game camera, which is raised by 1.
        Obj("Main Camera", tag: "MainCamera").With<Camera>("orthographicSize", 6f);
        var canvas = Obj("Canvas");
        var changer = Obj("EndingFrameChanger").AddComponent<EndingFrameChanger>();
        var frames = new EndingFrameChanger.EndingFrame[7];
        for (int i = 0; i < frames.Length; i++)
        {
            var n = i + 1;
            // Only Frame0 starts active; each Next button reveals the following frame.
            var panel = Ui("Frame" + i, canvas, i == 0);
            var box = Ui("TextBox" + i, panel).With<Animator>();
            // The last frame (n = 7) keeps next as null, so its button gets no listener.
            Action next = null;
            if (n < frames.Length)
            {
                // n is declared inside the loop, so each lambda keeps its own value. For n = 1 a
                // click hides Frame0, shows Frame1 and calls StartNextFrame(1). The array is read
                // at click time, after every entry is filled.
                next = () =>
                {
                    frames[n - 1].fullPanel.SetActive(false);
                    frames[n].fullPanel.SetActive(true);
                    changer.StartNextFrame(n);
                };
            }
            // Each Next button starts inactive and gets an Animator; the frame stores its Button
            // component.
            frames[i] = new EndingFrameChanger.EndingFrame
            {
                fullPanel = panel, TextBox = box, mainText = Label("Text" + i, box, "").GetComponent<Text>(),
                mainImage = Ui("Picture" + i, panel).With<Animator>().GetComponent<Image>(),
                nextFrameButton = Button("Next" + n, panel, next, false).With<Animator>().GetComponent<Button>(),
                rusMessageText = EndingRus[i], engMessageText = EndingEng[i]
            };
        }
        // The logo panel starts hidden; its Play, Exit and Twitter buttons call the menubttns
        // script on the same object.
        var logo = Ui("Logo", canvas, false);
        var menu = logo.AddComponent<menubttns>();
        Button("Play", logo, menu.StartGame);
        Button("Exit", logo, menu.Exit);
        Button("Twitter", logo, menu.twitter);
        Set(changer, "endingFrame", frames, "background", Ui("Background", canvas, false), "logo", logo,
            "particles", Obj("Particles"));
        // The ending's audio manager is flagged as the end scene and gets no toggles.
        Audio(true, null, null);
    }

    // ---- Pieces shared by the scenes ----

    /// <summary>PlayGames and AdController stand in every scene; the first ones are kept.</summary>
    static void Services()
    {
        Obj("PlayGames").With<PlayGames>();
        Obj("AdController").With<AdController>();
    }

    /// <summary>
    /// Every sound gets its own empty clip named after it, with volume and pitch 1. The Select is
    /// lazy until ToArray runs.
    /// </summary>
    static AudioManager Audio(bool endScene, GameObject musicToggle, GameObject soundToggle)
    {
        var sounds = SoundNames.Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1, pitch = 1 });
        // The music source's Inspector clip is the menu music, which the music switch plays.
        var music = Obj("AudioManager").With<AudioSource>("loop", true, "clip", Resources.Load("Audio/Music/Menu"));
        // AudioManager goes on the same object as the looping AudioSource that holds the menu
        // clip.
        return music.With<AudioManager>("isEndScene", endScene, "musicToggle", musicToggle, "soundToggle", soundToggle,
            "sounds", sounds.ToArray()).GetComponent<AudioManager>();
    }

    /// <summary>The camera, the ground and the player with the bow; the player stands at the bottom centre.</summary>
    static GameObject Hero(GameObject ultimateImage)
    {
        // With size 6 at y 1, Program.OnScreen counts as visible anything within x ±10.67 (6 × 16
        // / 9) and y -5 to 7.
        Obj("Main Camera", y: 1, tag: "MainCamera").With<Camera>("orthographicSize", 6f).With<CamShaker>().With<CameraShaker>();
        Obj("Ground", y: -4.5f, tag: "ground").Sprite();
        // The player gets its Animator and PlayerController before its collider; its tag is
        // Player.
        var player = Obj("Player", y: -3, tag: "Player").Sprite().With<Animator>().With<PlayerController>().Box(1, 1.8f);
        // The bow is a child of the player at local (0, 0.2), tagged bow, and is then scaled to
        // 0.3.
        var bow = Obj("Bow", player, 0, 0.2f, "bow").Sprite();
        bow.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        // BowPrefab is a child of the bow. Point1, Point2 and MiddleString are in turn its
        // children, so they move with it.
        var bowPrefab = Obj("BowPrefab", bow, 0.42f, -1.57f).Sprite().With<LineRenderer>();
        // The three arrow prefabs are separate, each named after its kind. Of the hand sprites,
        // only IdleHand starts active.
        bow.With<Bow>("BowPrefab", bowPrefab, "point1", Obj("Point1", bowPrefab, 0, 1), "point2", Obj("Point2", bowPrefab, 0, -1),
            "BowMiddleString", Obj("MiddleString", bowPrefab), "Indicator", Obj("CooldownIndicator").With<Animator>().Prefab(),
            "arrow", Arrow("BattleArrow"), "frostArrow", Arrow("BattlefrostArrow"), "superArrow", Arrow("BattleSuperArrow"),
            "LeftHand", Obj("LeftHand", bow, active: false).Sprite(), "MiddleHand", Obj("MiddleHand", bow, active: false).Sprite(),
            "IdleHand", Obj("IdleHand", bow).Sprite(), "ultimateImage", ultimateImage);
        return player;
    }

    static GameObject Arrow(string name)
    {
        // Every arrow prefab has the bullet tag, a Rigidbody2D and a 0.5 square collider.
        return Obj(name, tag: "bullet").Sprite().With<Rigidbody2D>().With<arrow>().Box(0.5f, 0.5f).Prefab();
    }

    static GameObject Mob(string name, float health, float speed, float size, bool training)
    {
        // Each call builds its own death effect, blood and splatter prefabs. The collider is a
        // square whose side is the size argument.
        return Obj(name).Sprite().With<Animator>().With<Rigidbody2D>().Box(size, size).With<FlyingMob>("isTraining", training,
            "health", health, "speed", speed, "deathEffect", DeathEffect(), "blood", Blood(), "Splatters", new[] { Blood() }).Prefab();
    }

    static GameObject Explosive()
    {
        // The exploding mob carries an AudioSource with its own explosion clip, 10 health and
        // speed 2.5.
        return Obj("ExplosiveMob").Sprite().With<AudioSource>("clip", new AudioClip { name = "explosion" }).Box(1, 1)
            .With<ExplosiveMob>("health", 10f, "speed", 2.5f, "blood", Blood(), "Splatters", new[] { Blood() }).Prefab();
    }

    /// <summary>The boss, held off-screen at its spawn point, with its eyes where the fight shows them.</summary>
    static GameObject Boss(GameObject cred, GameObject hardCred)
    {
        var boss = Obj("Boss").Sprite().With<Animator>();
        // The eyes are children of the boss, three units apart at local x 10.5 and 13.5.
        var eyes = new[] { Eye("LeftEye", boss, 10.5f), Eye("RightEye", boss, 13.5f) };
        return boss.With<BossController>("Monsters", new[] { cred, hardCred }, "eyes", eyes, "deathEffect", Effect("BossDeathEffect")).Prefab();
    }

    static GameObject Eye(string name, GameObject boss, float x)
    {
        // Eyes use a capsule collider of 1.2 by 1.2 instead of the box used elsewhere.
        return Obj(name, boss, x, -1.6f).Sprite().With<Animator>().With<bossEye>().With<CapsuleCollider2D>("size", new Vector2(1.2f, 1.2f));
    }

    static GameObject Bird(string name, bool left, GameObject drop)
    {
        // RandomizeSpeed is on for every bird; the drop is the pickup prefab it carries.
        return Obj(name).Sprite().Box(1, 0.8f).With<BufBird>("flyLeft", left, "RandomizeSpeed", true, "drop", drop,
            "dustEffect", Effect("Dust")).Prefab();
    }

    static GameObject Racoon(string name, bool left, GameObject bag)
    {
        // Racoons randomize their speed between 2.5 and 4 and drop the golden bag prefab.
        return Obj(name).Sprite().Box(1.2f, 0.8f).With<Racoon>("runLeft", left, "RandomizeSpeed", true, "speedMin", 2.5f,
            "speedMax", 4f, "drop", bag, "explosionEffect", Effect("Explosion"), "dustEffect", Effect("Dust")).Prefab();
    }

    static GameObject Pickup<T>(string name) where T : Component, new()
    {
        // T must have a parameterless constructor, because With adds it through AddComponent<T>.
        return Obj(name).Sprite().With<T>().Box(0.6f, 0.6f).Prefab();
    }

    static GameObject Coin(string name, string tag)
    {
        return Obj(name, tag: tag).Sprite().With<Coin>().Box(0.5f, 0.5f).Prefab();
    }

    /// <summary>A mob's death effect (particles in Unity: no sprite), which leaves blood on a ceiling above it.</summary>
    static GameObject DeathEffect()
    {
        // BloodOnWall is a sprite prefab of its own, built once for each death effect.
        return Effect("DeathEffect").With<SpawnBloodOnWall>("BloodOnWall", Obj("BloodOnWall").Sprite().Prefab());
    }

    /// <summary>
    /// Effects get an Animator but no SpriteRenderer.
    /// </summary>
    static GameObject Effect(string name) => Obj(name).With<Animator>().Prefab();

    static GameObject Blood() => Obj("Blood").Sprite().Prefab();

    /// <summary>
    /// Hints start hidden.
    /// </summary>
    static GameObject Hint(string name, GameObject parent, string text) => Label(name, parent, text, false).With<Animator>();

    // ---- Helpers: objects, components, fields, UI ----

    /// <summary>A new object with its name, parent, local position, tag and active flag.</summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (tag != null)
        {
            // Without a tag argument, the object's tag is left as it was when created.
            go.tag = tag;
        }
        if (parent != null)
        {
            // The parent is set before localPosition, so x and y are relative to the parent.
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        // Activation comes last, after the parent and position are in place.
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and sets its fields; returns the object, so calls chain.</summary>
    static GameObject With<T>(this GameObject go, params object[] fields) where T : Component, new()
    {
        // fields is a list of name, value pairs handed straight to Set.
        Set(go.AddComponent<T>(), fields);
        return go;
    }

    /// <summary>
    /// The sprite is named after the object, e.g. "Bush1".
    /// </summary>
    static GameObject Sprite(this GameObject go) => go.With<SpriteRenderer>("sprite", Art(go.name));

    static GameObject Box(this GameObject go, float width, float height) => go.With<BoxCollider2D>("size", new Vector2(width, height));

    /// <summary>
    /// The chain continues with whatever Engine.Prefab returns, not necessarily the object passed
    /// in.
    /// </summary>
    static GameObject Prefab(this GameObject go) => Engine.Prefab(go);

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Sets fields (private [SerializeField] ones included) or properties by name, as Unity's loader
    /// does. An object given for a component field stands for its component of that type, and a
    /// component given for an object field stands for its object, as a drag in the Inspector does.
    /// </summary>
    static void Set(object target, params object[] fields)
    {
        // fields must come in pairs. An odd count makes fields[i + 1] throw
        // IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Every even slot must be a string; anything else throws InvalidCastException.
            var name = (string)fields[i];
            FieldInfo field = null;
            // GetField with NonPublic does not return private fields declared on a base class, so
            // the loop climbs the hierarchy until it finds the field or reaches the top.
            for (var t = target.GetType(); field == null && t != null; t = t.BaseType)
            {
                field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // Properties are tried only when no field matched, using GetProperty's default public
            // lookup.
            var property = field == null ? target.GetType().GetProperty(name) : null;
            if (field == null && property == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no field " + name);
            }
            // The declared type decides which conversion Convert applies to the value.
            var type = field != null ? field.FieldType : property.PropertyType;
            var value = Convert(fields[i + 1], type);
            if (field != null)
            {
                field.SetValue(target, value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }
    }

    /// <summary>
    /// The checks run in order and the first match wins. A GameObject given for a Transform field
    /// is handled before the general component case.
    /// </summary>
    static object Convert(object value, Type type)
    {
        if (value is GameObject go && type == typeof(Transform))
        {
            return go.transform;
        }
        if (value is GameObject owner && typeof(Component).IsAssignableFrom(type))
        {
            // This finds the parameterless generic GetComponent<T>() and closes it over the field
            // type, so each component field gets the matching component from the object.
            var get = typeof(GameObject).GetMethods().First(m => m.Name == "GetComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);
            return get.MakeGenericMethod(type).Invoke(owner, null);
        }
        // This is the reverse direction: a component given for a GameObject field yields its
        // owner.
        if (value is Component component && type == typeof(GameObject))
        {
            return component.gameObject;
        }
        // Primitive values are converted to the field's primitive type. An int such as the 60
        // given for timeToBoss becomes 60f if that field is a float.
        if (value != null && type.IsPrimitive && value.GetType() != type)
        {
            return System.Convert.ChangeType(value, type);
        }
        // Any other value, such as a string, an array or null, is assigned unchanged.
        return value;
    }

    /// <summary>Empty objects at the given local x, y pairs under parent: spawn points.</summary>
    static GameObject[] Points(GameObject parent, params float[] xy)
    {
        // Integer division drops an unpaired last value. Points(racoons, -8.8f, -4, 9, -4) makes
        // Point0 at (-8.8, -4) and Point1 at (9, -4).
        return Enumerable.Range(0, xy.Length / 2).Select(i => Obj("Point" + i, parent, xy[2 * i], xy[2 * i + 1])).ToArray();
    }

    /// <summary>A UI element (a panel or a picture): an object with an Image.</summary>
    static GameObject Ui(string name, GameObject parent, bool active = true) => Obj(name, parent, active: active).With<Image>();

    static GameObject Label(string name, GameObject parent, string text, bool active = true)
    {
        // Labels have a Text but no Image, so Show prints them with their text in quotes.
        return Obj(name, parent, active: active).With<Text>("text", text);
    }

    /// <summary>A button whose OnClick calls click; pressable only while active in the hierarchy.</summary>
    static GameObject Button(string name, GameObject parent, Action click, bool active = true)
    {
        // Every button is also an Image. Show prints it in brackets because the Button check comes
        // before the Image check.
        var button = Ui(name, parent, active).AddComponent<Button>();
        if (click != null)
        {
            // A null click adds no listener, so the button can be pressed but does nothing.
            button.onClick.AddListener(() => click());
        }
        return button.gameObject;
    }

    /// <summary>A button carrying the script T that its OnClick calls.</summary>
    static T Button<T>(string name, GameObject parent, Action<T> click, bool active = true) where T : Component, new()
    {
        T script = null;
        // The lambda reads script at click time, and the assignment on this line sets it before
        // any click can happen.
        script = Button(name, parent, () => click(script), active).AddComponent<T>();
        return script;
    }

    /// <summary>A toggle: a click flips its check mark, then calls what its OnValueChanged calls.</summary>
    static GameObject Toggle(string name, GameObject parent, Action changed)
    {
        Toggle toggle = null;
        toggle = Button(name, parent, () =>
        {
            // The check mark flips before changed runs, so the handler sees the new state. Show
            // then prints the toggle as on or off.
            toggle.isOn = !toggle.isOn;
            changed();
        }).AddComponent<Toggle>();
        return toggle.gameObject;
    }
}
