/*
 * Asset holding a list of tile prefabs.
 */
using UnityEngine;

public class TileSet : ScriptableObject
{
	public Transform[] prefabs = new Transform[0];
}
