using UnityEngine;

public class Rotation : MonoBehaviour
{

    private RectTransform selfAnchor = null;
    private float targetRotation = 0;
    public float speed;

    // Use this for initialization
    void Start()
    {
        selfAnchor = GetComponent<RectTransform>();

    }

    // Update is called once per frame
    void Update()
    {
        // Rotation grows with time: 10 a frame at the game's 30 frames a second.
        targetRotation += 300 * Time.deltaTime;

        selfAnchor.rotation = Quaternion.Euler(0, 0, -speed * targetRotation);
    }
}
