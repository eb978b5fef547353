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
	
	void Update () {
		GetComponent<Text>().text = playerName;
	}
}
