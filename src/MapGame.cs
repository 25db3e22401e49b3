/*
 * Holds the tile size, grid size and spawn-point references for a map; MainHouseWall spaces wall
 * pieces in multiples of titleWidth.
 */
using UnityEngine;

public class MapGame : MonoBehaviour {
    public float titleWidth = 0.24f;
    public float titleHeight = 0.24f;
    public int sizeWidth = 82;
    public int sizeHeight = 82;

    public GameObject playerSpawnPoint;
    public GameObject botSpwanPoint_1;
    public GameObject botSpwanPoint_2;
    public GameObject botSpwanPoint_3;
    public GameObject botSpwanPoint_4;
    public GameObject botSpwanPoint_5;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
