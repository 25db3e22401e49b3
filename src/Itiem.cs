/*
 * A single pickup that is reused. GenRandomPosAndType puts it at a random point inside range_x and
 * range_y around the origin with a random type and restarts its lifetime. Update counts that
 * lifetime and parks it off-screen once timeLive has passed. When the player touches it, it
 * applies the effect of its code through GameManager and awards 500 points.
 */
using UnityEngine;

public class Itiem : MonoBehaviour
{
    private float timeLiveCounter = 0;
    private Animator anim;
    public float range_x = 1.8f;
    public float range_y = 2.0f;
    public int itimeCode = 1;
    public float timeLive = 5;
    private bool isAvaiable;
    private bool isRender;
    private GameManager gameManager;
    private SoundManager soundManager;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        gameManager = FindObjectOfType<GameManager>();
        soundManager = FindObjectOfType<SoundManager>();
        
    }
  

    // Update is called once per frame
    void Update()
    {
        if (isAvaiable)
        {

            timeLiveCounter += Time.deltaTime;
            if (timeLiveCounter >= timeLive)
            {
                isAvaiable = false;
                DestroyAfterTime();

            }
        }
       
    }

    public void GenRandomPosAndType()
    {
        isAvaiable = true;
        timeLiveCounter = 0;
        // Random.Range on floats returns values between the bounds; with range_x 1.8 the x lies
        // from -1.8 to 1.8.
        float randomX = Random.Range( - range_x, range_x);
        float randomY = Random.Range(-range_y, range_y);
        float playerX = gameManager.player.transform.position.x;
        float playerY = gameManager.player.transform.position.y;

        if(randomX == playerX && randomY == playerY)
        {
            randomX = Random.Range(-range_x, range_x) + 0.5f;
        }
        transform.position = new Vector2(randomX, randomY);
        // On integers the upper bound is excluded, so levels up to 50 draw codes 1–6 and later
        // levels draw only 1–4, which leaves out destroy-all and freeze-all.
        if(PlayerPrefs.GetInt("level picked") <= 50)
        {
            itimeCode = Random.Range(1, 7);
        }
        else
        {
            itimeCode = Random.Range(1, 5);
        }

        anim.SetInteger("itiemCode", itimeCode);
     
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("Get itime !");
           
            // The pickup is parked off-screen before its effect runs, so it can't be collected
            // twice on one touch.
            DestroyAfterTime();
            if (itimeCode == 1)
            {
                gameManager.UpgatePlayer();
            }
            if (itimeCode == 2)
            {
                gameManager.TurnPlayerShieldOn();
            }
            if (itimeCode == 3)
            {
                gameManager.AddPlayerLive();
            }
            if (itimeCode == 4)
            {
                gameManager.BuildMainHouse();
            }
            if (itimeCode == 5)
            {
                gameManager.DestroyAllBot();
            }
            if(itimeCode == 6)
            {
                gameManager.ClockAllBot();
            }

            gameManager.AddPoint(500, other.transform.position);
            soundManager.PlayGetItiemSound();
        }
       

    }

    public void Flip()
    {
        // isRender starts false, so the first call shows the renderer and each later call toggles
        // it.
        isRender = !isRender;
        if (isRender)
        {
            gameObject.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<Renderer>().enabled = false;
        }
    }

    public void DestroyAfterTime()
    {
        transform.position = new Vector2(-1000, -1000);
    }
}
