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
	
	// The engine's networking generated this property for the SyncVar; without it, it is written here.
	public int NetworkgridIndex {
		get { return gridIndex; }
		set { gridIndex = value; }
	}
	
	public bool hasTag(string tag_){
		return System.Array.IndexOf(tags, tag_) >= 0;
	}
}
