using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A power-up that CubeArena spawns on a free tile; it knows which tile it stands on.
/// </summary>
public class Powerup : NetworkBehaviour {
	
	public int x;
	public int y;
	
	public void init(int x_, int y_){
		x = x_;
		y = y_;
	}
	
	[ClientRpc]
	public void RpcInit(int x_, int y_){
		init(x_, y_);
	}
}
