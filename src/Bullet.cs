/*
 * Player bullet: Start reads the player's facing direction to set a velocity of magnitude speed.
 * When it enters any trigger it stops, spawns a blast object and an effect, and destroys itself;
 * otherwise it is destroyed after 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour {
    public float speed;
    Player player;
    public GameObject explore_bullet_effect;
    public GameObject bulletExplore;
    private Vector2 velocity;

    void Start() {
        // Takes the first Player found; it must exist when Start runs.
        player = FindObjectOfType<Player>();
        // If the direction matches none of these, velocity stays zero.
        if (player.direction == "UP") {
            velocity = new Vector2(0, speed);
        }
        if (player.direction == "DOWN") {
            velocity = new Vector2(0, -speed);
        }
        if (player.direction == "RIGHT") {
            velocity = new Vector2(speed, 0);
        }
        if (player.direction == "LEFT") {
            velocity = new Vector2(-speed, 0);
        }
        GetComponent<Rigidbody2D>().velocity = velocity;
        StartCoroutine(DestroyAfterTime(2.5f));
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D(Collider2D other) {

        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Instantiate(bulletExplore, this.transform.position, this.transform.rotation);
        Instantiate(explore_bullet_effect, this.gameObject.transform.position, this.gameObject.transform.rotation);
        Destroy(this.gameObject);
    }

    IEnumerator DestroyAfterTime(float time) {
        yield return new WaitForSeconds(time);
        DestroyObject(this.gameObject);
    }
}
