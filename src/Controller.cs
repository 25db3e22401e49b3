/*
 * Connects the on-screen buttons to the player and game manager. Direction buttons record a held
 * direction that Update passes to the matching Player move method every frame until any release
 * clears it. The fire buttons set player.isFire, and the pause button toggles GameManager pause
 * and the menu. Awake stores the instance in a static field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour {
    public static Controller instance;
    public Player player;
    public GameObject btnMenu;
    string nameOfButtonTaped;
    bool buttonIsTaped;
    public GameObject fireButton;
    public GameObject pauseButton;
    public bool isGamePause;
    GameManager gameManager;

    // Use this for initialization
    void Start() {
        // The string "null" marks no button, not a null reference.
        nameOfButtonTaped = "null";
        buttonIsTaped = false;
        player = FindObjectOfType<Player>();
        gameManager = FindObjectOfType<GameManager>();
    }
    private void Awake() {
        instance = this;
    }

    // Update is called once per frame
    void Update() {
        // Calls every frame while held, so holding a button keeps requesting moves in that
        // direction.
        if (buttonIsTaped == true) {
            if (nameOfButtonTaped == "UP") player.moveUp();
            if (nameOfButtonTaped == "DOWN") player.moveDown();
            if (nameOfButtonTaped == "RIGHT") player.moveRight();
            if (nameOfButtonTaped == "LEFT") player.moveLeft();
        }
    }

    /// <summary>
    /// Pressing another direction replaces the held one; OnControlButtonRelease clears it.
    /// </summary>
    public void OnUp() {
        Debug.Log("On Up funtion!");
        buttonIsTaped = true;
        nameOfButtonTaped = "UP";
    }
    public void OnDown() {
        Debug.Log("on Down funtion!");
        buttonIsTaped = true;
        nameOfButtonTaped = "DOWN";
    }
    public void OnRight() {
        Debug.Log("On Right funtion!");
        buttonIsTaped = true;
        nameOfButtonTaped = "RIGHT";
    }
    public void OnLeft() {
        Debug.Log("On Left funtion!");
        buttonIsTaped = true;
        nameOfButtonTaped = "LEFT";
    }

    public void UpBegin() {

    }
    public void DownBegin() {

    }
    public void LeftBefgin() {

    }
    public void RightBegin() {

    }
    /// <summary>
    /// The Animator parameter only drives the button's look; player.isFire carries the intent.
    /// </summary>
    public void OnFire() {
        Debug.Log("On Fire funtion!");
        player.isFire = true;
        fireButton.GetComponent<Animator>().SetBool("isPress", true);
    }
    public void OnFireRelease() {
        player.isFire = false;
        fireButton.GetComponent<Animator>().SetBool("isPress", false);
    }
    public void OnControlButtonRelease() {
        buttonIsTaped = false;
    }
    /// <summary>
    /// Each call flips the state, and the pause button animation and menu visibility follow it.
    /// </summary>
    public void OnPause() {
        isGamePause = !isGamePause;
        Debug.Log("OnPause!" + isGamePause);
        pauseButton.GetComponent<Animator>().SetBool("isPause", isGamePause);
        if (isGamePause) {
            gameManager.PauseGame();
            btnMenu.SetActive(true);
        } else {
            gameManager.UnPauseGame();
            btnMenu.SetActive(false);
        }
    }
    public void Home() {
        // LoadScene finishes on the next frame, so the lines below still run and leave the game
        // unpaused.
        SceneManager.LoadScene("Menu");
        isGamePause = false;
        gameManager.UnPauseGame();
    }
}
