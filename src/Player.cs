/*
 * Drives the player's tank: step movement, timed firing, shield, death, respawn and upgrades. The
 * move methods only start a step; Update then moves the tank a fixed amount each frame until the
 * step ends, and also counts down the fire delay and the shield. Start leaves the tank hidden,
 * without collision and with Update off, and only RespawnPlayer turns these back on. Being shot
 * runs Die, which reports to GameManager and, while lives remain, resets upgrades and starts
 * Respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{

    public float timeLiveShield = 3;
    public int tankLevel = 1;
    /// <summary>
    /// True while no step is running; the move methods ignore input until Update sets it back.
    /// </summary>
    private bool finishMove;
    public string direction;
    public float distanceStep;
    public int numOfSteps;
    private int numOfSteps_;
    private float velocityValue;
    private int stepCounter;
    private Vector2 velocityTank;

    public Transform firePoint;
    public GameObject bullet;

    private Animator anim;
    public bool isFire;
    private bool isDead;
    public float fireTimeDelay;
    private float fireTimeDelay_;
    private float fireTimeDelayCounter;
    public Vector2 reSpawnPoint;
    public GameObject reSpawnEffect;
    public float timeForRespawn;

    public bool isShieldOn;
    private float timeShieldCounter;
    public Shield shield;

    public GameObject DeadEffect;
    private bool isRender;
    private float timeFlip = 0.2f;
    private float timeFlipCounter;

    private GameManager gameManager;
    public SoundManager soundManager;
    public bool isCollision;
    public Text collisionStatus;

    // Use this for initialization
    void Start() {
        finishMove = true;
        direction = "UP";
        isShieldOn = false;

        anim = GetComponent<Animator>();
        anim.SetBool("isMoving", false);
        GetComponent<Rigidbody2D>().freezeRotation = true;

        velocityValue = (distanceStep / numOfSteps);
        numOfSteps_ = numOfSteps;

        // Disabling this component stops Update too, so no movement, shield or fire timers run
        // until RespawnPlayer.
        this.enabled = false;
        GetComponent<Renderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;

        soundManager = GameObject.FindObjectOfType<SoundManager>();
        gameManager = GameObject.FindObjectOfType<GameManager>();
        reset();
        Debug.Log("Player Level: ===================================================" + tankLevel);

    }

    // Update is called once per frame
    void FixedUpdate() {

    }

    void Update() {
        if (isShieldOn)
        {
            timeShieldCounter -= Time.deltaTime;
            if (timeShieldCounter <= 0)
            {
                isShieldOn = false;
            }
        }
        if (!finishMove)
        {
            // Movement is per frame, not per second: distanceStep 0.24 and numOfSteps 8 give 0.03
            // a frame, covering 0.24 in 8 frames, about 0.27 s at 30 fps.
            if (stepCounter < numOfSteps_)
            {

                this.transform.position = new Vector2(this.transform.position.x + velocityTank.x, this.transform.position.y + velocityTank.y);
                stepCounter++;
            }
            else
            {
                // This frame only ends the step, so a step takes numOfSteps_ + 1 frames before the
                // next move is accepted.
                finishMove = true;
                stepCounter = 0;
                anim.SetBool("isMoving", false);
                velocityTank = Vector2.zero;
            }
        }

        // The counter stops growing once it reaches the delay, so a shot goes off at once when
        // isFire turns true.
        if (fireTimeDelayCounter < fireTimeDelay_)
        {
            fireTimeDelayCounter += Time.deltaTime;
        }

        if (isFire && fireTimeDelayCounter >= fireTimeDelay_)
        {
            fireTimeDelayCounter = 0;
            fire();
        }
    }

    public void moveUp()
    {
        if (finishMove)
        {
            this.transform.localEulerAngles = new Vector3(0, 0, 0);
            finishMove = false;
            direction = "UP";
            anim.SetBool("isMoving", true);

            // When blocked, the tank still turns and spends the step's frames in place with zero
            // velocity.
            if (!isCollision)
            {
                velocityTank = new Vector2(0, velocityValue);
                Debug.Log("Direction = UP!");
                stepCounter = 0;
            }
            else
            {
                velocityTank = new Vector2(0, 0);
            }

        }
    }

    public void moveDown()
    {
        if (finishMove)
        {
            this.transform.localEulerAngles = new Vector3(180, 0, 0);
            finishMove = false;
            direction = "DOWN";
            anim.SetBool("isMoving", true);

            if (!isCollision)
            {
                velocityTank = new Vector2(0, -velocityValue);
                Debug.Log("Direction = DOWN!");
                stepCounter = 0;
            }
            else
            {
                velocityTank = new Vector2(0, 0);
            }

        }
    }

    public void moveLeft()
    {
        if (finishMove)
        {
            this.transform.localEulerAngles = new Vector3(180, 0, 90);
            finishMove = false;
            direction = "LEFT";
            anim.SetBool("isMoving", true);

            if (!isCollision)
            {
                velocityTank = new Vector2(-velocityValue, 0);
                Debug.Log("Direction = LEFT!");
                stepCounter = 0;
            }
            else
            {
                velocityTank = new Vector2(0, 0);
            }

        }
    }

    public void moveRight()
    {
        if (finishMove)
        {
            this.transform.localEulerAngles = new Vector3(0, 0, -90);
            finishMove = false;
            direction = "RIGHT";
            anim.SetBool("isMoving", true);

            if (!isCollision)
            {
                velocityTank = new Vector2(velocityValue, 0);
                Debug.Log("Direction = RIGHT!");
                stepCounter = 0;
            }
            else
            {
                velocityTank = new Vector2(0, 0);
            }

        }
    }

    public void fire()
    {
        Instantiate(bullet, firePoint.position, firePoint.rotation);
        soundManager.PlayShootSound();
    }

    /// <summary>
    /// The shield check is here, not in Die. The move to reSpawnPoint happens after Die has
    /// parented the respawn effect, so the effect follows the tank there.
    /// </summary>
    public void GetShooted()
    {
        if (!isShieldOn)
        {
            Die();
            this.transform.position = reSpawnPoint;
        }
    }

    public void Die()
    {
        this.enabled = false;
        // A blink still running from an upgrade would show the dead tank again, so it ends here.
        CancelInvoke();
        timeFlipCounter = 0;
        isRender = false;
        GetComponent<Renderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        Instantiate(DeadEffect, this.transform.position, this.transform.rotation);
        soundManager.PlayDeadSound();

        gameManager.playerLive--;
        gameManager.ShowPlayerLive();
        gameManager.checkGameOver();
        // When lives run out, nothing re-enables the tank, so it stays hidden and inactive.
        if (gameManager.playerLive > 0)
        {
            reset();
            Respawn();
        }

    }

    public void Respawn()
    {
        GameObject reSpawnEf = Instantiate(reSpawnEffect, this.transform.position, this.transform.rotation);
        reSpawnEf.transform.parent = this.transform;
        // Coroutines keep running on a disabled component, so the 1 second wait still completes
        // after Die switched this one off.
        StartCoroutine(RespawnPlayer(1f));
    }

    IEnumerator RespawnPlayer(float time)
    {
        yield return new WaitForSeconds(time);
        this.enabled = true;
        GetComponent<Renderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        this.transform.position = reSpawnPoint;
        // The player's counter and the Shield object both start from timeLiveShield, so protection
        // and the visual end about together.
        ShieldOn();
    }

    public void ShieldOn()
    {
        Shield shield_ = Instantiate(shield, this.transform.position, this.transform.rotation);
        shield_.createShield(timeLiveShield);
        shield_.transform.SetParent(this.transform);
        isShieldOn = true;
        timeShieldCounter = timeLiveShield;
    }

    public void UpgadeTankLevel()
    {

        tankLevel++;
        anim.SetInteger("tankLevel", tankLevel);

        // Example: fireTimeDelay 0.6 gives 0.45, 0.30 and 0.15 at levels 2, 3 and 4, then stays;
        // with fireTimeDelay 0.45 or less it reaches zero or below and held fire shoots every
        // frame.
        if (tankLevel <= 4)
        {
            fireTimeDelay_ -= 0.15f;
        }

        // Only the upgrade to level 2 shortens the step: numOfSteps 8 becomes 6, and velocityValue
        // is recomputed so the step still covers distanceStep in fewer frames.
        if (tankLevel < 3)
        {
            numOfSteps_ -= 2;
            velocityValue = (distanceStep / numOfSteps_);
        }
        InvokeRepeating("Flip", 0.1f, 0.2f);
    }

    /// <summary>
    /// Restores level-1 speed and fire rate from the public settings; Die calls it before each
    /// respawn, so upgrades are lost on death.
    /// </summary>
    void reset()
    {
        isFire = false;
        isDead = false;
        tankLevel = 1;
        anim.SetInteger("tankLevel", tankLevel);
        fireTimeDelay_ = fireTimeDelay;
        finishMove = true;
        direction = "UP";
        isShieldOn = false;
        this.transform.localEulerAngles = new Vector3(0, 0, 0);
        stepCounter = 0;
        numOfSteps_ = numOfSteps;
        velocityValue = (distanceStep / numOfSteps);
    }

    public void Flip()
    {
        isRender = !isRender;
        if (isRender)
        {
            gameObject.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<Renderer>().enabled = false;
        }
        // The counter grows by one frame's deltaTime per call, not by the 0.2 s interval, so at
        // about 30 fps some 6 calls, over a second of blinking, pass before it reaches timeFlip.
        timeFlipCounter += Time.deltaTime;
        if (timeFlipCounter >= timeFlip)
        {
            timeFlipCounter = 0;
            isRender = false;
            gameObject.GetComponent<Renderer>().enabled = true;
            // CancelInvoke without a name stops every Invoke on this component, leaving the tank
            // visible.
            CancelInvoke();
        }
    }
}
