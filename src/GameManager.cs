/*
 * Runs one level. Start finds the map, player, house, sound and life objects, reads the spawn
 * points from the map, respawns the player and starts a timer that spawns bots. Bots come from
 * four per-type quotas and appear at one of five random spawn points while the number on the map
 * stays below a cap. Pickups, kills and lives come back in through public methods such as
 * botKilled, AddPoint and AddPlayerLive. checkGameOver ends the level once every bot is gone or
 * the lives run out. The result, the kill counts and the score are written to PlayerPrefs, and the
 * GameOver scene loads two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
   
    public Player player;
    public MapGame map;
    public SoundManager soundManager;
    public Text Numbot;
    public Text point;

    public int playerLive = 3;
    public int rateOfItimeInPercent = 25;

    private int type_1_killpoint = 100;
    private int type_2_killpoint = 200;
    private int type_3_killpoint = 300;
    private int type_4_killpoint = 400;

    private GameObject player_RespawnPoint;
    private GameObject StartPoint_1;
    private GameObject StartPoint_2;
    private GameObject StartPoint_3;
    private GameObject StartPoint_4;
    private GameObject StartPoint_5;
    private Vector2 startPoint;

    public Bot bot_1;
    public Bot bot_2;
    public Bot bot_3;
    public Bot bot_4;

    public int numOfBot_1;
    public int numOfBot_2;
    public int numOfBot_3;
    public int numOfBot_4;

    public int maximumOfBotInMap;
    /// <summary>
    /// Goes up by one for each bot spawned and is compared with maximumOfBotInMap, so no bot spawns
    /// while it is at or above the cap.
    /// </summary>
    public int numOfBotInMap;
    public float timeDelayGenbot;
    
    public Itiem itiem;
    private Itiem itiem_;

    private MainHouse mainHouse;
    private MapManager mapManager;
    private LiveManager liveManager;
    public int totalBotsInMap;
    public int botsKilled;

    private BotShowNew botShow;
    private bool isGameOver;
    private bool isMissionSuccess;

    public GameObject gameOverLable;
    public GameObject gamePauseLable;
    private GameObject statusLable;



    public int playerPoint;
    public int numOfBot_1_killed;
    public int numOfBot_2_killed;
    public int numOfBot_3_killed;
    public int numOfBot_4_killed;

    public int totalBots;

    void Start()
    {
       
        mapManager = FindObjectOfType<MapManager>();
        
        liveManager = FindObjectOfType<LiveManager>();

        map = FindObjectOfType<MapGame>();

        player_RespawnPoint = map.playerSpawnPoint;
        StartPoint_1 = map.botSpwanPoint_1;
        StartPoint_2 = map.botSpwanPoint_2;
        StartPoint_3 = map.botSpwanPoint_3;
        StartPoint_4 = map.botSpwanPoint_4;
        StartPoint_5 = map.botSpwanPoint_5;
        botShow = FindObjectOfType<BotShowNew>();

        // The counter starts at the sum of the four quotas; for example 5 + 3 + 2 + 1 shows 11.
        totalBotsInMap = numOfBot_1 + numOfBot_2 + numOfBot_3 + numOfBot_4;
        Numbot.text = totalBotsInMap.ToString();
        botsKilled = 0;

        player = FindObjectOfType<Player>();
        mainHouse = FindObjectOfType<MainHouse>(); 
        soundManager = FindObjectOfType<SoundManager>();

        soundManager.PlayGameBeginSound();

        // The respawn point has to be set before Respawn so that the player appears at the map's
        // spawn point.
        player.reSpawnPoint = player_RespawnPoint.transform.position;
        player.Respawn();

        // The first attempt runs at once and the rest repeat every timeDelayGenbot plus 0.1
        // seconds; a delay of 2 gives one attempt every 2.1 s.
        InvokeRepeating("GenTankBot", 0, timeDelayGenbot + 0.1f);

        // One pickup is made per level and parked at (-1000, -1000), the same spot
        // Itiem.DestroyAfterTime uses to hide it, until GenGameItiem moves it into view.
        itiem_ = Instantiate(itiem, new Vector2(-1000, -1000), transform.rotation);


        // totalBots counts down in botKilled, and checkGameOver reports success when it reaches
        // zero.
        totalBots = numOfBot_1 + numOfBot_2 + numOfBot_3 + numOfBot_4;

        // The saved kill counts and score are reset to this level's starting values before play
        // begins.
        PlayerPrefs.SetInt("num of bot 1",numOfBot_1_killed);
        PlayerPrefs.SetInt("num of bot 2",numOfBot_2_killed);
        PlayerPrefs.SetInt("num of bot 3",numOfBot_3_killed);
        PlayerPrefs.SetInt("num of bot 4",numOfBot_4_killed);
        PlayerPrefs.SetInt("score",playerPoint);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reuses the single pickup made in Start, so it must not be called before Start has run.
    /// </summary>
    public void GenGameItiem()
    {
        Debug.Log("Gen new Itiem!");
        itiem_.GenRandomPosAndType();
        soundManager.PlayItiemShowSound();
    }

    private void GenTankBot()
    {
       
        // A point is drawn on every attempt, so each retry below also gets a new spawn position.
        randomStartPoint();

        if (numOfBotInMap < maximumOfBotInMap)
        {
            // On integers Random.Range(1, 9) returns 1 to 8, so only half of the draws (1–4) spawn
            // a bot and 5–8 skip this tick.
            switch (Random.Range(1, 9))
            {
                case 1:
                    if (numOfBot_1 > 0)
                    {
                        numOfBot_1--;
                        numOfBotInMap++;
                        Bot bot = Instantiate(bot_1, startPoint, transform.rotation);
                        bot.Respawn();
                    }
                    else
                    {
                        // When the drawn type's quota is used up, the method calls itself for a
                        // new type and point; the cap check runs again on that call.
                        GenTankBot();
                    }
               

                    break;
                case 2:
                    
                    if (numOfBot_2 > 0)
                    {
                        numOfBot_2--;
                        numOfBotInMap++;
                        Bot bot = Instantiate(bot_2, startPoint, transform.rotation);
                        bot.Respawn();
                    }
                    else
                    {
                        GenTankBot();
                    }
                    break;
                case 3:
                  
                    if (numOfBot_3 > 0)
                    {
                        numOfBot_3--;
                        numOfBotInMap++;
                        Bot bot = Instantiate(bot_3, startPoint, transform.rotation);
                        bot.Respawn();
                    }
                    else
                    {
                        GenTankBot();
                    }

                    break;

                case 4:

                    if (numOfBot_4 > 0)
                    {
                        totalBotsInMap--;
                        numOfBot_4--;
                        numOfBotInMap++;
                        Bot bot = Instantiate(bot_4, startPoint, transform.rotation);
                        bot.Respawn();
                    }
                    else
                    {
                        GenTankBot();
                    }

                    break;
                default:
                    break;
            }
        }
        
    }

    public void randomStartPoint()
    {
        
        // Returns 1 to 5, one value per spawn point, each equally likely, so the default branch is
        // never reached.
        switch (Random.Range(1, 6))
        {
            case 1:
                
                startPoint = StartPoint_1.transform.position;
                break;
            case 2:
               
                startPoint = StartPoint_2.transform.position;
                break;
            case 3:
               
                startPoint = StartPoint_3.transform.position;
                break;
            case 4:
             
                startPoint = StartPoint_4.transform.position;
                break;
            case 5:
                
                startPoint = StartPoint_5.transform.position;
                break;
            default:
              
                break;
        }
        
    }
    public void BuildMainHouse()
    {
        mainHouse.createRockWall();
    }

    public void DestroyAllBot()
    {
        // Every Bot object found in the scene at the moment of the call is told to die.
        Bot[] bots = FindObjectsOfType<Bot>();
        foreach(Bot bot in bots)
        {
            bot.Die();
        }
    }
    public void ClockAllBot()
    {
        Bot[] bots = FindObjectsOfType<Bot>();
        foreach (Bot bot in bots)
        {
            bot.clocked();
        }
    }

    public void AddPlayerLive()
    {
        playerLive ++ ;
        ShowPlayerLive();
    }

    public void UpgatePlayer()
    {
        player.UpgadeTankLevel();

    }
    public void TurnPlayerShieldOn()
    {
        player.ShieldOn();

    }

    public void botKilled()
    {
        // Counts down the remaining total rather than the bots on the map, and the on-screen
        // counter shows what is left.
        totalBots--;
        botsKilled++;
        Numbot.text = totalBots.ToString();
    }

    public void AddPoint(int pointPlus, Vector2 pos)
    {
        playerPoint += pointPlus;
        // A floating score label is created, placed under the Controller object's transform and
        // moved to the screen position of the world point where the points were earned.
        Text point_ = Instantiate(point, pos, transform.rotation);


        point_.transform.SetParent(FindObjectOfType<Controller>().transform);
        point_.rectTransform.position = Camera.main.WorldToScreenPoint(pos);
        point_.text = pointPlus + "";

        
    }
    public void checkGameOver()
    {
        
        // Once the game is over its result stands, so a later kill or lost life changes nothing.
        if (isGameOver)
        {
            return;
        }
        // Success is checked before failure.
        if (totalBots<=0)
        {
            MissionSuccess();
        }
        if (playerLive <= 0)
        {
            MissionFail();
        }
    }
    public void MissionSuccess()
    {
        isMissionSuccess = true;
        PlayerPrefs.SetString("isGameSuccess", "TRUE");
        int current_levelUnlock = PlayerPrefs.GetInt("level unlock");
        // The unlock count only advances when the level just beaten is the highest one unlocked,
        // so replaying an earlier level never unlocks anything new, and never past level 85.
        if(PlayerPrefs.GetInt("level picked") >= current_levelUnlock && current_levelUnlock < 85)
        {
            current_levelUnlock++;
            PlayerPrefs.SetInt("level unlock", current_levelUnlock);
        }
        
        GameOver();
    }
    public void MissionFail()
    {
        isMissionSuccess = false;
        PlayerPrefs.SetString("isGameSuccess","FALSE");
       
        // The label appears at the house, and GameOverLable then slides it toward the map's
        // centre.
        Instantiate(gameOverLable,mainHouse.transform.position,transform.rotation);
        GameOver();
    }
    private void GameOver()
    {
        Debug.Log("GAME OVER!");

        // Setting this flag first makes any later checkGameOver call return at once.
        isGameOver = true;

        PlayerPrefs.SetInt("num of bot 1", numOfBot_1_killed);
        PlayerPrefs.SetInt("num of bot 2",numOfBot_2_killed);
        PlayerPrefs.SetInt("num of bot 3",numOfBot_3_killed);
        PlayerPrefs.SetInt("num of bot 4",numOfBot_4_killed);
        PlayerPrefs.SetInt("score",playerPoint);
        // The player's tank level is saved as well as the kill counts and score.
        PlayerPrefs.SetInt("player level", player.tankLevel);


        // WaitForSeconds runs on scaled time, so a paused game also holds back the scene change.
        StartCoroutine(ChangeToGameOverScreen(2));
    }

    public void PauseGame()
    {
        // A time scale of zero freezes everything driven by deltaTime, such as the pickup's
        // lifetime and the rock wall timer.
        Time.timeScale = 0;
        statusLable = Instantiate(gamePauseLable, map.transform.position, transform.rotation);
    }

    public void UnPauseGame()
    {
        Time.timeScale = 1;
        // Needs PauseGame to have run first, because it destroys the label that PauseGame created.
        Destroy(statusLable.gameObject);
    }
    public void ShowPlayerLive()
    {
        liveManager.SetLiveNum(playerLive);
        liveManager.Flip();
    }
    IEnumerator ChangeToGameOverScreen(float time)
    {
        yield return new WaitForSeconds(time);
        Application.LoadLevel("GameOver");
    }

    public bool isGameOverStatus()
    {
        return isGameOver;
    }
}
