using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a cleared world with the game's scene builder handed in.</summary>
public abstract class GameTest
{
    protected const float Frame = 1f / 30;
    protected const float Tile = 0.24f;
    /// <summary>A port on this machine where nothing listens: the ad config fetch fails.</summary>
    protected const string NoServer = "http://127.0.0.1:1/game_config";

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        Engine.Clear();
        Engine.sceneBuilder = Scenes.Build;
        UnityEngine.Random.InitState(1);
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Step(Frame);
    }

    /// <summary>Builds a scene, lets the caller set what the inspector would, then runs a frame.</summary>
    protected static void Load(string scene, Action beforeFirstFrame = null)
    {
        Engine.LoadScene(scene);
        beforeFirstFrame?.Invoke();
        Engine.Step(Frame);
    }

    /// <summary>The menu, with the ad config asked of this machine instead of the fixed address.</summary>
    protected static void LoadMenu(string serverUrl = NoServer) => Load("Menu", () =>
    {
        AdsManager ads = Find<AdsManager>();
        ads.isTesting = false;
        ads.serverUrl = serverUrl;
    });

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static T[] FindAll<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    protected static GameObject Named(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => Named(name).GetComponent<Text>().text;
    protected static int Count(string logged) => Engine.log.Count(l => l.Contains(logged));

    protected static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    /// <summary>A button's click: select the button with this label, then call its handler.</summary>
    protected static void Click(string label, Action handler)
    {
        GameObject labelled = Engine.objects.First(g => g.GetComponent<Text>()?.text == label);
        EventSystem.current.SetSelectedGameObject(labelled);
        handler();
    }

    protected static GameObject Button(string label) =>
        Engine.objects.First(g => g.GetComponent<Text>()?.text == label).transform.parent.gameObject;

    /// <summary>One touch from one screen point to another over the given time.</summary>
    protected static void Swipe(Vector2 from, Vector2 to, float seconds)
    {
        int frames = (int)Math.Round(seconds / Frame);
        for (int i = 0; i <= frames; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
            Input.touches = new[] { new Touch { phase = phase, position = from + (to - from) * ((float)i / frames) } };
            Engine.Step(Frame);
        }
        Input.touches = new Touch[0];
    }

    /// <summary>"Map 1" with the player on the field, and no bots spawning unless asked.</summary>
    protected static Player LoadBattle(int maximumOfBotInMap = 0)
    {
        PlayerPrefs.SetInt("level picked", 1);
        PlayerPrefs.SetInt("level unlock", 1);
        Load("Map 1", () => Find<GameManager>().maximumOfBotInMap = maximumOfBotInMap);
        Run(1);
        return Find<Player>();
    }

    /// <summary>A bot of the given type spawned the way GameManager does it, shown after 1 s.</summary>
    protected static Bot SpawnBot(int type, float x, float y, bool waitUntilShown = true)
    {
        GameManager gameManager = Find<GameManager>();
        Bot prefab = (Bot)Field(gameManager, "bot_" + type);
        gameManager.numOfBotInMap++;
        Bot bot = UnityEngine.Object.Instantiate(prefab, new Vector2(x * Tile, y * Tile), Quaternion.identity);
        bot.Respawn();
        if (waitUntilShown) Run(1.1f);
        return bot;
    }

    /// <summary>The explosion of a shell that landed here: the player's, or a bot's.</summary>
    protected static void Blast(Vector2 at, bool fromBot = false)
    {
        GameObject blast = fromBot ? BotBlast() : PlayerBlast();
        UnityEngine.Object.Instantiate(blast, at, Quaternion.identity);
        Engine.Step(Frame);
    }

    static GameObject PlayerBlast() => Find<Player>().bullet.GetComponent<Bullet>().bulletExplore;
    static GameObject BotBlast() => ((Bot)Field(Find<GameManager>(), "bot_1")).bullet.bulletExplore;

    /// <summary>The ad config server, served by the test itself on 127.0.0.1.</summary>
    protected sealed class ConfigServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string url;
        public string asked = "";

        public ConfigServer(int percentFb)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port + "/game_config";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            byte[] body = Encoding.UTF8.GetBytes("{\"idFullAdmobAndroid\":\"admob-interstitial-android\",\"idFullFbAndroid\":\"fb-interstitial-android\","
                + "\"idRewardAndroid\":\"admob-reward-android\",\"percentFb\":" + percentFb + "}");
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = await listener.GetContextAsync();
                        asked += context.Request.Url.Query;
                        context.Response.OutputStream.Write(body);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            });
        }

        public void Dispose() => listener.Close();
    }
}
