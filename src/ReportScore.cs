/*
 * Keeps per-level scores in an array mirrored to PlayerPrefs. It loads them on start, saves the
 * picked level's score after a success, and sums the unlocked levels into a total; the first
 * instance to wake becomes the static instance.
 */
using UnityEngine;

public class ReportScore : MonoBehaviour
{
    public static ReportScore instance;
    public int[] stageScore;
    public int totalScoreRank;

    // Start is called before the first frame update
    void Start()
    {
        // stageScore must hold at least this many entries, or indexing throws.
        int numLevels = PlayerPrefs.GetInt("level unlock"); 
        for (int i = 0; i < numLevels; i++)
        {
            stageScore[i] = PlayerPrefs.GetInt("level" + (i + 1));
            Debug.Log("stageScore" + (i+1) + "================================ " + stageScore[i]);
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ScoreLevel()
    {
        int level = PlayerPrefs.GetInt("level picked");
        int score = PlayerPrefs.GetInt("score");
        // Only the exact string "TRUE" counts as success.
        if (PlayerPrefs.GetString("isGameSuccess") == "TRUE")
        {
            // Level numbers are 1-based, so level 3 writes index 2.
            stageScore[level - 1] = score;
            PlayerPrefs.SetInt("level" + level, stageScore[level - 1]);
            Debug.Log("stageScore" + level + "================================ " + stageScore[level - 1]);
        }      
    }

    public void ReportScoreLevel()
    {
        int numLevels = PlayerPrefs.GetInt("level unlock");
        // Reset before summing; scores 10 and 20 with two unlocked levels give 30.
        totalScoreRank = 0;

        for (int i = 0; i < numLevels; i++)
        {
            totalScoreRank = totalScoreRank + stageScore[i];
        }
    }
}
