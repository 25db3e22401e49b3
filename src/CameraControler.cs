using UnityEngine;

public class CameraControler : MonoBehaviour
{
    public Player player;
    public MapGame map;
    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any Inspector values; null if no active instance exists at scene start.
        player = FindObjectOfType<Player>();
        map=FindObjectOfType<MapGame>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    bool isFollow = true;
}
