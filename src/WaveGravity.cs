using UnityEngine;

/// <summary>
/// A ripple on one tile, added by CubeArena.RpcPunch: the push reaches the tile later the further away
/// it is, lifts it by the gravity and lets it settle back where it was; then the component removes itself.
/// </summary>
public class WaveGravity : MonoBehaviour {
	
	public float gravity;			// the highest lift
	public float delay;				// seconds before the push reaches this tile
	public float duration = 1;		// seconds from lift to rest
	public float waveSpeed = 8;		// tiles per second
	
	float timer;
	float offset;					// the lift applied so far
	
	public void setAdjVel(float gravity_, float distance_){
		gravity = gravity_;
		delay = distance_ / waveSpeed;
	}
	
	void Update () {
		timer += Time.deltaTime;
		float t = timer - delay;
		if (t < 0){
			return;
		}
		
		// Up and back down along half a sine; at the end the whole lift is taken back.
		float lift = t < duration ? gravity * Mathf.Sin(t / duration * Mathf.PI) : 0;
		transform.Translate(new Vector3(0, lift - offset, 0));
		offset = lift;
		
		if (t >= duration){
			Destroy(this);
		}
	}
}
