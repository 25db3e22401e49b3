/*
 * Each frame, moves the game-over label toward the map's position at five units per second,
 * stopping exactly on it.
 */
using UnityEngine;

public class GameOverLable : MonoBehaviour
{
    private float speed = 5;
    private Vector2 targetPosition = new Vector2(0,0);
    private MapGame map;
    void Start()
    {
        map = FindObjectOfType<MapGame>();
        targetPosition = map.transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, targetPosition,step);
    }
}
