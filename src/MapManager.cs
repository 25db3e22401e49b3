using UnityEngine;
using UnityEngine.UI;

public class MapManager : MonoBehaviour
{
	private int mapNum = 1;
	private Text text;

	// Start is called before the first frame update
	void Start()
	{
		text = GetComponent<Text>();
		// Shows the saved level number, or 0 if none was picked.
		mapNum = PlayerPrefs.GetInt("level picked");
		SetMapNum(mapNum);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetMapNum(int num)
	{
		mapNum = num;
		text.text = mapNum + "";
	}
}
