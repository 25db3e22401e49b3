using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short-lived effect that enlarges itself and removes itself after one second.
/// </summary>
public class DestroyPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine (destroy ());
        // Requires a RectTransform on this object; GetComponent returns null otherwise and the
        // line fails.
        GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator destroy(){
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}
}
