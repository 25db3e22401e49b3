/*
 * Blast from bot bullets: it breaks bricks, sends "GetShooted" to the player and "Explore" to the
 * main house, and leaves bots untouched. It is destroyed 0.15 s after its first overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BulletExploreBot : MonoBehaviour {
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Brick") {
            Destroy(other.gameObject);
        }
        if (other.tag == "Player") {
            other.SendMessage("GetShooted");
        }
        if (other.tag == "MainHouse") {
            other.SendMessage("Explore");
        }
        StartCoroutine(DestroyAfterTime(0.15f));
    }


    IEnumerator DestroyAfterTime(float time) {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }
}
