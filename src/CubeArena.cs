using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Server-built square tile grid, stored row-major at index x + y*size, plus power-up, particle and
/// punch-ripple spawning.
/// </summary>
public class CubeArena : NetworkBehaviour
{
	public int size;
	public GameObject[] tiles;
	public GameObject[] patchTiles;
	public GameObject[] powerups;
	
	public GameObject[] grid;
	
	public float powerupTimer = 2f;

	// Use this for initialization
	void Start() {
		// GameManager.gm must already be set here, since getTile and spawnParticle go through this
		// reference.
		GameManager.gm.cubeArena = this;
		generate();
	}
	
	// Update is called once per frame
	void Update () {
		// Only Spawn objects if we are the server.
		if (!isServer){
			return;	
		}
		
		powerupTimer -= Time.deltaTime;
		
		if (powerupTimer <= 0){
			// Integer Random.Range excludes its max, so the next power-up comes after 6 or 7
			// seconds.
			powerupTimer = Random.Range(6, 8);
			spawnRandomPowerup();
		}
	}
	
	public void spawnRandomPowerup(){
		
		int x = Random.Range(0, size);
		int y = Random.Range(0, size);
		
		// isTileTaken is true when a player stands on the tile or it is solid, so the loop keeps
		// drawing until it finds neither; at least one such tile must exist.
		bool chosenTile = !isTileTaken(x,y);
		
		while (!chosenTile ){
			x = Random.Range(0, size);
			y = Random.Range(0, size);
			
			chosenTile = !isTileTaken(x,y);
		}
		
		
		
		GameObject s = Instantiate(powerups[Random.Range(0,powerups.Length)], new Vector3( x, grid[x + y * size].GetComponent<Tile>().height , y), Quaternion.identity);
		// Spawn first so clients have the object when the RPC arrives; init also runs directly on
		// the server's copy.
		NetworkServer.Spawn(s);
		s.GetComponent<Powerup>().RpcInit(x,y);
		s.GetComponent<Powerup>().init(x, y);
		
		
	}
	
	public void generate () {
		// Only the server fills this below; on clients the entries stay null after this call.
		grid = new GameObject[size*size];
		
		// Only Spawn objects if we are the server.
		if (!isServer){
			return;	
		}
		
		for (int x = 0; x < size; x ++){
		for (int y = 0; y < size; y ++){
			grid[x + y*size] = Instantiate(getRandomTile(x,y), new Vector3(x, 0, y), Quaternion.identity);
			
			// Set GridIndex Only matters for server, since clients will still get information about the object, even though they do not spawn the object itself
			
			grid[x + y*size].GetComponent<Tile>().gridIndex = x + y*size;
			NetworkServer.Spawn(grid[x + y*size]);  
			
		}
		}
	}
	
	public GameObject getRandomTile(int x_, int y_){
		float[] tileValues = new float[patchTiles.Length];
		
		int keepIndex = -1;
		float highestValue = 0;
		
		for (int i = 0; i < tileValues.Length; i ++){
			// Each patch type reads its own offset noise channel; dividing by (6 + i) favours low
			// indices, e.g. noise 0.6 scores 0.1 at i = 0 but 0.06 at i = 4.
			tileValues[i] = Mathf.PerlinNoise(x_*0.34f + i*334.23f, y_*0.34f + i*234.32f) / (6+i);
			
			if (tileValues[i] > highestValue){
				highestValue = tileValues[i];
				keepIndex = i;
			}
		}
		
		// keepIndex stays -1 when patchTiles is empty or every score is 0, so tiles then needs at
		// least one entry.
		if (Mathf.PerlinNoise(x_*0.34f + 1515.116f, y_*0.34f + 1515.116f) > 0.4f && keepIndex >= 0){
			return patchTiles[keepIndex];
		}else{
			return tiles[Random.Range(0, tiles.Length)];
		}
		
	}
	
	public bool isTileTaken(int x_, int y_){
		
		foreach (PlayerGridMovement pm in FindObjectsOfType(typeof(PlayerGridMovement)) as PlayerGridMovement[]) {
			if (pm.x == x_ && pm.y == y_){
				return true;	
			}
		}
		
		return grid[x_ + y_ * size].GetComponent<Tile>().solid;
		
	}
	
	public bool isTileSolid(int x_, int y_){
		return grid[x_ + y_ * size].GetComponent<Tile>().solid;
	}
	
	
	public void punch(float power_, int x_, int y_){
	
		if (isServer){
			RpcPunch(power_, x_, y_);
		}
	}
	
	[ClientRpc]
	public void RpcPunch(float power_, int x_, int y_){
		float gravity = 0;
		for (int x = 0; x < size; x ++){
			for (int y = 0; y < size; y ++){
			
			// Make the Arena start rippling in relation to gravity
			gravity = power_ / (Vector2.Distance(new Vector2(x,y), new Vector2(x_, y_)) / 2 + 2 );
			
			if (Mathf.Abs(gravity) < 0.05f) continue;
			
				grid[x + y * size].AddComponent<WaveGravity>().setAdjVel( gravity, Vector2.Distance (new Vector2(x,y), new Vector2(x_, y_)) );
			}
		}
	}
	
	public void spawnPlayerUI(string name_, uint id_){
		
		GameObject g = Instantiate(GameManager.gm.playerUI.gameObject);
		g.GetComponent<PlayerUI>().playerName = name_;
		g.GetComponent<PlayerUI>().playerNetId = id_;
		NetworkServer.Spawn(g);
	}
	
	// Attempt to spawn on server only returning client side - works
	public void spawnParticle (int index_, float x_, float y_, float z_) {
		if (isServer){	// just call on the server normally - This should be called from the server only, but just incase, CmdSpawnParticle will be called if called from the client.
			coreSpawnParticle(index_, x_, y_, z_);	
		}else{
			CmdSpawnParticle(index_, x_, y_, z_);	
		}
	}
	
	[Command]
	public void CmdSpawnParticle(int index_, float x_, float y_, float z_) {
		if (index_ < 0 || index_ >= GameManager.gm.particle.Length){
			return;
		}
		
		if (float.IsNaN(x_) || float.IsNaN(y_) || float.IsNaN(z_) || float.IsInfinity(x_) || float.IsInfinity(y_) || float.IsInfinity(z_)){
			return;
		}
		
		// (int) truncates toward zero, so values in (-1, 0) map to tile 0; indices are rechecked
		// after the cast.
		if (x_ <= -1 || z_ <= -1 || x_ >= size || z_ >= size){
			return;
		}
		
		int tileX = (int) x_;
		int tileY = (int) z_;
		if (tileX < 0 || tileY < 0 || tileX >= size || tileY >= size || grid == null || tileX + tileY * size >= grid.Length){
			return;
		}
		
		coreSpawnParticle(index_, x_, y_, z_);
	}
	
	public void coreSpawnParticle (int index_, float x_, float y_, float z_) {
		
		
		// can we please ensure this is on the server!?!?
		if (!isServer){
			return;
		}
		
		// Make the Particle spawn only sometimes if the tile has a stealth tag
		if (GameManager.gm.getTile((int) x_, (int) z_).hasTag("Stealth")){
			// On a Stealth tile, footsteps (index 0) are dropped 80% of the time.
			if (index_ == 0) //Footsteps
				if (Random.Range(0,100) < 80) return;
		}
		
		GameObject part = Instantiate(GameManager.gm.particle[index_], new Vector3(x_, y_, z_), Quaternion.identity);
		
		NetworkServer.Spawn(part);
	}
}
