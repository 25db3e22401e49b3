/*
 * Builds a paged grid of level buttons, five columns by two rows per page, with the pages laid
 * side by side 2000 pixels apart. Next and previous slide every button 200 pixels a frame for ten
 * frames, so one full page at a time. Buttons past the unlock count play their locked animation,
 * and picking an unlocked level saves it and loads the scene named "Map " plus its number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class LevelPickManager : MonoBehaviour
{
    public static LevelPickManager instance;
    public Button levelButton ;
    public int numOfLevel;
    private int numOfLevelPerShow;

    private int numOfColum = 5;
    private int numOfRow = 2;
    private float distance_x = 2.3f;
    private float distance_y = 2.3f;
    private int currentPage = 1;
    private Vector2 pos_0;
    private Button[] buttonArray;

    public bool isNexCalled;
    public bool isPreviousCalled;

    private float distance;
    private float distanceCunster;
    private float speed;
    int numOfPages;

    int levelPicked;
    int maximum_levelUnlocked;
    // Start is called before the first frame update
    void Awake()
    {
        // Only the first instance is kept in the static field; a later one doesn't replace it.
        if (instance == null)
        {
            instance = this;
        }

    }
    void Start()
    {
        distance = Screen.width;
        // The screen width set above is overwritten, so pages are always 2000 pixels apart and
        // speed is 200 per frame.
        distance = 2000;
        speed = distance / 10;
        
        numOfLevelPerShow = numOfColum * numOfRow;
        buttonArray = new Button[numOfLevel];
        
        maximum_levelUnlocked = PlayerPrefs.GetInt("level unlock");

        // A fresh save has no key and GetInt returns 0, so level 1 is treated as unlocked.
        if (maximum_levelUnlocked == 0)
        {
            maximum_levelUnlocked = 1;
        }
        
        // The starting page is picked from the unlock count in blocks of ten, so the page holding
        // the highest unlocked level is shown first. Each later page moves the grid origin further
        // left by a constant divided by Screen.height.
        if (maximum_levelUnlocked <= 10)
        {
            currentPage = 1;
            // Integer division gives 5 / 2 = 2 and 2 / 2 = 1, so the first-page origin is (-4.6,
            // 2.3) and the grid sits centred on the world origin.
            pos_0 = new Vector2(0 - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else if (maximum_levelUnlocked <= 20)
        {

            currentPage = 2;
            pos_0 = new Vector2(-19992f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else if (maximum_levelUnlocked <= 30)
        {
            currentPage = 3;
            pos_0 = new Vector2(-39984f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else if (maximum_levelUnlocked <= 40)
        {
            currentPage = 4;
            pos_0 = new Vector2(-59976f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else if (maximum_levelUnlocked <= 50)
        {
            currentPage = 5;
            pos_0 = new Vector2(-79968f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else if (maximum_levelUnlocked <= 60)
        {
            currentPage = 6;
            pos_0 = new Vector2(-99960f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else if (maximum_levelUnlocked <= 70)
        {
            currentPage = 7;
            pos_0 = new Vector2(-119952f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else if (maximum_levelUnlocked <= 80)
        {
            currentPage = 8;
            pos_0 = new Vector2(-139944f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }
        else
        {
            currentPage = 9;
            pos_0 = new Vector2(-159936f / Screen.height - distance_x * (numOfColum / 2), 0 + distance_y * (numOfRow / 2));
        }

        // For example 85 levels at 10 per page gives ceil(8.5) = 9 pages.
        numOfPages = (int)Mathf.Ceil((float)numOfLevel / (float)numOfLevelPerShow);
        ShowLevels();
        levelPicked = PlayerPrefs.GetInt("level picked");

 
        if(levelPicked == 0)
        {
            levelPicked = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isNexCalled)
        {
            // Movement is counted in frames, not time: ten frames of speed move the buttons by
            // exactly one page offset.
            if (distanceCunster >= 10)
            {
                isNexCalled = false;
            }
            else
            {
                distanceCunster++;
                for (int i = 0; i < buttonArray.Length; i++)
                {
                    Vector2 originalPos = buttonArray[i].transform.position;

                    buttonArray[i].transform.position = new Vector2(originalPos.x - speed, originalPos.y);
                }
            }
        }
        if (isPreviousCalled)
        {
            if (distanceCunster >= 10)
            {
                isPreviousCalled = false;
            }
            else
            {
                distanceCunster++;
                for (int i = 0; i < buttonArray.Length; i++)
                {
                    Vector2 originalPos = buttonArray[i].transform.position;

                    buttonArray[i].transform.position = new Vector2(originalPos.x + speed, originalPos.y);
                }
            }
        }
    }
    private void ShowLevels()
    {
        LevelPickManager lvk = FindObjectOfType<LevelPickManager>();
        Debug.Log("Pages =" + Mathf.Ceil((float)numOfLevel / (float)numOfLevelPerShow));
        for (int k = 0; k < numOfPages; k++)
        {
            for (int i = 0; i < numOfLevelPerShow; i++)
            {
                if (i + k * numOfLevelPerShow < numOfLevel)
                {
                    // For slot 7, the column is 7 % 5 = 2 and the row is 7 / 5 = 1, so the button
                    // sits 4.6 right of and 2.3 below the origin.
                    float _x =  pos_0.x + (i % numOfColum) * distance_x;
                    float _y = pos_0.y - (i / numOfColum) * distance_y;
                    Vector2 pos = new Vector2(_x, _y);

                    Button button = Instantiate(levelButton, pos, transform.rotation);
                    button.transform.SetParent(lvk.transform);
                    button.transform.position = Camera.main.WorldToScreenPoint(pos);
                    // After conversion to screen space, page k is moved k times 2000 pixels to the
                    // right.
                    button.transform.position = new Vector2(button.transform.position.x + k * distance, button.transform.position.y);
                    
                    Vector3 _scale = button.GetComponent<RectTransform>().localScale;
                    
                    // Scale follows screen height against a base of 700; at 1400 pixels high the
                    // buttons double.
                    _scale = _scale * Screen.height / 700;
                    button.GetComponent<RectTransform>().localScale = _scale;

                    button.GetComponentInChildren<Text>().text = "" + (i + 1 + k * numOfLevelPerShow);

                    buttonArray[i + k * numOfLevelPerShow] = button;
                }
            }
        }

        for (int i = 0; i < buttonArray.Length; i++)
        {
            // Indices are zero-based, so with three levels unlocked, buttons labelled 4 and up are
            // locked.
            if(i >= maximum_levelUnlocked)
            {
                buttonArray[i].GetComponent<Animator>().SetBool("islock", true);
            }
        }
                Debug.Log("max = " + maximum_levelUnlocked);

    }

    public void OnlevelPicked()
    {

        Text levelText = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>();

        // The level number comes from the label of the selected button, so every label must hold a
        // whole number.
        levelPicked = int.Parse(levelText.text);

        Debug.Log("" + levelPicked);
        if (levelPicked <= maximum_levelUnlocked)
        {
            PlayerPrefs.SetInt("level picked", levelPicked);

            Application.LoadLevel("Map " + levelPicked);
        }
        else
        {
            Debug.Log("Level is locked!");
        }
    }

    public void OnNext()
    {
        // Presses are ignored while a slide is in progress, and the page bounds keep the slide
        // inside the grid.
        if (!isPreviousCalled && !isNexCalled)
        {

            if (currentPage < numOfPages)
            {
              
                isNexCalled = true;
                distanceCunster = 0;
                currentPage++;
            }

           
        }
    }

    public void OnPrevious()
    {
        if (!isNexCalled && !isPreviousCalled)
        {

            if (currentPage > 1)
            {
               
                isPreviousCalled = true;
                distanceCunster = 0;
                currentPage--;
            }
        }

    }

    public void OnPlay()
    {
        int currentLevel = PlayerPrefs.GetInt("level picked");
        // If more is unlocked than the saved pick, Play jumps to the highest unlocked level and
        // saves it as the pick.
        if (maximum_levelUnlocked > currentLevel)
        {
            currentLevel = maximum_levelUnlocked;
            PlayerPrefs.SetInt("level picked" , currentLevel);
        }
        if(maximum_levelUnlocked >= 85)
        {
            maximum_levelUnlocked = 85;
        }
        Application.LoadLevel("Map " + currentLevel);
    }

    public void Home()
    {
        Application.LoadLevel("Menu");
    }
}
