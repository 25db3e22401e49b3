using UnityEngine;

/// <summary>
/// Marker component for rock tiles; it has no behaviour of its own.
/// </summary>
public class Rock : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
