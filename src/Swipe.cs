/*
 * Reads the first touch each frame and turns a mostly horizontal swipe into level-pick navigation:
 * a left swipe calls OnNext and a right swipe calls OnPrevious on LevelPickManager's instance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Swipe : MonoBehaviour
{
	public static Swipe instance;

	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;

	private float touchtime;

	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		swipe();
	}

	void Awake()
	{
		// The first instance to wake keeps the static reference, and later ones do not replace it.
		if (instance == null) instance = this;
	}

	public void swipe()
	{
		if (Input.touches.Length > 0)
		{
			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Began)
			{
				firstPressPos = new Vector2(t.position.x, t.position.y);
				touchtime = Time.time;
			}
			if (t.phase == TouchPhase.Ended)
			{
				secondPressPos = new Vector2(t.position.x, t.position.y);
				currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
				currentSwipe.Normalize();

				// Only touches held longer than 0.2 seconds count. The normalized y must then lie
				// within ±0.5, which keeps the swipe within 30 degrees of horizontal.
				if(Time.time - touchtime > 0.2f)
				{
					if(currentSwipe.x < 0)
					{
						if (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
						{
							Debug.Log("left swipe");
							LevelPickManager.instance.OnNext();
						}
					}
					if(currentSwipe.x > 0)
					{
						if (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
						{
							Debug.Log("right swipe");
							LevelPickManager.instance.OnPrevious();
						}
					}
				}
			}
		}
	}
}
