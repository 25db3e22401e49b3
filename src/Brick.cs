using UnityEngine;

/// <summary>
/// Marker component for brick tiles; it has no behaviour of its own.
/// </summary>
public class Brick : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
