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
        // Rotation grows with the frame count rather than with time, so the spin speed depends on
        // the frame rate.
        targetRotation += 10;

        selfAnchor.rotation = Quaternion.Euler(0, 0, -speed * targetRotation);
    }
}
