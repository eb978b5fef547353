using UnityEngine;
using UnityEngine.Networking;

public class Fade : NetworkBehaviour {
	public float duration;
	public Vector3 spawnEuler;
	
	// Use this for initialization
	void Start () {
		transform.rotation = Quaternion.Euler(spawnEuler);
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down on every peer; the object is destroyed once duration reaches zero.
		duration -= Time.deltaTime;
		if (duration <= 0){
			Destroy(gameObject);	
		}
	}
}
