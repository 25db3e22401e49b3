/*
 * Decides at launch whether to show the rate panel from a run counter kept in PlayerPrefs.
 */
using UnityEngine;

public class MenuRate : MonoBehaviour {

	public GameObject panelRate;
    public int countRun;
    public int rateCount = 5;

	void Start () {
        countRun = PlayerPrefs.GetInt("countRun", 0);

        if (countRun >= 0)
        {
            // With rateCount 5, counts 5, 10, 15 show the panel without counting up, so it returns
            // each launch until a button changes the count.
            if (countRun != 0 && countRun % rateCount == 0)
            {
                panelRate.SetActive(true);
            }
            else
            {
                panelRate.SetActive(false);

                PlayerPrefs.SetInt("countRun", countRun + 1);
                PlayerPrefs.Save();
            }
        }
        else
        {
            panelRate.SetActive(false);
        }

	}

	public void Rate()
    {
		panelRate.SetActive(false);
        // A negative count takes Start's else branch, which never counts up, so the panel stays
        // hidden.
        PlayerPrefs.SetInt("countRun", -10);
        PlayerPrefs.Save();
        Application.OpenURL("market://details?id=com.raldetra.tank1990");
    }

    public void Later()
    {
        panelRate.SetActive(false);
        PlayerPrefs.SetInt("countRun", countRun + 1);

    }

}
