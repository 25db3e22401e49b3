/*
 * Pins down the limits and fallbacks that JobTests relies on: the cap on the unlocked level, the
 * rating counter's values, page and swipe bounds, what a shell may break, shields, bot sight and
 * collisions, spawn quotas, each power-up code, ad timing and failure paths, the failed game-over
 * screen and the choice of end tune. Each test uses the same GameTest helpers: a prepared scene,
 * frames stepped by hand, and checks on prefs, objects and the log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void MainMenu_FirstRunStartsAtLevel1_AndCapsTheUnlockedLevelAt85()
    {
        // With no saved prefs, the menu starts both the picked and the unlocked level at 1.
        LoadMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("level picked"));
        Assert.Equal(1, PlayerPrefs.GetInt("level unlock"));

        // An unlock of 90 is cut to the last level, 85, and the picked level follows it.
        PlayerPrefs.SetInt("level unlock", 90);
        LoadMenu();
        Assert.Equal(85, PlayerPrefs.GetInt("level picked"));
        Assert.Equal(85, PlayerPrefs.GetInt("level unlock"));
    }

    [Fact]
    public void MenuRate_OtherRunsAreCounted_ANegativeCountNeverPrompts()
    {
        // A count of 3 is not the prompting run: the panel stays hidden and loading counts it up
        // to 4.
        PlayerPrefs.SetInt("countRun", 3);
        LoadMenu();
        Assert.False(Find<MenuRate>().panelRate.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("countRun"));

        // A negative count, as Rate leaves it, is neither prompted nor counted.
        PlayerPrefs.SetInt("countRun", -10);
        LoadMenu();
        Assert.False(Find<MenuRate>().panelRate.activeSelf);
        Assert.Equal(-10, PlayerPrefs.GetInt("countRun"));
    }

    [Fact]
    public void LevelPick_PagesSlideOverTenFrames_NotPastTheEnds_HomeOpensTheMenu()
    {
        LoadMenu();
        Load("LevelPick");
        LevelPickManager pick = Find<LevelPickManager>();
        float x = Button("1").transform.position.x;
        // On the first page, OnPrevious moves nothing.
        pick.OnPrevious();
        Run(0.5f);
        Assert.Equal(x, Button("1").transform.position.x, 1);

        pick.OnNext();
        Engine.Step(Frame);
        // A page slide is 2000 wide and moves 200 per frame, so it ends after 10 frames.
        Assert.Equal(x - 200, Button("1").transform.position.x, 1);
        Run(0.5f);
        Assert.Equal(x - 2000, Button("1").transform.position.x, 1);
        // These eight calls from page 2 would reach a tenth page, but the row stops at page 9: 8 ×
        // 2000 = 16000 from page 1, so the last call is ignored.
        for (int page = 2; page <= 9; page++)
        {
            pick.OnNext();
            Run(0.5f);
        }
        Assert.Equal(x - 16000, Button("1").transform.position.x, 1);

        pick.Home();
        Engine.Step(Frame);
        Assert.Equal("Menu", Engine.sceneName);
    }

    [Fact]
    public void Swipe_AQuickTapOrASteepSwipeTurnsNoPage()
    {
        Load("LevelPick");
        float x = Button("1").transform.position.x;
        // 0.1 s is only 3 frames of touch, too quick to turn a page even though it covers 500
        // pixels.
        Swipe(new Vector2(900, 360), new Vector2(400, 360), 0.1f);
        // This swipe lasts long enough but rises 400 pixels for 300 across, which is too steep to
        // count.
        Swipe(new Vector2(900, 360), new Vector2(600, 760), 0.3f);
        Run(0.5f);
        Assert.Equal(x, Button("1").transform.position.x, 1);
    }

    [Fact]
    public void PlayerShells_BreakRockOnlyFromTankLevel4()
    {
        Player player = LoadBattle();
        // The rock at (-9, -8) tiles.
        Rock rock = FindAll<Rock>().First(r => r.transform.position.Equals(new Vector3(-9 * Tile, -8 * Tile)));
        // At tank level 1, the player's blast leaves the rock standing.
        Blast(rock.transform.position);
        Assert.False(rock == null);

        // Three upgrades take the tank to level 4, whose blast breaks the rock. The hit sound is
        // logged for that break only.
        player.UpgadeTankLevel();
        player.UpgadeTankLevel();
        player.UpgadeTankLevel();
        Blast(rock.transform.position);
        Assert.True(rock == null);
        Assert.Equal(1, Count("sound objectShootedSound"));
    }

    [Fact]
    public void Player_ShieldedPlayerIsNotHurt()
    {
        Player player = LoadBattle();
        // LoadBattle runs only 1 s, so the spawn shield is still up and the bot's blast costs no
        // life.
        Blast(player.transform.position, fromBot: true);
        Assert.Equal(3, Find<GameManager>().playerLive);
        Assert.True(player.enabled);
    }

    [Fact]
    public void Bot_FiresWhenItsRaySeesThePlayerOrTheBase()
    {
        LoadBattle();
        // The hunter starts at (-4, -5) tiles and turns down. Once lockingForTarget has run and a
        // frame has passed, it is firing.
        Bot hunter = SpawnBot(1, -4, -5);
        hunter.moveDown();
        Run(0.2f);
        hunter.lockingForTarget();
        Engine.Step(Frame);
        Assert.True(hunter.isFire);

        // The raider at (0, -3) faces down toward the base once the wall is destroyed. Here
        // lockingForTarget fires at once, adding one shell.
        Bot raider = SpawnBot(1, 0, -3);
        Find<MainHouseWall>().DestroyWall();
        raider.moveDown();
        Run(0.2f);
        int shells = FindAll<BotBullet>().Length;
        raider.lockingForTarget();
        Assert.Equal(shells + 1, FindAll<BotBullet>().Length);
    }

    [Fact]
    public void Bots_MeetingHeadOnBothTurnBack()
    {
        LoadBattle();
        // The first bot skips the wait, so the 1.1 s wait after the second bot covers both.
        Bot left = SpawnBot(1, -1, 6, waitUntilShown: false);
        Bot right = SpawnBot(2, 1, 6);
        left.moveRight();
        right.moveLeft();
        Run(0.3f);
        // After 0.3 s of moving toward each other, both have reversed: the left bot now heads LEFT
        // and the right bot heads RIGHT.
        Assert.Equal("LEFT", Field(left, "direction"));
        Assert.Equal("RIGHT", Field(right, "direction"));
    }

    [Fact]
    public void BotSpawning_QuotasRunDownToZeroAndStop()
    {
        PlayerPrefs.SetInt("level picked", 1);
        Load("Map 1", () =>
        {
            GameManager setup = Find<GameManager>();
            // Two bots are left in the quotas, with a spawn delay of 0.1 s.
            setup.numOfBot_1 = setup.numOfBot_2 = 1;
            setup.numOfBot_3 = setup.numOfBot_4 = 0;
            setup.timeDelayGenbot = 0.1f;
        });
        GameManager gameManager = Find<GameManager>();
        Run(5);
        // After 5 s both quotas are empty, both bots are on the field and no third bot appears.
        Assert.Equal(0, gameManager.numOfBot_1 + gameManager.numOfBot_2);
        Assert.Equal(2, gameManager.numOfBotInMap);
        Assert.Equal(2, FindAll<Bot>().Length);
    }

    [Fact]
    public void PowerUps_UpgradeLifeRockWallFreezeAndDestroyAll()
    {
        Player player = LoadBattle();
        Run(3.1f);
        GameManager gameManager = Find<GameManager>();
        Itiem item = Find<Itiem>();
        // Each pickup generates the item and lets a frame pass. It then forces the code and puts
        // the item on the player, so the next frame collects it.
        void PickUp(int code)
        {
            gameManager.GenGameItiem();
            Engine.Step(Frame);
            item.itimeCode = code;
            item.transform.position = player.transform.position;
            Engine.Step(Frame);
        }

        PickUp(1);
        // Code 1 upgrades the tank to level 2, with a 0.45 s fire delay and 4 steps.
        Assert.Equal(2, player.tankLevel);
        Assert.Equal(0.45f, (float)Field(player, "fireTimeDelay_"), 3);
        Assert.Equal(4, Field(player, "numOfSteps_"));
        PickUp(3);
        // Code 3 adds a life, taking the count from 3 to 4.
        Assert.Equal("4", TextOf("Lives"));

        PickUp(4);
        MainHouseWall wall = Find<MainHouseWall>();
        // Code 4 turns the base wall into 12 rocks. After 15 s the wall is rebuilt, so it is
        // looked up again and holds 24 bricks.
        Assert.Equal(12, FindAll<Rock>().Count(r => r.transform.parent == wall.transform));
        Run(15.1f);
        wall = Find<MainHouseWall>();
        Assert.Equal(0, FindAll<Rock>().Count(r => r.transform.parent == wall.transform));
        Assert.Equal(24, FindAll<Brick>().Count(b => b.transform.parent == wall.transform));

        Bot bot = SpawnBot(1, 4, 6);
        PickUp(6);
        // Code 6 freezes bots for about 4 s.
        Assert.True((bool)Field(bot, "isClock"));
        Run(4.1f);
        Assert.False((bool)Field(bot, "isClock"));
        PickUp(5);
        Assert.True(bot == null);
        // Code 5 destroys the bot. Five pickups at 500 each, plus 100 for the type 1 kill, give
        // 2600.
        Assert.Equal(5 * 500 + 100, gameManager.playerPoint);
    }

    [Fact]
    public void Ads_BeforeTheIntervalNothingShows()
    {
        using var server = new ConfigServer(0);
        LoadMenu(server.url);
        Engine.Step(Frame);
        // timeBetweenShowAds is not zeroed here, so this first show falls inside the interval and
        // nothing is shown.
        AdsManager.Instance.showFullAds();
        Assert.Equal(0, Count(" shown"));
    }

    [Fact]
    public void Ads_AFailedConfigFetchLeavesAdsOff()
    {
        // The fetch from NoServer fails, so ads stay off: no reward is ready and nothing is logged
        // as an exception.
        LoadMenu();
        Run(0.1f);
        AdsManager ads = AdsManager.Instance;
        ads.timeBetweenShowAds = 0;
        ads.showFullAds();
        ads.showRewardAdsVideo();
        Assert.False(ads.isHaveReward());
        Assert.Equal(0, Count(" shown"));
        Assert.Equal(0, Count("Exception"));
    }

    [Fact]
    public void Ads_PercentFbPicksFacebook_AnUnreadyAdReloadsInsteadOfShowing()
    {
        // percentFb 100 picks Facebook for the interstitial.
        using var server = new ConfigServer(100);
        LoadMenu(server.url);
        Engine.Step(Frame);
        Assert.Equal(1, Count("Interstitial ad loaded."));
        AdsManager ads = AdsManager.Instance;
        ads.timeBetweenShowAds = 0;
        ads.showFullAds();
        Assert.Equal(1, Count("Facebook ad fb-interstitial-android shown"));
        // The ad just shown is not ready again, so this call shows nothing and reloads it, which
        // logs a second loaded message.
        ads.showFullAds();
        Assert.Equal(1, Count("Facebook ad fb-interstitial-android shown"));
        Assert.Equal(2, Count("Interstitial ad loaded."));
    }

    [Fact]
    public void GameOver_AfterAFailurePlayReloadsTheSameMap_HomeOpensTheLevelPick()
    {
        LoadMenu();
        PlayerPrefs.SetInt("level picked", 4);
        PlayerPrefs.SetString("isGameSuccess", "FALSE");
        Load("GameOver");
        // After 3 s the failed screen shows MISSION FAILED! and the img1 button.
        Run(3);
        GameOverManager manager = Find<GameOverManager>();
        Assert.Equal("MISSION FAILED!", TextOf("MissionStatus"));
        Assert.Same(manager.img1, manager.playButton.GetComponent<Image>().sprite);
        // Play after a failure reloads the same map.
        manager.OnPlay();
        Engine.Step(Frame);
        Assert.Equal("Map 4", Engine.sceneName);

        Load("GameOver");
        // Home from the game-over screen opens the level pick.
        Find<GameOverManager>().OnHome();
        Engine.Step(Frame);
        Assert.Equal("LevelPick", Engine.sceneName);
    }

    [Fact]
    public void Sound_EndTuneFollowsTheResultAndTheLevelParity()
    {
        // With no prefs set, the level is 0 and there is no success, so gameover1 plays. Level 3
        // gives gameover2 and win2, while the even levels 0 and 2 give tune 1.
        Load("GameOver");
        Assert.Equal(1, Count("sound gameover1"));
        PlayerPrefs.SetInt("level picked", 3);
        PlayerPrefs.SetString("isGameSuccess", "FALSE");
        Load("GameOver");
        Assert.Equal(1, Count("sound gameover2"));
        PlayerPrefs.SetString("isGameSuccess", "TRUE");
        Load("GameOver");
        Assert.Equal(1, Count("sound win2"));
    }
}
