using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// The label over each player (CubeArena.spawnPlayerUI): shows the player's name.
/// </summary>
public class PlayerUI : NetworkBehaviour {
	
	[SyncVar]
	public string playerName;
	[SyncVar]
	public uint playerNetId;
	
	// The engine's networking generated these properties for the SyncVars; without it, they are written here.
	public string NetworkplayerName {
		get { return playerName; }
		set { playerName = value; }
	}
	
	public uint NetworkplayerNetId {
		get { return playerNetId; }
		set { playerNetId = value; }
	}
	
	void Update () {
		GetComponent<Text>().text = playerName;
	}
}
