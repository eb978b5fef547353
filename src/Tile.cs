using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One arena tile (CubeArena): its height, whether it blocks, its tags and its place in the grid.
/// </summary>
public class Tile : NetworkBehaviour {
	
	public float height;
	public bool solid;
	public string[] tags;
	
	[SyncVar]
	public int gridIndex;	// x + y*size in CubeArena.grid
	
	public bool hasTag(string tag_){
		return System.Array.IndexOf(tags, tag_) >= 0;
	}
}
