/*
 * Moves the camera to the object named "Player" each frame, keeping its z and clamping x and y to
 * the min and max bounds.
 */
using UnityEngine;

public class CameraPlayer : MonoBehaviour {
    Transform Player;
    public float minX, minY;
    public float maxX, maxY;
    // Use this for initialization
    void Start() {
        Player = GameObject.Find("Player").transform;
    }

    // Update is called once per frame
    void Update() {
        Vector3 temp = transform.position;
        temp.x = Player.position.x;
        temp.y = Player.position.y;
        // For example, with the player below minY the camera stops at minY and shows the edge of
        // the map.
        if (temp.y < minY) {
            temp.y = minY;
        }
        if (temp.y > maxY) {
            temp.y = maxY;
        }
        if (temp.x < minX) {
            temp.x = minX;
        }
        if (temp.x > maxX) {
            temp.x = maxX;
        }

        transform.position = temp;
    }
}
