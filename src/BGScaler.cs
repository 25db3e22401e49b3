/*
 * Stretches a sprite on each axis so that it exactly fills the main orthographic camera's view.
 */
using UnityEngine;

public class BGScaler : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        Vector3 scale = transform.localScale;
        var height = spriteRenderer.bounds.size.y;
        var width = spriteRenderer.bounds.size.x;
        var worldScreenHeight = Camera.main.orthographicSize * 2f;
        // For example, with an orthographic size of 5 on a 1920×1080 screen, the view is 10 units
        // high and about 17.78 units wide. A sprite 5 units high then gets a y scale of 2.
        var worldScreenWidth = worldScreenHeight * Screen.width / Screen.height;
        scale.y = worldScreenHeight / height;
        scale.x = worldScreenWidth / width;
        transform.localScale = scale;
    }
	
}
