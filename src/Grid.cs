/*
 * Draws a snapped line grid as editor gizmos in the z = 0 plane, using cell size, extent and
 * colour set in the Inspector.
 */
using UnityEngine;

/// <summary>
/// Marker attribute whose constructor accepts a Type and stores nothing.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}

public class Grid : MonoBehaviour
{
    public float width = 0.48f;
    public float height = 0.48f;
    public float mapWidth = 19.68f;
    public float mapHeight = 19.68f;
    public Color color = Color.white;

    public Transform tilePrefab;
    public TileSet tileSet;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDrawGizmos()
    {

        Vector3 centerCamera = Camera.current.transform.position;
        Gizmos.color = color;
        // Rows step by height through a band mapHeight tall centred on the camera's y. Each row is
        // floored to a multiple of height, so with height 0.48 a start of 1.0 draws at 0.96. The
        // lines always span x from -mapHeight/2 to mapHeight/2, centred on the origin and not on
        // the camera.
        float startX = centerCamera.y - (mapHeight / 2);
        while (startX < (centerCamera.y + (mapHeight / 2)))
        {

            Gizmos.DrawLine(new Vector3(-mapHeight / 2, Mathf.Floor(startX / height) * height, 0f), new Vector3(mapHeight / 2, Mathf.Floor(startX / height) * height, 0f));
            startX += height;

        }

        // Columns work the same way along x, using width and mapWidth.
        float startZ = centerCamera.x - (mapWidth / 2);
        while (startZ < (centerCamera.x + (mapWidth / 2)))
        {

            Gizmos.DrawLine(new Vector3(Mathf.Floor(startZ / width) * width, -mapWidth / 2, 0.0f), new Vector3(Mathf.Floor(startZ / width) * width, mapWidth / 2, 0.0f));
            startZ += width;

        }
    }


}
