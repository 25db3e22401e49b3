using UnityEngine;

public class MainHouse : MonoBehaviour
{
    private Vector2 centrePoint;
    public MapGame map;

    private GameManager gameManager;
    private SoundManager soundManager;

    public exploreEffect explore_effect;
    private Animator anim;

    public MainHouseWall wall;
    private MainHouseWall wall_;

    public float timeLiveRockWall = 0;
    private float timeLiveCounter = 0;

    private bool isRockBuilded;
    private bool isRender;
    private bool isExplore;
    // Start is called before the first frame update
    void Start()
    {
        centrePoint = transform.position;
        map = FindObjectOfType<MapGame>();

        soundManager = FindObjectOfType<SoundManager>();
        gameManager = FindObjectOfType<GameManager>();

        anim = GetComponent<Animator>();
        anim.SetBool("isShooted", false);
        
        
        createBrickWall();
    }

    // Update is called once per frame
    void Update()
    {
        if(isRockBuilded){
            timeLiveCounter += Time.deltaTime;
            // After the rock wall's lifetime runs out, it is removed and the default brick wall is
            // built again.
            if (timeLiveCounter >= timeLiveRockWall)
            {
                Debug.Log("Recreate wall!");
                isRockBuilded = false;
                wall_.DestroyWall();
                createBrickWall();
            }
        }
      
    }

    public void createBrickWall()
    {
        wall_ = Instantiate(wall, transform.position, transform.rotation );

    }

    public void createRockWall()
    {
        isRockBuilded = true;
        timeLiveCounter = 0;
        // The existing wall object is turned into rock in place, so wall_ must already have been
        // set by createBrickWall during Start; the pieces it holds are removed first.
        foreach (Transform piece in wall_.transform)
        {
            Destroy(piece.gameObject);
        }
        wall_.makeRockwall(wall_.transform.position);
    }
    public void Explore()
    {
        // The flag makes the explosion, its sound and MissionFail run only once, even if the base
        // is hit again.
        if (!isExplore)
        {
            isExplore = true;
            anim.SetBool("isShooted", true);

            Instantiate(explore_effect, transform.position, transform.rotation);

            soundManager.PlayMainHouseExploreSound();
            Debug.Log("MainHouse explore!");

            // A mission already won or lost keeps its result.
            if (!gameManager.isGameOverStatus())
            {
                gameManager.MissionFail();
            }
        }
    }
}
