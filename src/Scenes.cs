/*
 * Build matches a scene name to one of four builders and returns false for any name it does not
 * know. Each builder creates GameObjects, adds components, fills the fields the scripts read, and
 * passes every object the scripts clone at run time to Engine.Prefab. Static helpers do the
 * repeated work: cameras, labels, image buttons, colliding bodies, wall pieces and map tiles.
 * Helpers that take tile counts multiply them by tile, so layout numbers stay whole cells. In the
 * map builder the prefabs are made first, because the player, base and game manager are then given
 * direct references to them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's start: builds each scene that the scripts load by name, with the objects, the field
/// values the inspector would set, and the prefabs that the scripts instantiate. Art and sound are
/// blank placeholders. The engine calls Build when a scene loads; "Menu" is the first.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// World units per grid cell. Spot, Tile, Piece and Blast take tile counts and multiply them by
    /// this, so grid (−4, −8) becomes (−0.96, −1.92). Body takes world units instead.
    /// </summary>
    const float tile = 0.24f;

    /// <summary>
    /// Returns true when a builder ran. "Map 12" parses and builds the map; "Map x" or "Map " fails
    /// TryParse and returns false, like any other unknown name.
    /// </summary>
    public static bool Build(string name)
    {
        int level;
        if (name == "Menu")
            BuildMenu();
        else if (name == "LevelPick")
            BuildLevelPick();
        else if (name == "GameOver")
            BuildGameOver();
        else if (name.StartsWith("Map ") && int.TryParse(name.Substring(4), out level))
            BuildMap();
        else
            return false;
        return true;
    }

    static void BuildMenu()
    {
        // The menu, level-pick and game-over cameras use orthographic size 5; the map uses 1.5, a
        // closer view.
        MainCamera(5);
        new GameObject("AdsManager").AddComponent<AdsManager>().isHasReward = true;
        new GameObject("MainMenu").AddComponent<MainMenu>();
        GameObject panelRate = new GameObject("PanelRate");
        // The panel is inactive from the start, and MenuRate is given a reference to it.
        panelRate.SetActive(false);
        new GameObject("MenuRate").AddComponent<MenuRate>().panelRate = panelRate;

        GameObject background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().sprite = Placeholder<Sprite>("Background");
        background.AddComponent<BGScaler>();
        GameObject spinner = new GameObject("Spinner");
        spinner.AddComponent<Image>();
        spinner.AddComponent<Rotation>().speed = 1;
    }

    static void BuildLevelPick()
    {
        MainCamera(5);
        // The button is built whole, with its caption as a child at zero offset, and then
        // registered as a prefab; the manager is given its Button component.
        GameObject button = new GameObject("LevelButton");
        button.AddComponent<Button>();
        button.AddComponent<Animator>();
        Label("Text", button.transform, Vector2.zero);
        Engine.Prefab(button);

        LevelPickManager manager = new GameObject("Canvas").AddComponent<LevelPickManager>();
        // 85 levels, the same count as the stageScore array made in the game-over scene.
        manager.numOfLevel = 85;
        manager.levelButton = button.GetComponent<Button>();
        // This is the only scene built with an EventSystem.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Swipe").AddComponent<Swipe>();
    }

    static void BuildGameOver()
    {
        MainCamera(5);
        GameOverManager manager = new GameObject("GameOverManager").AddComponent<GameOverManager>();
        // A null parent makes Label treat these as absolute positions: points in a column at x
        // 500, tank counts at x 700, rows 50 apart.
        manager.stage = Label("Stage", null, new Vector2(640, 650));
        manager.score = Label("Score", null, new Vector2(640, 600));
        manager.point_1 = Label("Point1", null, new Vector2(500, 500));
        manager.point_2 = Label("Point2", null, new Vector2(500, 450));
        manager.point_3 = Label("Point3", null, new Vector2(500, 400));
        manager.point_4 = Label("Point4", null, new Vector2(500, 350));
        manager.numOfTank_1 = Label("Tank1", null, new Vector2(700, 500));
        manager.numOfTank_2 = Label("Tank2", null, new Vector2(700, 450));
        manager.numOfTank_3 = Label("Tank3", null, new Vector2(700, 400));
        manager.numOfTank_4 = Label("Tank4", null, new Vector2(700, 350));
        manager.Total = Label("Total", null, new Vector2(700, 300));
        manager.missionStatus = Label("MissionStatus", null, new Vector2(640, 250));
        manager.playButton = ImageButton("PlayButton", new Vector2(840, 150));
        manager.homeButton = ImageButton("HomeButton", new Vector2(440, 150));
        manager.img0 = Placeholder<Sprite>("img0");
        manager.img1 = Placeholder<Sprite>("img1");

        // The game-over scene gets the four end tunes; the map passes false and leaves them unset.
        Sounds(true);
        new GameObject("ReportScore").AddComponent<ReportScore>().stageScore = new int[85];
    }

    /// <summary>
    /// One plain layout for every level: a field of 17 by 17 tiles ringed by rock, the base near
    /// the bottom edge, the player's spawn on the bottom row and five bot spawns on the top row.
    /// </summary>
    static void BuildMap()
    {
        // The follow limits are ±1 world unit, a little over four tiles each way.
        Camera camera = MainCamera(1.5f);
        CameraPlayer follow = camera.gameObject.AddComponent<CameraPlayer>();
        follow.minX = -1;
        follow.minY = -1;
        follow.maxX = 1;
        follow.maxY = 1;
        camera.gameObject.AddComponent<CameraControler>();

        // Prefabs
        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<Animator>();
        // The explosion lives 1 and is shared by both shells, the base, the player and every bot.
        explosion.AddComponent<exploreEffect>().timeLive = 1;
        Engine.Prefab(explosion);

        // Shells are 0.06-unit triggers, a quarter of a tile. The player's and the bots' shells
        // differ only in script and blast prefab.
        GameObject shell = Body("Shell", 0.06f, true, "Untagged");
        Bullet bullet = shell.AddComponent<Bullet>();
        bullet.speed = 6;
        bullet.explore_bullet_effect = explosion;
        bullet.bulletExplore = Blast<BulletExplore>();
        Engine.Prefab(shell);

        GameObject botShell = Body("BotShell", 0.06f, true, "Untagged");
        BotBullet botBullet = botShell.AddComponent<BotBullet>();
        botBullet.speed = 6;
        botBullet.explore_bullet_effect = explosion;
        botBullet.bulletExplore = Blast<BulletExploreBot>();
        Engine.Prefab(botShell);

        GameObject shield = new GameObject("Shield");
        shield.AddComponent<Shield>();
        shield.AddComponent<SpriteRenderer>();
        Engine.Prefab(shield);

        GameObject wall = new GameObject("Wall");
        MainHouseWall houseWall = wall.AddComponent<MainHouseWall>();
        // Piece sizes are in tiles: brick 0.5 wide by 1 high, house brick 1.25 by 0.5, rock 1 by
        // 1, house rock 1.25 by 1.
        houseWall.brick = Piece<Brick>("Brick", 0.5f, 1);
        houseWall.brickHouse = Piece<Brick>("Brick", 1.25f, 0.5f);
        houseWall.rock = Piece<Rock>("Rock", 1, 1);
        houseWall.rockHouse = Piece<Rock>("Rock", 1.25f, 1);
        Engine.Prefab(wall);

        // Map, spawn points and tiles
        MapGame map = new GameObject("Map").AddComponent<MapGame>();
        // Spawn points are children of the map at tile offsets. The player is at (−4, −8), the
        // bottom inner row. The bots are along row 8, every four tiles from −8 to 8.
        map.playerSpawnPoint = Spot("PlayerSpawn", map.transform, -4, -8);
        map.botSpwanPoint_1 = Spot("BotSpawn1", map.transform, -8, 8);
        map.botSpwanPoint_2 = Spot("BotSpawn2", map.transform, -4, 8);
        map.botSpwanPoint_3 = Spot("BotSpawn3", map.transform, 0, 8);
        map.botSpwanPoint_4 = Spot("BotSpawn4", map.transform, 4, 8);
        map.botSpwanPoint_5 = Spot("BotSpawn5", map.transform, 8, 8);
        // Rock ring at ±9. Rows y = −9 and y = 9 run x from −9 to 9; columns x = ±9 run only −8 to
        // 8, so each corner is placed once. That gives 72 rocks around a 17-by-17 field.
        for (int i = -9; i <= 9; i++)
        {
            Tile<Rock>("Rock", i, -9, true);
            Tile<Rock>("Rock", i, 9, true);
            if (i > -9 && i < 9)
            {
                Tile<Rock>("Rock", -9, i, true);
                Tile<Rock>("Rock", 9, i, true);
            }
        }
        // Bricks: ten on row −4 (x ±2 to ±6), eight on row 4 (x ±3 to ±6), then a column of four
        // at x = 0 from y 0 to 3.
        for (int i = 2; i <= 6; i++)
        {
            Tile<Brick>("Brick", -i, -4, true);
            Tile<Brick>("Brick", i, -4, true);
        }
        for (int i = 3; i <= 6; i++)
        {
            Tile<Brick>("Brick", -i, 4, true);
            Tile<Brick>("Brick", i, 4, true);
        }
        for (int i = 0; i <= 3; i++)
        {
            Tile<Brick>("Brick", 0, i, true);
        }
        // Rocks sit at x = ±2 on row 0 and sea tiles at x = ±6, all solid. The forests pass solid
        // false and get no collider.
        Tile<Rock>("Rock", -2, 0, true);
        Tile<Rock>("Rock", 2, 0, true);
        Tile<Sea>("Untagged", -6, 0, true);
        Tile<Sea>("Untagged", 6, 0, true);
        Tile<Forest>("Untagged", -4, -6, false);
        Tile<Forest>("Untagged", 4, -6, false);

        // Base
        GameObject house = new GameObject("MainHouse");
        house.tag = "MainHouse";
        // The base is 6.5 tiles below centre (y = −1.56), with a solid 2-by-2-tile collider of
        // 0.48 units, between the brick row at −4 and the spawn row at −8.
        house.transform.position = new Vector2(0, -6.5f * tile);
        house.AddComponent<Animator>();
        house.AddComponent<BoxCollider2D>().size = new Vector2(2 * tile, 2 * tile);
        MainHouse mainHouse = house.AddComponent<MainHouse>();
        mainHouse.timeLiveRockWall = 15;
        mainHouse.explore_effect = explosion.GetComponent<exploreEffect>();
        // This is the MainHouseWall of the Wall prefab built above, which holds the four pieces.
        mainHouse.wall = houseWall;

        // Player
        GameObject playerObject = Body("Player", 0.22f, false, "Player");
        playerObject.transform.position = map.playerSpawnPoint.transform.position;
        playerObject.AddComponent<Animator>();
        Player player = playerObject.AddComponent<Player>();
        // Spot multiplies by tile, so 0.16 / tile puts the fire point 0.16 world units above the
        // centre, as for the bots.
        player.firePoint = Spot("FirePoint", playerObject.transform, 0, 0.16f / tile).transform;
        player.distanceStep = 0.24f;
        player.numOfSteps = 6;
        player.fireTimeDelay = 0.6f;
        player.timeLiveShield = 3;
        player.bullet = shell;
        player.reSpawnEffect = explosion;
        player.DeadEffect = explosion;
        player.shield = shield.GetComponent<Shield>();

        // Game manager and its prefabs
        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        BotBullet botBulletPrefab = botShell.GetComponent<BotBullet>();
        // Arguments are type, lives, numOfSteps, fireTimeDelay and points. Type 2 has 3 steps,
        // type 3 has delay 0.5, and type 4 has 4 lives plus tankLevel 3 set below.
        gameManager.bot_1 = BotPrefab(1, 1, 5, 1, 100, botBulletPrefab, explosion);
        gameManager.bot_2 = BotPrefab(2, 1, 3, 1, 200, botBulletPrefab, explosion);
        gameManager.bot_3 = BotPrefab(3, 1, 5, 0.5f, 300, botBulletPrefab, explosion);
        gameManager.bot_4 = BotPrefab(4, 4, 5, 1, 400, botBulletPrefab, explosion);
        gameManager.bot_4.tankLevel = 3;
        // The four counts add up to 20; maximumOfBotInMap is 4.
        gameManager.numOfBot_1 = 10;
        gameManager.numOfBot_2 = 5;
        gameManager.numOfBot_3 = 3;
        gameManager.numOfBot_4 = 2;
        gameManager.maximumOfBotInMap = 4;
        gameManager.timeDelayGenbot = 2;
        gameManager.rateOfItimeInPercent = 25;
        gameManager.playerLive = 3;

        // The point label is built at the origin with no parent and becomes a prefab carrying
        // DestroyPoint.
        Text point = Label("Point", null, Vector2.zero);
        point.gameObject.AddComponent<DestroyPoint>();
        Engine.Prefab(point.gameObject);
        gameManager.point = point;

        // Blast makes Itiem with its one-tile trigger and registers it; Animator and
        // SpriteRenderer are then added to that same object.
        GameObject itiem = Blast<Itiem>();
        itiem.AddComponent<Animator>();
        itiem.AddComponent<SpriteRenderer>();
        gameManager.itiem = itiem.GetComponent<Itiem>();

        GameObject gameOverLable = new GameObject("GameOverLable");
        gameOverLable.AddComponent<GameOverLable>();
        gameOverLable.AddComponent<SpriteRenderer>();
        Engine.Prefab(gameOverLable);
        gameManager.gameOverLable = gameOverLable;

        GameObject pause = new GameObject("Pause");
        pause.AddComponent<SpriteRenderer>();
        Engine.Prefab(pause);
        gameManager.gamePauseLable = pause;

        Sounds(false);

        // Canvas: buttons, HUD and joystick
        Controller controller = new GameObject("Controller").AddComponent<Controller>();
        Transform canvas = controller.transform;
        controller.btnMenu = ImageButton("BtnMenu", new Vector2(640, 360)).gameObject;
        controller.btnMenu.transform.SetParent(canvas);
        controller.btnMenu.SetActive(false);
        controller.fireButton = ImageButton("BtnFire", new Vector2(1100, 200)).gameObject;
        controller.fireButton.AddComponent<Animator>();
        controller.fireButton.transform.SetParent(canvas);
        controller.pauseButton = ImageButton("BtnPause", new Vector2(1200, 680)).gameObject;
        controller.pauseButton.AddComponent<Animator>();
        controller.pauseButton.transform.SetParent(canvas);

        // With the canvas as parent, Label adds the canvas position to these offsets.
        gameManager.Numbot = Label("Numbot", canvas, new Vector2(1200, 600));
        Label("Lives", canvas, new Vector2(1200, 560)).gameObject.AddComponent<LiveManager>();
        Label("Stage", canvas, new Vector2(1200, 520)).gameObject.AddComponent<MapManager>();

        GameObject botIcon = new GameObject("BotIcon");
        botIcon.AddComponent<Image>();
        Engine.Prefab(botIcon);
        GameObject botIcons = new GameObject("BotIcons");
        botIcons.transform.SetParent(canvas);
        // This is set after parenting, so it is the icons' own position, not an offset as Label
        // computes.
        botIcons.transform.position = new Vector2(1180, 400);
        botIcons.AddComponent<BotShowNew>().botIcon = botIcon;

        // The pad is 300 by 300 with a centred pivot at (200, 200), and the knob is a child at its
        // centre. The host's drag and release commands find this VirtureJoyStick.
        GameObject joyStick = new GameObject("JoyStick");
        Image pad = joyStick.AddComponent<Image>();
        pad.rectTransform.SetParent(canvas);
        pad.rectTransform.sizeDelta = new Vector2(300, 300);
        pad.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        pad.rectTransform.position = new Vector2(200, 200);
        joyStick.AddComponent<VirtureJoyStick>();
        GameObject knob = new GameObject("Knob");
        knob.AddComponent<Image>();
        knob.transform.SetParent(joyStick.transform);
        knob.transform.localPosition = Vector2.zero;

        new GameObject("FPS").AddComponent<FPSDisplay>();
        new GameObject("Grid").AddComponent<Grid>();
    }

    static Bot BotPrefab(int type, int live, int numOfSteps, float fireTimeDelay, int pointForKill, BotBullet bullet, GameObject explosion)
    {
        GameObject go = Body("bot_" + type, 0.22f, false, "Bot");
        go.AddComponent<Animator>();
        Bot bot = go.AddComponent<Bot>();
        // GetComponent runs while Body's solid 0.22 collider is the only BoxCollider2D, so
        // collision gets that one; the one-tile trigger is added after.
        bot.collision = go.GetComponent<BoxCollider2D>();
        bot.trigger = go.AddComponent<BoxCollider2D>();
        bot.trigger.size = new Vector2(tile, tile);
        bot.trigger.isTrigger = true;
        bot.firePoint = Spot("FirePoint", go.transform, 0, 0.16f / tile).transform;
        bot.botType = type;
        bot.live = live;
        bot.numOfSteps = numOfSteps;
        bot.fireTimeDelay = fireTimeDelay;
        bot.pointForKill = pointForKill;
        bot.distanceStep = 0.24f;
        bot.bullet = bullet;
        bot.reSpawnEffect = explosion;
        bot.DeadEffect = explosion;
        Engine.Prefab(go);
        return bot;
    }

    /// <summary>
    /// Ten clips are always set. The four end tunes are set only when asked; otherwise those fields
    /// keep their values.
    /// </summary>
    static void Sounds(bool withEndTunes)
    {
        GameObject go = new GameObject("SoundManager");
        go.AddComponent<AudioSource>();
        SoundManager sound = go.AddComponent<SoundManager>();
        sound.shootSound = Placeholder<AudioClip>("shootSound");
        sound.deadSound = Placeholder<AudioClip>("deadSound");
        sound.getShootedSound = Placeholder<AudioClip>("getShootedSound");
        sound.gameBeginSound = Placeholder<AudioClip>("gameBeginSound");
        sound.movingSound = Placeholder<AudioClip>("movingSound");
        sound.countingSound = Placeholder<AudioClip>("countingSound");
        sound.mainHouseSound = Placeholder<AudioClip>("mainHouseSound");
        sound.itiemShowSound = Placeholder<AudioClip>("itiemShowSound");
        sound.objectShootedSound = Placeholder<AudioClip>("objectShootedSound");
        sound.getItiemSound = Placeholder<AudioClip>("getItiemSound");
        if (withEndTunes)
        {
            sound.gameover1 = Placeholder<AudioClip>("gameover1");
            sound.win1 = Placeholder<AudioClip>("win1");
            sound.gameover2 = Placeholder<AudioClip>("gameover2");
            sound.win2 = Placeholder<AudioClip>("win2");
        }
    }

    /// <summary>
    /// Each scene makes its own camera. The MainCamera tag is what Camera.main looks for, and z −10
    /// sets it 10 units back from the z = 0 plane.
    /// </summary>
    static Camera MainCamera(float orthographicSize)
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = orthographicSize;
        return camera;
    }

    /// <summary>
    /// Makes a fresh asset of type T, named; the sound log prints this name. T needs a public
    /// parameterless constructor.
    /// </summary>
    static T Placeholder<T>(string name) where T : Object, new()
    {
        T asset = new T();
        asset.name = name;
        return asset;
    }

    static Text Label(string name, Transform parent, Vector2 position)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        text.transform.SetParent(parent);
        // For example, a parent at (a, b) with offset (1200, 560) gives (a + 1200, b + 560); the
        // Vector2 cast drops the parent's z.
        text.transform.position = parent == null ? position : (Vector2)parent.position + position;
        return text;
    }

    /// <summary>
    /// Returns the Button, not the object; the Controller fields take .gameObject from it.
    /// </summary>
    static Button ImageButton(string name, Vector2 position)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Image>();
        go.transform.position = position;
        return go.AddComponent<Button>();
    }

    static GameObject Spot(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        // Sets the local position in tiles from the parent.
        go.transform.localPosition = new Vector2(x * tile, y * tile);
        return go;
    }

    /// <summary>A moving body: Rigidbody2D, SpriteRenderer and a square BoxCollider2D.</summary>
    static GameObject Body(string name, float size, bool isTrigger, string tag)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // Size is in world units, not tiles.
        box.size = new Vector2(size, size);
        box.isTrigger = isTrigger;
        return go;
    }

    /// <summary>A prefab of the script and a one-tile trigger: a shell's explosion, the power-up.</summary>
    static GameObject Blast<T>() where T : MonoBehaviour
    {
        // The object takes the script type's name, so the power-up prefab is called Itiem.
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<T>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(tile, tile);
        box.isTrigger = true;
        Engine.Prefab(go);
        return go;
    }

    /// <summary>A piece of the base's wall, width by height in tiles.</summary>
    static GameObject Piece<T>(string tag, float width, float height) where T : MonoBehaviour
    {
        // The tag doubles as the object's name. Width and height are in tiles, so a 0.5-by-1 brick
        // is 0.12 by 0.24 units.
        GameObject go = new GameObject(tag);
        go.tag = tag;
        go.AddComponent<T>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(width * tile, height * tile);
        Engine.Prefab(go);
        return go;
    }

    static void Tile<T>(string tag, int x, int y, bool solid) where T : MonoBehaviour
    {
        // Named after the script type; the tag is set separately, so sea and forest tiles are
        // Untagged.
        GameObject go = new GameObject(typeof(T).Name);
        go.tag = tag;
        go.transform.position = new Vector2(x * tile, y * tile);
        go.AddComponent<T>();
        go.AddComponent<SpriteRenderer>();
        // Only solid tiles get a one-tile collider.
        if (solid)
        {
            go.AddComponent<BoxCollider2D>().size = new Vector2(tile, tile);
        }
    }
}
