/*
 * Short-lived blast spawned by player bullets: it breaks bricks, breaks rocks only when the
 * player's tankLevel is at least 4, and passes hits on to bots and the main house.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletExplore : MonoBehaviour {
    Player player;
    SoundManager soundManager;
    // Use this for initialization
    void Start() {
        player = FindObjectOfType<Player>();
        soundManager = FindObjectOfType<SoundManager>();
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Brick") {
            Destroy(other.gameObject);
            soundManager.PlayObjectShootedSound();
        }
        if (other.tag == "Rock" && player.tankLevel >= 4) {
            Destroy(other.gameObject);
            soundManager.PlayObjectShootedSound();
        }
        if (other.tag == "Bot") {
            // Invokes GetShooted on the bot, which lowers its lives.
            other.SendMessage("GetShooted");
        }
        if (other.tag == "MainHouse") {
            other.SendMessage("Explore");
        }
        // Each overlap starts its own timer, so everything touched within the first 0.1 s is
        // handled before the blast is destroyed.
        StartCoroutine(DestroyAfterTime(0.1f));
    }

    IEnumerator DestroyAfterTime(float time) {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }
}
