using UnityEngine;

public class Explode : MonoBehaviour {
	
	public GameObject boom;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter2D(Collision2D other_){
		
		// Only contact with layer 0 spawns boom and removes this object; other layers are ignored.
		if (other_.gameObject.layer == 0 ){ // default layer collision
			Instantiate(boom, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
		
		
		
	}
}
