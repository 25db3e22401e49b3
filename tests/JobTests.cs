/*
 * Drives the game end to end: each test sets PlayerPrefs, loads a scene through GameTest's
 * helpers, steps the engine by hand, and then reads scene objects, prefs, HUD text and the
 * engine's log. Time moves only through Engine.Step and Run at 1/30 s a frame, so every wait is a
 * whole number of frames. Calls that ask for another scene are followed by one more frame before
 * Engine.sceneName is read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, driven the way the program runs.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Job01_MainMenu_RaisesThePickedLevelAndOpensTheLevelPick()
    {
        // Level 7 is unlocked but 3 is picked, so loading the menu should raise the picked level
        // to 7, the highest unlocked one.
        PlayerPrefs.SetInt("level unlock", 7);
        PlayerPrefs.SetInt("level picked", 3);
        LoadMenu();
        Assert.Equal(7, PlayerPrefs.GetInt("level picked"));
        // The menu also sets the frame rate to 30, which matches the 1/30 s Frame that the tests
        // step by.
        Assert.Equal(30, Application.targetFrameRate);

        MainMenu menu = Find<MainMenu>();
        menu.BtnMoreGame();
        // Count matches a substring of each log line, so only the store search prefix is fixed
        // here, not the query after it.
        Assert.Equal(1, Count("OpenURL https://play.google.com/store/search"));
        menu.OnPlay();
        // Step one frame so the scene change that OnPlay asks for has been carried out before the
        // scene name is read.
        Engine.Step(Frame);
        Assert.Equal("LevelPick", Engine.sceneName);
    }

    [Fact]
    public void Job02_MenuRate_PromptsOnTheFifthRun_LaterAndRate()
    {
        // A count of 5 makes this load the prompting run; RuleTests shows that 3 is counted up to
        // 4 with no prompt.
        PlayerPrefs.SetInt("countRun", 5);
        LoadMenu();
        MenuRate rate = Find<MenuRate>();
        Assert.True(rate.panelRate.activeSelf);

        rate.Later();
        Assert.False(rate.panelRate.activeSelf);
        // Later hides the panel and leaves the counter at 6, one past the prompting value.
        Assert.Equal(6, PlayerPrefs.GetInt("countRun"));
        rate.Rate();
        // Rate parks the counter at -10. RuleTests shows that a negative count is neither prompted
        // nor counted up, so after rating the prompt does not return.
        Assert.Equal(-10, PlayerPrefs.GetInt("countRun"));
        Assert.Equal(1, Count("OpenURL market://details?id="));
    }

    [Fact]
    public void Job03_LevelPick_LocksLevelsBeyondTheUnlockedOne()
    {
        // With 12 unlocked, level 13 is the first locked level.
        PlayerPrefs.SetInt("level unlock", 12);
        Load("LevelPick");
        // One button is built for each of the 85 levels, whatever the unlock count.
        Assert.Equal(85, Engine.objects.Count(g => g.name == "LevelButton(Clone)"));
        Assert.True(Button("13").GetComponent<Animator>().GetBool("islock"));
        Assert.False(Button("12").GetComponent<Animator>().GetBool("islock"));
        // The page that holds level 12 is the one shown: its button is on screen, while level 1's
        // page has slid off to the left.
        Assert.InRange(Button("12").transform.position.x, 0, Screen.width);
        Assert.True(Button("1").transform.position.x < 0);

        LevelPickManager pick = Find<LevelPickManager>();
        // Click selects the object whose Text is "13" before it calls the handler, and that
        // selection is all that differs between the two calls to the argument-less OnlevelPicked.
        Click("13", pick.OnlevelPicked);
        Engine.Step(Frame);
        Assert.Equal("LevelPick", Engine.sceneName);
        // A locked pick only logs a message and stays on the level pick screen.
        Assert.Equal(1, Count("Level is locked!"));

        Click("3", pick.OnlevelPicked);
        Engine.Step(Frame);
        Assert.Equal("Map 3", Engine.sceneName);
        Assert.Equal(3, PlayerPrefs.GetInt("level picked"));

        Load("LevelPick");
        // OnPlay opens Map 12, the highest unlocked level, even though 3 was the last level
        // picked.
        Find<LevelPickManager>().OnPlay();
        Engine.Step(Frame);
        Assert.Equal("Map 12", Engine.sceneName);
    }

    [Fact]
    public void Job04_Swipe_LeftShowsTheNextPage_RightThePrevious()
    {
        Load("LevelPick");
        float x = Button("1").transform.position.x;
        // Going from x = 900 to 400 over 0.3 s gives 9 frames, so the touch runs Began, eight
        // Moved, Ended. The 40-pixel rise is small next to the 500-pixel sweep, so this counts as
        // a left swipe.
        Swipe(new Vector2(900, 360), new Vector2(400, 400), 0.3f);
        // Half a second is 15 frames, which is enough for the slide; RuleTests shows it takes 10
        // frames of 200 each for a page 2000 wide.
        Run(0.5f);
        Assert.Equal(x - 2000, Button("1").transform.position.x, 1);

        // A swipe to the right turns back one page, to where level 1 started.
        Swipe(new Vector2(400, 360), new Vector2(900, 360), 0.3f);
        Run(0.5f);
        Assert.Equal(x, Button("1").transform.position.x, 1);
    }

    [Fact]
    public void Job05_BattleStart_HudPlayerWithShieldAndTheBaseWall()
    {
        PlayerPrefs.SetInt("level picked", 1);
        Load("Map 1");
        Assert.Equal("1", TextOf("Stage"));
        Assert.Equal("3", TextOf("Lives"));
        Assert.Equal("20", TextOf("Numbot"));
        // The start tune is logged once, when the map loads.
        Assert.Equal(1, Count("sound gameBeginSound"));
        MainHouseWall wall = Find<MainHouseWall>();
        // The base wall is built as 24 Brick children of MainHouseWall. A power-up in RuleTests
        // swaps them for rocks and then back.
        Assert.Equal(24, FindAll<Brick>().Count(b => b.transform.parent == wall.transform));

        Player player = Find<Player>();
        // On the first frame the player exists but is hidden; it appears at PlayerSpawn after
        // about 1 s.
        Assert.False(player.GetComponent<Renderer>().enabled);
        Run(1);
        Assert.True(player.enabled && player.GetComponent<Renderer>().enabled);
        Assert.Equal(Named("PlayerSpawn").transform.position, player.transform.position);
        // The player appears shielded. After 3.1 s more, both the flag and the Shield object are
        // gone, so the spawn shield lasts no longer than that.
        Assert.True(player.isShieldOn);
        Assert.NotNull(Find<Shield>());
        Run(3.1f);
        Assert.False(player.isShieldOn);
        Assert.Null(Find<Shield>());
    }

    [Fact]
    public void Job06_BotSpawning_BotsAppearAtSpawnPointsUpToTheMaximum()
    {
        PlayerPrefs.SetInt("level picked", 1);
        Load("Map 1");
        GameManager gameManager = Find<GameManager>();
        Bot first = null;
        // Bots arrive on a delay, so poll frame by frame, for up to 300 frames (10 s), until the
        // first one exists.
        for (int i = 0; i < 300 && first == null; i++)
        {
            Engine.Step(Frame);
            first = Find<Bot>();
        }
        var spawns = Enumerable.Range(1, 5).Select(i => Named("BotSpawn" + i).transform.position).ToList();
        Assert.Contains(first.transform.position, spawns);
        // A new bot starts hidden, as the player does, and is shown after 1.1 s.
        Assert.False(first.GetComponent<Renderer>().enabled);
        Run(1.1f);
        Assert.True(first.GetComponent<Renderer>().enabled);

        Run(10);
        // The bots still owed by the four type quotas, plus those on the field, should add up to
        // the map's 20. So each spawn moves one bot from a quota to numOfBotInMap.
        int left = gameManager.numOfBot_1 + gameManager.numOfBot_2 + gameManager.numOfBot_3 + gameManager.numOfBot_4;
        Assert.Equal(20 - left, gameManager.numOfBotInMap);
        Assert.Equal(gameManager.numOfBotInMap, FindAll<Bot>().Length);
        // After 11 s the field holds between 2 and 4 bots, not all 20 at once.
        Assert.InRange(gameManager.numOfBotInMap, 2, 4);
    }

    [Fact]
    public void Job07_PlayerControl_KeysJoystickButtonsAndFire()
    {
        // LoadBattle passes 0 as maximumOfBotInMap, so no bot spawns to get in the way.
        Player player = LoadBattle();
        Vector3 start = player.transform.position;
        Input.keys.Add(KeyCode.UpArrow);
        // Holding Up for 6 frames and then releasing for 3 frames moves the tank exactly one tile
        // (0.24) up, so movement ends on whole tiles.
        Run(0.2f);
        Input.keys.Clear();
        Run(0.1f);
        Assert.Equal(start.y + Tile, player.transform.position.y, 3);
        // The fire point turns to the side the tank faces.
        Assert.True(player.firePoint.position.y > player.transform.position.y);

        VirtureJoyStick stick = Find<VirtureJoyStick>();
        // Selected and UnSelected bracket the press as a touch on the stick would. The press at
        // (350, 200) should read as a push to the right.
        stick.Selected();
        stick.OnPointerDown(new PointerEventData(null) { position = new Vector2(350, 200) });
        Run(0.2f);
        stick.OnPointerUp(new PointerEventData(null));
        stick.UnSelected();
        Run(0.1f);
        Assert.Equal(start.x + Tile, player.transform.position.x, 3);
        Assert.True(player.firePoint.position.x > player.transform.position.x);

        Controller controller = Find<Controller>();
        controller.OnUp();
        Run(2);
        controller.OnControlButtonRelease();
        // After 2 s of holding Up, the tank's y is expected to be exactly -5 tiles, which is -1.2.
        Assert.Equal(-5 * Tile, player.transform.position.y, 3);

        controller.OnFire();
        Run(1);
        controller.OnFireRelease();
        Run(1);
        // Holding fire for 1 s gives two shots, so the button repeats while it is held; releasing
        // it stops the shots.
        Assert.Equal(2, Count("sound shootSound"));
    }

    [Fact]
    public void Job08_PlayerShells_FlyAheadAndBreakBricks()
    {
        LoadBattle();
        Run(0.6f);
        // This brick at (-4, -4) tiles is the one the shell should break.
        Brick brick = FindAll<Brick>().First(b => b.transform.position.Equals(new Vector3(-4 * Tile, -4 * Tile)));
        Controller controller = Find<Controller>();
        controller.OnFire();
        Engine.Step(Frame);
        controller.OnFireRelease();
        // Shells fly straight up at 6 units a second, so over the next 0.6 s a shell covers up to
        // 3.6 units, which is 15 tiles.
        Assert.Equal(new Vector2(0, 6), Find<Bullet>().GetComponent<Rigidbody2D>().velocity);

        Run(0.6f);
        // Compare with == so that a destroyed UnityEngine.Object counts as null even though the
        // reference remains.
        Assert.True(brick == null);
        Assert.Equal(1, Count("sound objectShootedSound"));
        // The shell is gone after its hit, and only one hit sound was logged.
        Assert.Null(Find<Bullet>());
    }

    [Fact]
    public void Job09_BotBehaviour_BlockedBotTurnsAndFiresEveryTwoSeconds()
    {
        LoadBattle();
        // A type 1 bot at (-8, 8) tiles, waited on until it is shown.
        Bot bot = SpawnBot(1, -8, 8);
        Vector3 spawn = bot.transform.position;
        var shells = new HashSet<BotBullet>();
        // 150 frames is 5 s. Shells are gathered in a set across frames, so each shell counts once
        // however many frames it lives. Firing every 2 s gives about 2 shots; the range up to 6
        // allows for other shots.
        for (int i = 0; i < 150; i++)
        {
            Engine.Step(Frame);
            shells.UnionWith(FindAll<BotBullet>());
        }
        Assert.NotEqual(spawn, bot.transform.position);
        Assert.InRange(shells.Count, 2, 6);
    }

    [Fact]
    public void Job10_BotHitsAndKills_ArmourFallsThenPointsAndPopup()
    {
        LoadBattle();
        GameManager gameManager = Find<GameManager>();
        // A 100% item rate makes the special tank's first hit always generate a power-up.
        gameManager.rateOfItimeInPercent = 100;
        Bot bot = SpawnBot(4, 4, 2);
        Animator anim = bot.GetComponent<Animator>();
        Assert.True(bot.isSpecialTank);

        // Each Blast spawns the player's explosion on the bot and steps one frame. One hit lowers
        // the armour level to 2.
        Blast(bot.transform.position);
        Assert.Equal(2, anim.GetInteger("tankLevel"));
        Assert.Equal(1, Count("Gen new Itiem!"));
        Blast(bot.transform.position);
        Blast(bot.transform.position);
        // After three hits the armour is at 1. Only the first hit made an item, since the count is
        // still 1 after the kill.
        Assert.Equal(1, anim.GetInteger("tankLevel"));
        Blast(bot.transform.position);
        // One more frame lets the destroyed bot disappear.
        Engine.Step(Frame);

        Assert.True(bot == null);
        Assert.Equal(1, Count("Gen new Itiem!"));
        Assert.Equal(1, gameManager.numOfBot_4_killed);
        // A type 4 kill is worth 400 points. It shows on the HUD counter falling from 20 to 19 and
        // in a popup at 1.5× scale that is gone within 1.1 s.
        Assert.Equal(400, gameManager.playerPoint);
        Assert.Equal("19", TextOf("Numbot"));
        Text popup = Find<DestroyPoint>().GetComponent<Text>();
        Assert.Equal("400", popup.text);
        Assert.Equal(1.5f, popup.transform.localScale.x);
        Run(1.1f);
        Assert.Null(Find<DestroyPoint>());
    }

    [Fact]
    public void Job11_MissionSuccess_LastKillUnlocksTheNextLevel()
    {
        PlayerPrefs.SetInt("level picked", 1);
        PlayerPrefs.SetInt("level unlock", 1);
        // The callback runs after the scene is built and before its first frame, so these quotas
        // cut the map down to a single type 1 bot.
        Load("Map 1", () =>
        {
            GameManager gameManager = Find<GameManager>();
            gameManager.numOfBot_1 = 1;
            gameManager.numOfBot_2 = gameManager.numOfBot_3 = gameManager.numOfBot_4 = 0;
        });
        // Wait up to 10 s for that bot, then 1.1 s for it to show, before hitting it.
        for (int i = 0; i < 300 && Find<Bot>() == null; i++) Engine.Step(Frame);
        Run(1.1f);
        Blast(Find<Bot>().transform.position);

        // The last kill saves the result: success, level 2 unlocked, the type 1 kill count and 100
        // points.
        Assert.Equal("TRUE", PlayerPrefs.GetString("isGameSuccess"));
        Assert.Equal(2, PlayerPrefs.GetInt("level unlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("num of bot 1"));
        Assert.Equal(100, PlayerPrefs.GetInt("score"));
        // The game-over scene arrives between 1.9 and 2.1 s after the kill.
        Run(1.9f);
        Assert.Equal("Map 1", Engine.sceneName);
        Run(0.2f);
        Assert.Equal("GameOver", Engine.sceneName);

        // The last level unlocks nothing past itself, and its game-over screen starts cleanly.
        PlayerPrefs.SetInt("level picked", 85);
        PlayerPrefs.SetInt("level unlock", 85);
        // Map 85 runs with spawning off and the mission set to one bot, so killing a bot placed by
        // hand ends it.
        Load("Map 85", () => Find<GameManager>().maximumOfBotInMap = 0);
        Find<GameManager>().totalBots = 1;
        Blast(SpawnBot(1, 4, 6).transform.position);
        // 85 is also the cap that the menu enforces, so the unlock stays where it is.
        Assert.Equal(85, PlayerPrefs.GetInt("level unlock"));
        Run(2.1f);
        Assert.Equal("GameOver", Engine.sceneName);
        // Count searches the log, so any exception logged while the game-over scene starts would
        // fail this check.
        Assert.Equal(0, Count("Exception"));
    }

    [Fact]
    public void Job12_PlayerHit_LosesALifeRespawns_AndTheLastLifeFails()
    {
        Player player = LoadBattle();
        GameManager gameManager = Find<GameManager>();
        // Wait out the spawn shield, which would otherwise absorb the shot. Then upgrade the tank
        // so the respawn can be checked for resetting the level.
        Run(3.1f);
        player.UpgadeTankLevel();
        // A bot's shell blast on the unshielded player costs a life and disables the player until
        // the respawn.
        Blast(player.transform.position, fromBot: true);
        Assert.Equal(2, gameManager.playerLive);
        Assert.Equal("2", TextOf("Lives"));
        Assert.False(player.enabled);

        // After 1.1 s the player is back at PlayerSpawn with a fresh shield and tank level 1.
        Run(1.1f);
        Assert.True(player.enabled && player.isShieldOn);
        Assert.Equal(Named("PlayerSpawn").transform.position, player.transform.position);
        Assert.Equal(1, player.tankLevel);

        // Set the last life directly, then wait out the new shield.
        gameManager.playerLive = 1;
        Run(3.1f);
        Blast(player.transform.position, fromBot: true);
        Assert.Equal("FALSE", PlayerPrefs.GetString("isGameSuccess"));
        GameOverLable lable = Find<GameOverLable>();
        // On failure, a game-over label is placed at the base.
        Assert.Equal(Find<MainHouse>().transform.position, lable.transform.position);
        Run(2.1f);
        Assert.Equal("GameOver", Engine.sceneName);
    }

    [Fact]
    public void Job13_Base_ExplodesOnceAndFailsTheMission()
    {
        LoadBattle();
        MainHouse house = Find<MainHouse>();
        // A bot's blast on the base marks it as shot, plays its sound once and records a failure.
        Blast(house.transform.position, fromBot: true);
        Assert.True(house.GetComponent<Animator>().GetBool("isShooted"));
        Assert.Equal(1, Count("sound mainHouseSound"));
        Assert.Equal("FALSE", PlayerPrefs.GetString("isGameSuccess"));

        // A second blast, this time the player's, finds the base already shot, so the explosion
        // and GAME OVER are logged only once in all.
        Blast(house.transform.position);
        Assert.Equal(1, Count("MainHouse explore!"));
        Assert.Equal(1, Count("GAME OVER!"));
    }

    [Fact]
    public void Job14_PowerUps_AppearLeaveAndArePickedUp()
    {
        Player player = LoadBattle();
        // Wait out the spawn shield so that the shield seen later comes from the power-up.
        Run(3.1f);
        GameManager gameManager = Find<GameManager>();
        // One Itiem object lives in the scene and is moved in and out rather than created.
        // GenGameItiem places it within ±range_x and ±range_y.
        Itiem item = Find<Itiem>();
        gameManager.GenGameItiem();
        Assert.InRange(item.transform.position.x, -item.range_x, item.range_x);
        Assert.InRange(item.transform.position.y, -item.range_y, item.range_y);
        Assert.Equal(1, Count("sound itiemShowSound"));
        // If left alone for 5.1 s, the item is parked at x = -1000.
        Run(5.1f);
        Assert.Equal(-1000, item.transform.position.x);

        gameManager.GenGameItiem();
        // Force code 2 and move the item onto the player, so the next frame collects it: the
        // shield comes on, 500 points are added and the item is parked again.
        item.itimeCode = 2;
        item.transform.position = player.transform.position;
        Engine.Step(Frame);
        Assert.True(player.isShieldOn);
        Assert.Equal(500, gameManager.playerPoint);
        Assert.Equal(1, Count("sound getItiemSound"));
        Assert.Equal(-1000, item.transform.position.x);
    }

    [Fact]
    public void Job15_Pause_StopsTimeAndHomeRestoresIt()
    {
        // The menu is loaded first, as in a real run, so the AdsManager it builds is present
        // during the battle; Job17 shows that AdsManager outlives scene loads.
        LoadMenu();
        LoadBattle();
        Controller controller = Find<Controller>();
        controller.OnPause();
        // Pausing sets the global time scale to 0, so Time.time stands still through the 30 frames
        // that follow.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Named("Pause(Clone)"));
        Assert.True(controller.btnMenu.activeSelf);
        float time = Time.time;
        Run(1);
        Assert.Equal(time, Time.time);

        // OnPause toggles: a second call resumes, removes the pause panel and hides the menu
        // button.
        controller.OnPause();
        Engine.Step(Frame);
        Assert.True(Time.time > time);
        Assert.Null(Named("Pause(Clone)"));
        Assert.False(controller.btnMenu.activeSelf);

        // Going Home from a paused game must put the time scale back to 1; since the scale is
        // global, the menu would otherwise load frozen.
        controller.OnPause();
        controller.Home();
        Engine.Step(Frame);
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Job16_GameOverScreen_CountsKillsThenPlaysTheNextMap()
    {
        LoadMenu();
        // These prefs stand for a won level 4 with 2, 1, 0 and 3 kills of types 1 to 4 (type 3 is
        // left at its default of 0) and 1500 points.
        PlayerPrefs.SetInt("level picked", 4);
        PlayerPrefs.SetInt("num of bot 1", 2);
        PlayerPrefs.SetInt("num of bot 2", 1);
        PlayerPrefs.SetInt("num of bot 4", 3);
        PlayerPrefs.SetInt("score", 1500);
        PlayerPrefs.SetString("isGameSuccess", "TRUE");
        Load("GameOver");
        GameOverManager manager = Find<GameOverManager>();
        Assert.Equal("4", TextOf("Stage"));
        Assert.Equal("1500", TextOf("Score"));
        // The play button waits off screen at x = -1000 while the counts run, and opening the
        // screen also counts one play.
        Assert.Equal(-1000, manager.playButton.transform.position.x);
        Assert.Equal(1, PlayerPrefs.GetInt("times played"));

        Run(5);
        // After 5 s the counting is done. The expected points are 2×100, 1×200, 0 and 3×400, and
        // the Total is 2+1+0+3 = 6.
        Assert.Equal(new[] { "2", "1", "0", "3" }, new[] { TextOf("Tank1"), TextOf("Tank2"), TextOf("Tank3"), TextOf("Tank4") });
        Assert.Equal(new[] { "200", "200", "0", "1200" }, new[] { TextOf("Point1"), TextOf("Point2"), TextOf("Point3"), TextOf("Point4") });
        Assert.Equal("6", TextOf("Total"));
        Assert.Equal(10, Count("sound countingSound"));
        Assert.Equal(840, manager.playButton.transform.position.x);
        // The button has come in to x = 840 showing img0, the sprite for a won level; RuleTests
        // shows img1 after a failure.
        Assert.Same(manager.img0, manager.playButton.GetComponent<Image>().sprite);

        manager.OnPlay();
        Engine.Step(Frame);
        // Play after a win goes to the next map and records it as the picked level.
        Assert.Equal("Map 5", Engine.sceneName);
        Assert.Equal(5, PlayerPrefs.GetInt("level picked"));

        // After the last level, Play replays it: there is no level 86.
        PlayerPrefs.SetInt("level picked", 85);
        Load("GameOver");
        Find<GameOverManager>().OnPlay();
        Engine.Step(Frame);
        Assert.Equal("Map 85", Engine.sceneName);
        Assert.Equal(85, PlayerPrefs.GetInt("level picked"));
    }

    [Fact]
    public void Job17_Ads_ConfigFromTheServerThenInterstitialAndRewardVideo()
    {
        // A local config server answers with percentFb 0, so AdMob is chosen for interstitials.
        using var server = new ConfigServer(0);
        LoadMenu(server.url);
        // One more frame lets the config request finish. The server records each query string,
        // which must carry the app id and os=android.
        Engine.Step(Frame);
        Assert.Contains("?id=com.syvetra.bubblegames&os=android", server.asked);

        AdsManager ads = AdsManager.Instance;
        // Set the interval to zero; RuleTests shows that the interval otherwise blocks the first
        // show.
        ads.timeBetweenShowAds = 0;
        ads.showFullAds();
        Assert.Equal(1, Count("AdMob ad admob-interstitial-android shown"));
        // The ad ids logged are the ones the server sent, and a reward is still available after
        // the video is shown.
        Assert.True(ads.isHaveReward());
        ads.showRewardAdsVideo();
        Assert.Equal(1, Count("AdMob ad admob-reward-android shown"));
        Assert.True(ads.isHaveReward());

        // Passing through other scenes and back to Menu leaves the same single AdsManager: it
        // survives scene loads, and the menu does not add a second one.
        Load("LevelPick");
        Load("Menu");
        Assert.Same(ads, Assert.Single(FindAll<AdsManager>()));
    }

    [Fact]
    public void Job18_LevelScores_LoadSaveAndSum()
    {
        PlayerPrefs.SetInt("level unlock", 3);
        PlayerPrefs.SetInt("level1", 100);
        PlayerPrefs.SetInt("level2", 200);
        PlayerPrefs.SetInt("level picked", 3);
        PlayerPrefs.SetInt("score", 700);
        PlayerPrefs.SetString("isGameSuccess", "TRUE");
        Load("GameOver");
        ReportScore report = Find<ReportScore>();
        // The saved scores for levels 1 and 2, and none for 3, are read into stageScore in level
        // order.
        Assert.Equal(new[] { 100, 200, 0 }, report.stageScore.Take(3));

        report.ScoreLevel();
        // ScoreLevel stores this run's 700 under level3, the picked level. ReportScoreLevel then
        // sums 100 + 200 + 700 = 1000.
        Assert.Equal(700, PlayerPrefs.GetInt("level3"));
        report.ReportScoreLevel();
        Assert.Equal(1000, report.totalScoreRank);
    }

    [Fact]
    public void Job19_Sound_EndTuneByResult_MovingSoundOnlyWhenQuiet()
    {
        PlayerPrefs.SetString("isGameSuccess", "TRUE");
        PlayerPrefs.SetInt("level picked", 2);
        Load("GameOver");
        // A won level 2, an even level, plays win1.
        Assert.Equal(1, Count("sound win1"));

        Load("Map 2");
        SoundManager sound = Find<SoundManager>();
        sound.PlayMovingSound();
        Run(1.1f);
        sound.PlayMovingSound();
        sound.PlayMovingSound();
        // Of the three calls, one just after loading and two after 1.1 s, exactly one logs
        // movingSound.
        Assert.Equal(1, Count("sound movingSound"));
        sound.PlayDeadSound();
        Assert.Equal(1, Count("sound deadSound"));
    }

    [Fact]
    public void Job20_ScreenHelpers_CameraBackgroundFpsIconsGridAndEffects()
    {
        LoadMenu();
        Run(0.1f);
        // The background is scaled by the screen's 1280/720 aspect: x = 10 × 1280 / 720 ≈ 17.8,
        // and y = 10.
        Assert.Equal(new Vector3(10f * 1280 / 720, 10, 1), Named("Background").transform.localScale);
        // Only the z parts of the rotation quaternions are compared, to 4 places.
        Assert.Equal(Quaternion.Euler(0, 0, -40).z, Named("Spinner").transform.rotation.z, 4);

        Player player = LoadBattle();
        Run(3);
        Camera camera = Camera.main;
        // The camera follows only the player's x, holding y at -1 and z at -10.
        Assert.Equal(new Vector3(player.transform.position.x, -1, -10), camera.transform.position);
        Assert.Same(player, camera.GetComponent<CameraControler>().player);
        // The frame time of 1/30 s is shown as 33.3 ms (30 fps).
        Assert.Contains("33.3 ms (30 fps)", Engine.labels);

        BotShowNew icons = Find<BotShowNew>();
        // showBotsIcon lays out one Image per bot as children of BotShowNew. The fifth icon sits
        // at (-50, 50) from it.
        icons.showBotsIcon(20);
        Image[] placed = FindAll<Image>().Where(i => i.transform.parent == icons.transform).ToArray();
        Assert.Equal(20, placed.Length);
        Assert.Equal(icons.transform.position + new Vector3(-50, 50), placed[4].transform.position);
        icons.InvisibaleAIcon(1);
        // InvisibaleAIcon(1) hides one icon by setting its scale to zero, counting from the last
        // icon, index 19.
        Assert.Equal(Vector3.zero, placed[19].transform.localScale);

        Named("Grid").SendMessage("OnDrawGizmos");
        // The grid's gizmo draws 84 lines.
        Assert.Equal(84, Engine.lines.Count);

        GameObject effect = Object.Instantiate(player.DeadEffect, Vector2.zero, Quaternion.identity);
        GameObject lable = Object.Instantiate(Find<GameManager>().gameOverLable, new Vector2(0, -1), Quaternion.identity);
        Run(0.1f);
        Assert.False(effect == null);
        // The label rises from y = -1: it is at -0.5 after 0.1 s and at 0 by 1.05 s. The dead
        // effect lasts between 0.1 s and 1.05 s.
        Assert.Equal(-0.5f, lable.transform.position.y, 2);
        Run(0.95f);
        Assert.True(effect == null);
        Assert.Equal(Vector3.zero, lable.transform.position);
    }
}
