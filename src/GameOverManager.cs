/*
 * Shows an end-of-game tally: the stage, score, per-type kill counts and success flag come from
 * PlayerPrefs, then each tank type is counted up on screen in turn before the home and play
 * buttons appear. Start hides the buttons off screen and starts a chain of InvokeRepeating
 * callbacks. Each count method ticks the shared counter up to its type's kill count, then cancels
 * itself and schedules the next type. The last one shows the total and restores the buttons, whose
 * handlers load the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverManager: MonoBehaviour{
	[SerializeField]
	int type_1_killpoint = 100;
	[SerializeField]
	int type_2_killpoint = 200;
	[SerializeField]
	int type_3_killpoint = 300;
	[SerializeField]
	int type_4_killpoint = 400;

	/// <summary>
	/// Only the first Awake sets this; later instances leave it unchanged.
	/// </summary>
	public static GameOverManager instance;

	public Text stage;

	public Text score;

	public Text point_1;
	public Text point_2;
	public Text point_3;
	public Text point_4;
	public Text numOfTank_1;
	public Text numOfTank_2;
	public Text numOfTank_3;
	public Text numOfTank_4;
	public Text Total;

	public Text missionStatus;

	int num_1;
	int num_2;
	int num_3;
	int num_4;
	/// <summary>
	/// Sum of the four kill counts, not of their points.
	/// </summary>
	int total;
	int scoreNum;
	int counter;

	private SoundManager soundManager;

	public Button playButton;
	public Sprite img0;
	public Sprite img1;
	public Button homeButton;
	Vector2 homePos;
	Vector2 playPos;

	private string isGameSuccess;

	public void Awake(){
		if (instance == null) {
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		// PlayerPrefs.GetInt returns 0 when the key is absent, so a fresh install shows stage 0.
		int level_picked = PlayerPrefs.GetInt ("level picked");
		stage.text = ""+level_picked;
		counter = 0;
		num_1 = PlayerPrefs.GetInt ("num of bot 1");
		num_2 = PlayerPrefs.GetInt ("num of bot 2");
		num_3 = PlayerPrefs.GetInt ("num of bot 3");
		num_4 = PlayerPrefs.GetInt ("num of bot 4");
		total = num_1 + num_2 + num_3 + num_4;
		scoreNum = PlayerPrefs.GetInt ("score");

		score.text = ""+scoreNum;
		soundManager = FindObjectOfType<SoundManager>();

        startCountingPoint ();

        homePos = homeButton.transform.position;
		playPos = playButton.transform.position;

		// The original positions are saved first so that ShowButton can put the buttons back once
		// counting ends.
		homeButton.transform.position = new Vector2(-1000,-1000);
		playButton.transform.position = new Vector2(-1000,-1000);

		//check if game success or not
		isGameSuccess = PlayerPrefs.GetString ("isGameSuccess");
		// Only the exact string "FALSE" changes the text; any other value leaves the label as it
		// is.
		if (isGameSuccess == "FALSE") {
			missionStatus.GetComponentInChildren<Text> ().text = "MISSION FAILED!";
		}

		//count times game played
		int timesPlayed = PlayerPrefs.GetInt ("times played");
		timesPlayed++;
	    PlayerPrefs.SetInt ("times played", timesPlayed);
	}
	
	// Update is called once per frame
	void Update () {
	  	
	}

	void startCountingPoint(){
		InvokeRepeating ("count_type_1", 0.3f, 0.15f);
	}

	void readData(){
		
	}
	void count_type_1(){
		soundManager.PlayCoutingSound ();
		numOfTank_1.text = "" + counter;
		point_1.text = ""+counter*type_1_killpoint;
		
		// The label updates before this check, so num_1 = 3 shows 0, 1, 2 and 3 over four ticks;
		// the counter is then reset so the next type starts at zero.
		if(counter >= num_1) {
			counter = 0;
			CancelInvoke ();
			InvokeRepeating ("count_type_2", 0.3f, 0.15f);
			return;
		}
		counter++;
	}
	void count_type_2(){
		soundManager.PlayCoutingSound ();
		numOfTank_2.text = "" + counter;
		point_2.text = ""+counter*type_2_killpoint;
		if(counter >= num_2) {
			counter = 0;
			CancelInvoke ();
			InvokeRepeating ("count_type_3", 0.3f, 0.15f);
			return;
		}
		counter++;
	}
	void count_type_3(){
		soundManager.PlayCoutingSound ();
		numOfTank_3.text = "" + counter;
		point_3.text = ""+counter*type_3_killpoint;
		if(counter >= num_3) {
			counter = 0;
			CancelInvoke ();
			InvokeRepeating ("count_type_4", 0.3f, 0.15f);
			return;
		}
		counter++;
	}
	void count_type_4(){
		soundManager.PlayCoutingSound ();
		numOfTank_4.text = "" + counter;
		point_4.text = ""+counter*type_4_killpoint;
		if(counter >= num_4) {
			counter = 0;
			CancelInvoke ();
			// Shows the tank count, not a point total.
			Total.text = ""+total;
			ShowButton ();
			return;
		}
		counter++;
	}

	public void ShowButton(){
		if (isGameSuccess == "TRUE") {
			GameObject.Find ("PlayButton").GetComponent<Image> ().sprite = img0;
		} else {
			GameObject.Find ("PlayButton").GetComponent<Image>().sprite = img1;
		}
		homeButton.transform.position = homePos;
		playButton.transform.position = playPos;
	}

	public void OnHome(){
		AdsManager.Instance.showFullAds ();
		Debug.Log ("On Home!");
		Application.LoadLevel("LevelPick");
	}

	public void OnPlay(){
		AdsManager.Instance.showFullAds ();
		Debug.Log ("On Play!");
		int stage = PlayerPrefs.GetInt("level picked");
		// A stored 0, such as a missing key, is treated as level 1.
		if(stage == 0){
			stage = 1;
		}
		// Only a success below the last level, 85, advances and saves the level, so level 4 loads
		// "Map 5". Otherwise the same map reloads.
		if(isGameSuccess == "TRUE" && stage < 85){
			stage+=1;
			PlayerPrefs.SetInt("level picked", stage);
		}
		Application.LoadLevel ("Map " + stage);
		Debug.Log ("LevelPick map: " + stage);
	}

	public void BtnRank(){
	}
}
