/*
 * Bullet fired by Bot, which sets its velocity. When it enters any trigger it stops, spawns a
 * blast object and an effect, and destroys itself; otherwise it is destroyed after 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotBullet : MonoBehaviour {
    public float speed;
    public GameObject explore_bullet_effect;
    public GameObject bulletExplore;
    private Vector2 velocity;

    void Start() {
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
