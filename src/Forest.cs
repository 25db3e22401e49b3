using UnityEngine;

/// <summary>
/// Marker component for forest tiles; it has no behaviour of its own.
/// </summary>
public class Forest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
