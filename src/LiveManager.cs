/*
 * Shows the life count in the attached Text, and Flip blinks that text by toggling it from a
 * repeating invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiveManager : MonoBehaviour
{
	private int liveNum = 3;
	float timeFlip = 0.2f;
	private Text text;

	float timeFlipCounter = 0;
	bool isRender = false;

	// Start is called before the first frame update
	void Start()
	{
		text = GetComponent<Text>();
		SetLiveNum(liveNum);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetLiveNum(int num)
	{
		liveNum = num;
		text.text = liveNum + "";
	}
	
	public void Flip()
	{
		InvokeRepeating("flip",0.1f, 0.2f);
	}
	
	/// <summary>
	/// Adds the frame's deltaTime on each toggle; once the total reaches timeFlip, the counter
	/// resets, the text ends visible and all invokes on this component are cancelled.
	/// </summary>
	void flip()
	{
		isRender = !isRender;
		if(isRender)
		{
			text.enabled = true;
		}
		else
		{
			text.enabled = false;
		}
		
		timeFlipCounter += Time.deltaTime;
		if (timeFlipCounter >= timeFlip)
		{
			timeFlipCounter = 0;
			gameObject.GetComponent<Text>().enabled = true;
			CancelInvoke();
		}
	}
}
