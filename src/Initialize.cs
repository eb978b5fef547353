using UnityEngine;

public class Initialize : MonoBehaviour {
	
	/// <summary>
	/// Static, so it survives scene loads and later Awake calls skip creating the manager.
	/// </summary>
	public static bool initialized;
	
	public GameObject gm;
	
	public void Awake(){
		if (!initialized){
			Instantiate(gm);		// Create the gameObject just once (used for preloading all the assets) - The scene should be totally black/blank, or have a intro first.
			initialized = true;	// Don't ever create it again
		}
	}
	
}
