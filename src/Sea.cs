using UnityEngine;

/// <summary>
/// Marker component for sea tiles; it has no behaviour of its own.
/// </summary>
public class Sea : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
