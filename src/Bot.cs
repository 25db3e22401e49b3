/*
 * An enemy tank that Start leaves invisible, without active colliders and frozen ("clocked") until
 * Respawn shows it and starts its timers. Update drives stepped moves: the direction in
 * movingDicition starts a move only once the previous one has finished, and the position is then
 * advanced over numOfSteps frames. Timers started in RespawnPlayer detect when the tank is stuck
 * and pick a new direction, raycast ahead for the player or main house, and fire on a fixed
 * period. Hits go through GetShooted, which lowers live, changes the animator level and calls Die
 * at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bot : MonoBehaviour {
    Animator anim;
    /// <summary>
    /// True when no stepped move is in progress; the move methods only start a new move while it is
    /// true.
    /// </summary>
    bool finishMove;
    /// <summary>
    /// Facing direction, one of "UP", "DOWN", "LEFT", "RIGHT"; fire and lockingForTarget use it for
    /// bullet velocity and raycast direction.
    /// </summary>
    string direction;
    /// <summary>
    /// Per-step displacement set by the move methods, scaled in Update by Time.deltaTime * 30.
    /// </summary>
    Vector2 velocityTank;
    public int botType;
    public BoxCollider2D collision, trigger;
    public GameObject reSpawnEffect;
    public Transform firePoint;
    public BotBullet bullet;
    public GameObject DeadEffect;
    public int live;
    public float bulletSpeed;
    public bool isFire = false;
    public bool isDead;
    /// <summary>
    /// Seconds between shots Update fires while the player is in line of sight; the counter
    /// accumulates up to this value.
    /// </summary>
    public float fireTimeDelay; float fireTimeDelayCounter;
    public bool isSpecialTank = false;
    public int tankLevel = 0;

    /// <summary>
    /// Split over numOfSteps frames: with the defaults, 0.24 / 5 = 0.048 per step before frame-time
    /// scaling.
    /// </summary>
    public float distanceStep = 0.24f;
    public int numOfSteps = 5;
    float velocityValue;
    int stepCounter;
    bool isDicision;
    /// <summary>
    /// Direction chosen by makeDicition or goBack; Update keeps asking for it every frame, so the
    /// tank keeps moving that way until a new choice is made.
    /// </summary>
    string movingDicition;
    /// <summary>
    /// Sampled by CheckMoving every 0.1 s to tell whether the tank has stopped moving.
    /// </summary>
    Vector2 oldPosition, newPosition;
    GameManager gameManager;
    SoundManager soundManager;
    Player player;
    bool isFoundPlayer, isFoundTarget;
    /// <summary>
    /// While true, Update only counts time, and Shoot, killTarget and CheckMoving do nothing.
    /// </summary>
    bool isClock = false;
    float clockTime = 4; float clockTimeCounter;
    /// <summary>
    /// Cooldown raised in FixedUpdate, so that consecutive bot triggers do not reverse the tank
    /// again and again.
    /// </summary>
    float botsCollionDelay;
    float randomDecitionDelay = 2, randomDecitionDelayCounter;
    public int pointForKill = 100;

    void Start() {
        gameManager = FindObjectOfType<GameManager>();
        soundManager = FindObjectOfType<SoundManager>();
        player = FindObjectOfType<Player>();
        finishMove = true;
        direction = "DOWN";
        anim = GetComponent<Animator>();
        anim.SetBool("isMoving", false);
        // isSpecial reads gameManager, so the lookup above must run first.
        isSpecial();
        anim.SetInteger("tankLevel", tankLevel);
        GetComponent<Rigidbody2D>().freezeRotation = true;
        collision.enabled = false;
        trigger.enabled = false;
        velocityValue = distanceStep / numOfSteps;
        // Stays hidden, with both colliders off, until RespawnPlayer enables them.
        GetComponent<Renderer>().enabled = false;
        isDicision = false;
        isClock = true;
    }

    void Update() {
        if (!isClock) {
            // Fire intent follows the latest raycast result from lockingForTarget.
            if (isFoundPlayer) {
                isFire = true;
            } else {
                isFire = false;
            }

            // Only one of these can start a move, and only while finishMove is true; mid-move
            // calls are ignored.
            if (movingDicition == "UP")
                moveUp();
            if (movingDicition == "DOWN")
                moveDown();
            if (movingDicition == "LEFT")
                moveLeft();
            if (movingDicition == "RIGHT")
                moveRight();

            if (finishMove == false) {
                if (stepCounter < numOfSteps) {
                    // Example at 60 fps with the defaults: 0.048 * (1/60) * 30 = 0.024 per frame,
                    // so five steps move about 0.12 units; the distance depends on frame rate.
                    transform.position = new Vector2(transform.position.x + velocityTank.x * Time.deltaTime * 30, transform.position.y + velocityTank.y * Time.deltaTime * 30);
                    stepCounter++;
                } else {
                    // Reaching this branch takes one extra frame after the last step, so the next
                    // move starts on the frame after that.
                    finishMove = true;
                    anim.SetBool("isMoving", false);
                }
            }

            //BotTank Fire
            if (fireTimeDelayCounter < fireTimeDelay) {
                fireTimeDelayCounter += Time.deltaTime;
            }
            // A shot resets the counter, so Update fires at most once per fireTimeDelay seconds.
            if (isFire == true && fireTimeDelayCounter >= fireTimeDelay) {
                fireTimeDelayCounter = 0;
                fire();
            }
        } else {
            clockTimeCounter += Time.deltaTime;
            // clocked resets the counter, so each freeze lasts clockTime (4) seconds from that
            // call.
            if (clockTimeCounter >= clockTime) {
                isClock = false;
            }
        }

    }
    void FixedUpdate() {
        if (botsCollionDelay < 0.3f) {
            // Adds 0.03 per physics step, so the 0.3 threshold is reached after ten steps.
            botsCollionDelay += 0.03f;
        }
    }
    /// <summary>
    /// Each move method sets rotation, direction and velocity, and restarts stepCounter; Update
    /// performs the movement.
    /// </summary>
    public void moveUp() {
        if (finishMove == true) {
            transform.localEulerAngles = new Vector3(0, 0, 0);
            finishMove = false;
            direction = "UP";
            velocityTank = new Vector2(0, velocityValue);
            anim.SetBool("isMoving", true);
            stepCounter = 0;
        }
    }
    public void moveDown() {
        if (finishMove == true) {
            transform.localEulerAngles = new Vector3(180, 0, 0);
            finishMove = false;
            direction = "DOWN";
            velocityTank = new Vector2(0, -velocityValue);
            anim.SetBool("isMoving", true);
            stepCounter = 0;
        }
    }
    public void moveLeft() {
        if (finishMove == true) {
            transform.localEulerAngles = new Vector3(180, 0, 90);
            finishMove = false;
            direction = "LEFT";
            velocityTank = new Vector2(-velocityValue, 0);
            anim.SetBool("isMoving", true);
            stepCounter = 0;
        }
    }
    public void moveRight() {
        if (finishMove == true) {
            transform.localEulerAngles = new Vector3(0, 0, -90);
            finishMove = false;
            direction = "RIGHT";
            velocityTank = new Vector2(velocityValue, 0);
            anim.SetBool("isMoving", true);
            stepCounter = 0;
        }
    }
    public void fire() {
        // The bullet always travels at 6 units per second along the facing direction set below.
        BotBullet myBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);
        if (direction == "UP") {
            myBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6f);
        }
        if (direction == "DOWN") {
            myBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -6f);
        }
        if (direction == "RIGHT") {
            myBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(6f, 0);
        }
        if (direction == "LEFT") {
            myBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(-6, 0);
        }

        myBullet.GetComponent<Renderer>().enabled = true;
        myBullet.enabled = true;

    }

    public void Respawn() {
        GetComponent<Renderer>().enabled = false;
        // The effect is parented to the tank, so it follows the tank's transform.
        Instantiate(reSpawnEffect, gameObject.transform.position, gameObject.transform.rotation).transform.parent = transform;
        StartCoroutine(RespawnPlayer(1f));
        // With movingDicition still unset the tank stays put, so the first CheckMoving sees no
        // movement and picks the first direction.
        oldPosition = transform.position;
        newPosition = transform.position;
    }

    /// <summary>
    /// After the delay it shows the tank, clears the clock and starts the timers: the stuck check
    /// and the raycast every 0.1 s from 0.5 s, and Shoot every 2 s from 1.5 s.
    /// </summary>
    IEnumerator RespawnPlayer(float time) {
        yield return new WaitForSeconds(time);
        this.enabled = true;
        this.GetComponent<Renderer>().enabled = true;
        collision.enabled = true;
        trigger.enabled = true;
        isClock = false;
        InvokeRepeating("CheckMoving", 0.5f, 0.1f);
        InvokeRepeating("Shoot", 1.5f, 2f);
        InvokeRepeating("lockingForTarget", 0.5f, 0.1f);
    }
    /// <summary>
    /// Treats a Manhattan move of at most 0.003 units in the last 0.1 s as stuck, for example when
    /// a wall blocks the tank, and then chooses a new direction.
    /// </summary>
    void CheckMoving() {
        if (!isClock) {
            newPosition = transform.position;
            if (Mathf.Abs(newPosition.x - oldPosition.x) + Mathf.Abs(newPosition.y - oldPosition.y) <= 0.003f && GetComponent<Renderer>().enabled)
                makeDicition();

            oldPosition = transform.position;
        }

    }
    /// <summary>
    /// live 0 calls Die, 1 sets level 1, 2 or 3 sets level 2, and 4 or more leaves the level
    /// unchanged. A special tank triggers GenGameItiem on the first hit only, because the flag is
    /// cleared right after.
    /// </summary>
    public void GetShooted() {
        live -= 1;
        if (live == 0) {
            Die();
        } else if (live < 2) {
            tankLevel = 1;
            anim.SetInteger("tankLevel", tankLevel);
        } else if (live < 4) {
            tankLevel = 2;
            anim.SetInteger("tankLevel", tankLevel);
        }

        if (anim.GetBool("isSpecial")) {
            gameManager.GenGameItiem();
        }
        isSpecialTank = false;
        anim.SetBool("isSpecial", false);
        soundManager.PlayGetShootedSound();
    }

    /// <summary>
    /// Updates the counter for botType 1 to 4 (other values count for no type), then awards points
    /// and checks for game over before destroying the object.
    /// </summary>
    public void Die() {
        this.enabled = false;
        GetComponent<Renderer>().enabled = false;
        Instantiate(DeadEffect, transform.position, transform.rotation);
        gameManager.numOfBotInMap--;
        gameManager.botKilled();
        soundManager.PlayDeadSound();
        switch (botType) {
            case 1: gameManager.numOfBot_1_killed++; break;
            case 2: gameManager.numOfBot_2_killed++; break;
            case 3: gameManager.numOfBot_3_killed++; break;
            case 4: gameManager.numOfBot_4_killed++; break;
        }
        gameManager.AddPoint(pointForKill, transform.position);
        gameManager.checkGameOver();
        Destroy(gameObject);
    }

    void makeDicition() {
        // Random.Range with ints excludes the upper bound, so the result is 1, 2 or 3: reverse,
        // turn counterclockwise, or turn clockwise; the current direction is never chosen.
        switch (Random.Range(1, 4)) {
            case 1:
                if (direction == "UP") movingDicition = "DOWN";
                else if (direction == "LEFT") movingDicition = "RIGHT";
                else if (direction == "RIGHT") movingDicition = "LEFT";
                else movingDicition = "UP";
                break;
            case 2:
                if (direction == "UP") movingDicition = "LEFT";
                else if (direction == "LEFT") movingDicition = "DOWN";
                else if (direction == "RIGHT") movingDicition = "UP";
                else movingDicition = "RIGHT";
                break;
            case 3:
                if (direction == "UP") movingDicition = "RIGHT";
                else if (direction == "LEFT") movingDicition = "UP";
                else if (direction == "RIGHT") movingDicition = "DOWN";
                else movingDicition = "LEFT";
                break;
        }
    }

    /// <summary>
    /// Reverses the direction, as case 1 of makeDicition does.
    /// </summary>
    public void goBack() {
        if (direction == "UP") movingDicition = "DOWN";
        else if (direction == "LEFT") movingDicition = "RIGHT";
        else if (direction == "RIGHT") movingDicition = "LEFT";
        else movingDicition = "UP";
    }
    /// <summary>
    /// Fires at once, regardless of isFire and fireTimeDelay.
    /// </summary>
    public void Shoot() {
        if (!isClock)
            fire();
    }
    /// <summary>
    /// Update recomputes isFire from isFoundPlayer on its next unclocked frame; the reset counter
    /// delays Update's next shot by fireTimeDelay.
    /// </summary>
    public void killTarget() {
        if (isClock == false) {
            isFire = true;
            fireTimeDelayCounter = 0;
        }
    }
    public void lockingForTarget() {
        Vector2 myDirection = new Vector2();
        if (direction == "UP")
            myDirection = Vector2.up;
        if (direction == "DOWN")
            myDirection = Vector2.down;
        if (direction == "RIGHT")
            myDirection = Vector2.right;
        if (direction == "LEFT")
            myDirection = Vector2.left;
        // Only the first collider within 100 units counts; if nothing is hit, isFoundPlayer keeps
        // its previous value.
        RaycastHit2D hit = Physics2D.Raycast(firePoint.position, myDirection, 100f);
        if (hit.collider != null) {
            if (hit.transform.tag == "Player") {
                isFoundPlayer = true;
            } else {
                isFoundPlayer = false;
            }
            // Because this check runs every 0.1 s, a main house in line fires a shot on each check
            // until the game is over.
            if (hit.transform.tag == "MainHouse" && !gameManager.isGameOverStatus()) {
                Shoot();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll) {
    }

    /// <summary>
    /// Ends the current move and reverses; setting finishMove lets Update start the reverse move on
    /// the next frame.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Bot" && botsCollionDelay >= 0.3f) {
            finishMove = true;
            goBack();
            botsCollionDelay = 0;
        }
    }

    public void clocked() {
        isClock = true;
        clockTimeCounter = 0;
    }

    /// <summary>
    /// Random.Range(0, 100) yields 0 to 99, and the test is "&lt;=", so a rate of 10 matches 11
    /// values (11%) and a rate of 0 still gives 1%.
    /// </summary>
    void isSpecial() {
        int rate = gameManager.rateOfItimeInPercent;
        if (Random.Range(0, 100) <= rate) {
            anim.SetBool("isSpecial", true);
            isSpecialTank = true;
        } else {
            anim.SetBool("isSpecial", false);
            isSpecialTank = false;
        }

    }
}
