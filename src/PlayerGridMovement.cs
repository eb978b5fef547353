using UnityEngine;

/// <summary>
/// A player's position on the arena grid; CubeArena.isTileTaken counts the tile as taken.
/// </summary>
public class PlayerGridMovement : MonoBehaviour {
	
	public int x;
	public int y;
}
