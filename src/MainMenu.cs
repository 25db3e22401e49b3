/*
 * Settles at launch which level the menu starts from, using the picked and unlocked values in
 * PlayerPrefs, and routes the buttons to scene loading, a store page or logging.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{

    string startLevel;
    int levelPicked;
    // Use this for initialization
    void Start()
    {
        levelPicked = PlayerPrefs.GetInt("level picked");
        Application.targetFrameRate = 30;

        int levelUnlocked = PlayerPrefs.GetInt("level unlock");
        // Example: unlocked 90 and picked 3 gives unlocked 85, then picked 85 is saved; unlocked 0
        // and picked 0 ends with picked 1 and unlock 1 stored.
        if (levelUnlocked >= 85)
        {
            levelUnlocked = 85;
        }
        if (levelUnlocked > levelPicked)
        {
            levelPicked = levelUnlocked;
            PlayerPrefs.SetInt("level picked", levelUnlocked);
        }

        if (levelPicked == 0)
        {
            levelPicked = 1;
            PlayerPrefs.SetInt("level picked", levelPicked);
        }

        startLevel = "Map " + levelPicked;
        PlayerPrefs.SetInt("level unlock", levelPicked);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPlay()
    {
        Debug.Log("On Play!");
        Application.LoadLevel("LevelPick");
    }

    public void OnShop()
    {
        Debug.Log("On Shop!");
    }

    public void BtnMoreGame()
    {
        Application.OpenURL("https://play.google.com/store/search?q=pub:elsavik&c=apps");
    }

    public void BtnRank()
    {
        
    }
}
