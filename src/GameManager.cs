using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using System.IO;
using System.Linq;
using System.Text;

using System.Reflection;



/// <summary>
/// Persistent singleton: save data as parallel name/value string lists, double-buffered event tags,
/// music, cursor and helpers.
/// </summary>
public class GameManager : MonoBehaviour {
	

	public static bool draggingItem = false;
	public static bool itemsIdentified = false;
	
	public Item draggedItem;	// The current item that is being dragged
	
	public CubeArena cubeArena;			// The Arena that is used for knowing all the important information for the match
	
	public static GameManager gm;	// the gamemanager can be refferenced from any script - just call GameManager.gm
	
	public AudioClip[] songs;		// different songs for each level
	public AudioSource musicSource;
	
	public GameObject[] particle;
	
	public Texture2D defaultCursor;
	public Texture2D currentCursor;		// the current cursor the player is using
	
	public static float shake;
	public static float shakeScale = 0.05f;			// The amount of shake
	public static float shakeDecay = 100;			// How quickly the shaking ceases
	
	public CameraFX camFX;							// Initiaze Camera FX
	
	public PlayerUI playerUI;					// The prefab to instantiate over each player
	
	public GameObject scoreCanvas;			// The background canvas
	public GameObject hoverCanvas;			// The hover canvas
	
	public GameObject menuCamera;			// The Camera used to perform a dynamic menu
	
	public GameObject context;				// the context of data - this is the owning object that has the tags that params need in DELCON calculations
	
	public GameObject[] item;				// Public item array

	public GameObject arenaTile;			// The Arena Tile used to build the arena
	
	public string[] firstNames;				// The first name initial generation list
	public string[] lastNames;				// The last name initial generation list
	
	
	// Save Variables ------------
	[HideInInspector]
	public static List<string> dataVals;
	
	[HideInInspector]
	public static List<string> dataNames;
	
	[HideInInspector]
	public static float standardLocalTime;


	// CHECK VARIABLES FRame by Frame -----
	[HideInInspector]
	public static List<string> addEventTags;			// This adds tags that will be read at the end of the frame

	[HideInInspector]
	public static List<string> eventTags;			// Tags that define if an event has happened this frame
	
	
	void Awake () {
		
		// Set in Awake so other scripts' Start methods can already reach GameManager.gm.
		gm = this;	// Initialize the instance of the gamemanager so it can be called from any script
		
		
		//Initialize All the Player Prefs right awawy
		initSaves();
		// Writes loaded values straight back, so every entry has its file from the start.
		Save();	// Save it right awawy
		PlayerPrefs.Save();
		
		
		
		// Initialize Name Generator ()
		firstNames = loadStrings("firstname.txt");
		lastNames = loadStrings("lastname.txt");
		
		
	}
	
	public void initSaves(){
		
		//if the list is not empty, no need to initialize
		if (dataVals != null){
			// The lists are static and survive scene loads and later instances, so loading happens
			// only once per run.
			return;	
		}
		
		//Initialize it if this is the first time that the save files have been made
		dataVals = new List<string>();
		dataNames = new List<string>();
		
		eventTags = new List<string>();
		addEventTags = new List<string>();
		
		
		
		// Load appends, so the lists must exist and be empty first.
		Load();
	}
	
	// Use this for initialization
	void Start () {
		
		// Save no matter what
		Save();
		
		// Initialize the Music Source
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		
		
		Time.timeScale = 1;
		
		// FPS get back to normal.... - also needs to be called in the scripts itself since no clear default setting.
		Time.timeScale = 1;
		
		// Physics.gravity is a Vector3; the Vector2 converts with z = 0.
		Physics.gravity = new Vector2(0, -9.81f); // Set Gravity
		
		camFX = GetComponent<CameraFX>();
		
		// Children become root objects here, so menuCamera and hoverCanvas are roots when
		// DontDestroyOnLoad is called; menuCamera is reparented afterwards.
		transform.DetachChildren(); 
		DontDestroyOnLoad(gameObject);
		
		DontDestroyOnLoad(menuCamera);
		
		menuCamera.transform.parent = transform;
		menuCamera.transform.localPosition = Vector3.zero;
		
		DontDestroyOnLoad(hoverCanvas);
		
		
		
		
		
		// Have to change cursor in start, since it can't be initialized in awake.
		changeCursor(defaultCursor, Vector2.zero);
		
		// Finished Initializing the starting process.
		startSession();
	}
	
	// Anything that is in this function gets played once when a level or new game is started
	public void startSession(){
		
		// songs needs at least one entry.
		musicSource.clip = songs[0];
		musicSource.volume = 0.3f;
		musicSource.Play();
	}
	
	void Update () {
		
		// Runs before anything else here so tags added last frame are readable this frame.
		checkEventTags();	// Important to check event tags every frame. Click anywhere in this frame, or pick up an item (ect..) and in the next frame, event checker cears the list to save memory
		
		simWaves();
		
	}
	
	public void spawnParticle(int effectIndex_, float x_, float y_, float z_) {
		
		if (cubeArena.isServer){	// if the Gamemanager object is owned by the server, call spawnParticle - if it is owned by the client, don't call - only want particle called once
			cubeArena.spawnParticle (effectIndex_, x_, y_, z_);
		}
	}
	
	public Tile getTile(int x_, int y_) {
		return cubeArena.grid[x_ + cubeArena.size*y_].GetComponent<Tile>();
	}
	
	public void simWaves(){
		
		if (cubeArena == null) return;
		
		
	}
	
	// Returns a random First Initial Name
	public string getRandomFirstName() {
		return firstNames[Random.Range(0, firstNames.Length)];
	}
	
	// Returns a random Last Name
	public string getRandomLastName() {
		return lastNames[Random.Range(0, lastNames.Length)];
	}
	
	// Get the angle in Degrees of 2 points
	public static float getAngle(float x_, float y_, float x2_, float y2_){
		// The result lies in (-180, 180].
		return Mathf.Atan2(y2_ - y_, x2_ - x_) * Mathf.Rad2Deg;	// takes the radians from both and converts it to degrees
	}
		
	// Clone any component onto another gameObject
	public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        // Copied fields can be restricted with BindingFlags
        FieldInfo[] fields = type.GetFields(); 
        foreach (FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }
	
	// Clone any component onto another gameObject
	public static void CopyComponentTo<T>(T original, T destination) where T : Component
    {
        System.Type type = original.GetType();
        // Copied fields can be restricted with BindingFlags
        FieldInfo[] fields = type.GetFields(); 
        foreach (FieldInfo field in fields)
        {
            field.SetValue(destination, field.GetValue(original));
        }
        
    }
	
	/// <summary>
	/// Identify items based on their item's index # and assign to the id of the item
	/// </summary>
	public void identifyItems() {
		// Ids follow array order, so reordering item changes every id.
		for (int i = 0; i < item.Length; i ++)
		{
			item[i].GetComponent<Item>().id = i;
		}
		
		itemsIdentified = true;
	}
	
	
	// Set data to any name
	public static void SetInt(string name_, int value_) { 
		for (int i = 0; i < dataNames.Count; i ++){
			if (dataNames[i] == name_){
				// Values are stored as text; a new name is appended, keeping both lists the same
				// length.
				dataVals[i] = value_ + "";
				return;
			}
		}
		 dataNames.Add(name_);
		 dataVals.Add(value_ + "");
	}
	// Get data from any name
	public static int GetInt(string name_, int default_ = 0) { 
		for (int i = 0; i < dataNames.Count; i ++){
			if (dataNames[i] == name_){
				// Throws if the stored text is not an integer, e.g. a value written with SetFloat.
				return int.Parse(dataVals[i]);
			}
		}
		 return  default_;
	}
	
	// Set data to any name
	public static void SetFloat(string name_, float value_) { 
		for (int i = 0; i < dataNames.Count; i ++){
			if (dataNames[i] == name_){
				dataVals[i] = value_ + "";
				return;
			}
		}
		 dataNames.Add(name_);
		 dataVals.Add(value_ + "");
	}
	// Get data from any name
	public static float GetFloat(string name_, float default_ = 0) { 
		for (int i = 0; i < dataNames.Count; i ++){
			if (dataNames[i] == name_){
				return float.Parse(dataVals[i]);
			}
		}
		 return  default_;
	}
	
	// Set data to any name
	public static void SetString(string name_, string value_) { 
		for (int i = 0; i < dataNames.Count; i ++){
			if (dataNames[i] == name_){
				dataVals[i] = value_;
				return;
			}
		}
		 dataNames.Add(name_);
		 dataVals.Add(value_);
	}
	// Get data from any name
	public static string GetString(string name_, string default_ = "") { 
		for (int i = 0; i < dataNames.Count; i ++){
			if (dataNames[i] == name_){
				// A null value comes back as an empty string.
				return dataVals[i] + "";
			}
		}
		 return  default_;
	}
	
	// Load in the save data
	public static void Load(){
		
		if (!Directory.Exists(Application.streamingAssetsPath + "/SaveData"))
			return;
		
		// Each .txt file is one entry: the file name without ".txt" is the key, its first record
		// the value, e.g. "volume.txt" -> "volume".
		IEnumerable<string> filePaths = Directory.GetFiles(Application.streamingAssetsPath + "/SaveData", "*.txt").Select(Path.GetFileName);
		
		for (int i = 0; i < filePaths.Count(); i ++){
			string fileName_ = filePaths.ElementAt(i);
			
			
			string[] file_ = loadStringsEncrypted("SaveData/" + fileName_);
			
			// delete the .txt ending for the data
			string sName = fileName_.Remove(fileName_.Length-4);
			dataNames.Add(sName);
			// A file holding no record gives an empty array here and this index throws.
			dataVals.Add(file_[0]);
			
		}
	}
	
	// Save all data to the save files
	public static void Save() {
		
		for (int i = 0; i < dataNames.Count; i ++){
			
			
			saveStringsEncrypted("SaveData/" + dataNames[i] + ".txt", new string[]{dataVals[i]});
			
		}
		
		
	}
	
	/// <summary>
	/// Record layout: newlines escaped as "\n", each line ended by char 1, every char shifted by a
	/// random offset and written as 4 hex digits.
	/// </summary>
	public static void saveStringsEncrypted (string fileName_, string[] file_){
		string dat = "";
		
		FileInfo theSourceFile = new FileInfo(Application.streamingAssetsPath + "/"+fileName_);
		theSourceFile.Directory.Create();
		
		StreamWriter writer = File.CreateText(Application.streamingAssetsPath + "/"+fileName_);  // write over the existing file
		
		foreach (string line in file_){
			
			// A null line (a value stored as null) is written as an empty one, as GetString reads it.
			dat += (line + "").Replace(System.Environment.NewLine, "\\n") + (char)1;
		}
		
		char[] ca = dat.ToCharArray(); // array of original characters
		char[] ca2 = new char[ca.Length * 4]; // encrypted characters. * 4 for hex (four char per characycter) [2 bytes = 4xhex digits]
		
		
		// Seed = char count * 16 + sum of path chars; the reader rebuilds it from the hex length
		// (* 4), so fileName_ must be the same path string when loading.
		int seed = ca.Length * 4 * 4;
		
		for (int i = 0; i < fileName_.Length ; i ++){
			
			seed += fileName_.ToCharArray()[i];
		}
		
		// This reseeds UnityEngine.Random for the whole game; later Random calls follow from it.
		Random.InitState(seed);
		
		string hex = string.Empty;
		
		 for (int i = 0; i < ca.Length; i++) {
			
			char c = ca[i];
			int r = Random.Range(70000, 140000);
			// now calculate our next char....
			
			hex = ((c + r) % 65536 ).ToString("X4");
			
			char[] cHexArray = hex.ToCharArray();
			
			// write the hex chars to our original array
			for (int j = 0; j < 4; j++) { ca2[(i*4)+j] = cHexArray[j]; }
		   
		}
		
		writer.Write(new string(ca2));
		writer.Close();
		
		
	}
	
	
	// Load a file that is encrypted
	public static string[] loadStringsEncrypted (string file_){
		// Handle any problems that might arise when reading the text
		string file = Application.streamingAssetsPath + "/"+file_;
		
		// Read the data first, isolate the lines
		string str = string.Empty;
		
		List<string> final = new List<string>();
		
		if(File.Exists(file))
		{
			StreamReader theReader = File.OpenText(file);
			string theLine = theReader.ReadLine();
			while (theLine != null) {
				str += theLine;
				theLine = theReader.ReadLine();
			}
			
			theReader.Close();
			
		}else{
			Debug.Log( "Could not Open the file: " + file + " for reading."); // userFile is the path of the file
			return null;
		}
		
		int seed = str.Length * 4;	// * 4 for Hex
		
		for (int i = 0; i < file_.Length ; i ++){
			
			seed += file_.ToCharArray()[i];
		}
		
		Random.InitState(seed);
		
		char[] ca = new char[str.Length / 4];
		
		// Expects a length that is a multiple of 4, as the writer produces; a shorter tail makes
		// Substring throw.
		for (int i = 0; i < str.Length; i += 4){
			
			int r = Random.Range(70000, 140000);
			
			
			string hex = str.Substring(i, 4);
			

			
			int c = int.Parse(hex, System.Globalization.NumberStyles.HexNumber);
			
			
			// Undoes the shift: for "11B1" with r = 70000, 65536 - (65471 % 65536) = 65 = 'A'. r
			// must come in the same order as when saving.
			ca[i/4] = (char)(65536 - ((r - c) % 65536));
			
		}
		
		// We have the encoded Data String, just split it into chars based off breaks -> 1
		
		string spl = string.Empty;
		
		for (int i = 0; i < ca.Length; i ++){
			// Text after the last char 1 is dropped.
			if (ca[i] == 1){
				final.Add(spl.Replace("\\n", System.Environment.NewLine));
				spl = string.Empty;
			}else{
				spl += ca[i];
			}
		}
		
		
		return final.ToArray();
	}
	
	
	
	// Save to a file
	public static void saveStrings (string fileName_, string[] file_){
		
		StreamWriter writer = File.CreateText(Application.streamingAssetsPath + "/"+fileName_);  // write over the existing file
		
		foreach (string line in file_){
			
			writer.WriteLine(line.Replace(System.Environment.NewLine, "\\n"));
		}
		
		writer.Close();
	}


	// Used for reading and getting data from a TEXT file
	public static string[] loadStrings (string file_){
		
		// Handle any problems that might arise when reading the text
		string file = Application.streamingAssetsPath + "/"+file_;
		
		List<string> strs = new List<string>();
		
		if(File.Exists(file))
		{
			StreamReader theReader = File.OpenText(file);
			string theLine = theReader.ReadLine();
			while (theLine != null) {
			 strs.Add(theLine.Replace("\\n", System.Environment.NewLine));
			 theLine = theReader.ReadLine();
			}
			
			theReader.Close();
			
		}else{
			Debug.Log( "Could not Open the file: " + file + " for reading."); // userFile is the path of the file
			// Callers get null, not an empty array, so firstNames and lastNames are null when
			// their file is missing.
			return null;
		}
		
		return strs.ToArray();
	}
	
	// Load and Return a Image  - Works
	public static Texture2D loadImage (string filePath_){
		
		Texture2D img = null;
		
		if(File.Exists(Application.streamingAssetsPath + "/"+filePath_)) {
     		byte[] bytes = File.ReadAllBytes(Application.streamingAssetsPath + "/"+filePath_);
     		// The 2x2 size is replaced by LoadImage; point filtering keeps pixel edges sharp.
     		// Returns null if the file is missing.
     		img = new Texture2D(2, 2);
     		img.LoadImage(bytes);
			img.filterMode = FilterMode.Point;
		}

		return img;
	}
	
	/// <summary>
	/// Tags added since the last call become readable until the next call; the previous set is
	/// discarded.
	/// </summary>
	public void checkEventTags(){
		
		eventTags.Clear();
		
		for (int i = 0; i < addEventTags.Count; i ++){
			eventTags.Add(addEventTags[i]);	
		}
		
		addEventTags.Clear();
		
	}
	
	// Returns the number of tags that match the Game Event Tags
	public static int getEventTags(string tag_){
		int qty = 0;
		
		for (int i = 0; i < eventTags.Count; i ++){
			if (eventTags[i] == tag_){
				qty ++;
			}
		}
		
		return qty;
	}
	
	// Returns true or false if there is one tag that matchs the current
	public static bool hasEventTag(string tag_){
		
		return getEventTags(tag_) > 0;
		
	}
	
	// Change the mouse cursor - Cannot be called from Awake, sad..
	public void changeCursor(Texture2D cursor_, Vector2 pos_){
		Cursor.SetCursor(cursor_, pos_, CursorMode.Auto);
		currentCursor = cursor_;
	}
	
	public void exitGame(){
		if (!Application.isWebPlayer){
			Application.Quit();
		}
	}
	
	// Add to the shake value
	public static void addShake(float shake_){
		shake += shake_;
	}
	
	// Get the Length of a Rich Text String - Used for single line horizontal alignment, much simpler than parsing the string bit by bit
	public static int getRichTextLength(string richText){
		
		// Counts characters outside <...>, e.g. "<b>Hi</b>" -> 2; '>' is never counted and an
		// unclosed '<' hides the rest.
		int nrChars = 0;    
      
        bool skipCount = false;    
        
        foreach (char ch in richText.ToCharArray())
        {
            // Start ignoring when a '<' is found
            if (ch == '<')
            {
                skipCount = true;
            }
            // Stop ignoring when a '>' is found
            else if (ch == '>')
            {
                skipCount = false;
                continue;
            }
            // Do nothing if ignoring is turned on
            if (skipCount)
                continue;
            // If we get here, the character should be counted
            nrChars++;
        }
        return nrChars; 
	}
	
	// Funcitons as a global time
	public void setStandardLocalTime (float time_){
		standardLocalTime = time_;
	}
	
	// Used for parsing Rich Text to Adjust color into hex value
	public static string getHexFromColor (Color c_) {
		
		// Each channel is scaled to 0-255 and padded to two digits, e.g. (1, 0.5, 0) -> "FF7F00";
		// alpha is left out.
		string colorR = (((int)(c_.r * 255)).ToString("X").Length < 2 ? "0" : "") + ((int)(c_.r * 255)).ToString("X");
		string colorG =  (((int)(c_.g * 255)).ToString("X").Length < 2 ? "0" : "") + ((int)(c_.g * 255)).ToString("X");
		string colorB = (((int)(c_.b * 255)).ToString("X").Length < 2 ? "0" : "") + ((int)(c_.b * 255)).ToString("X");
		
		return colorR + colorG + colorB + "";
		
	}
	
	
	// Play a Sound - From a Minisound Array
	public void playSound(string id_ ) {
		
		// Plays the first MiniSound whose id matches; with no match nothing plays.
		MiniSound[] sounds = GetComponents<MiniSound>();
		
		for (int i = 0; i < sounds.Length; i ++){
			if (sounds[i].id == id_){
				sounds[i].playSound();	// play the sound found
				return;
			}
		}
		return;
	}
	
	// Play a Sound - From a Minisound Array
	public void playSound2(string id_ ) {
		
		MiniSound[] sounds = GetComponents<MiniSound>();
		
		for (int i = 0; i < sounds.Length; i ++){
			if (sounds[i].id == id_){
				sounds[i].playSound2();	// play the sound found
				return;
			}
		}
		return;
	}
	
	// Play a Sound - From a Minisound Array
	public void playSound3(string id_ ) {
		
		MiniSound[] sounds = GetComponents<MiniSound>();
		
		for (int i = 0; i < sounds.Length; i ++){
			if (sounds[i].id == id_){
				sounds[i].playSound3();	// play the sound found
				return;
			}
		}
		return;
	}
	
	// Play a Sound - From a Minisound Array
	public void playSound4(string id_ ) {
		
		MiniSound[] sounds = GetComponents<MiniSound>();
		
		for (int i = 0; i < sounds.Length; i ++){
			if (sounds[i].id == id_){
				sounds[i].playSound4();	// play the sound found
				return;
			}
		}
		return;
	}
	
	// Return a Ramdon Color based on Time on the Rainbow
	public static Color getRainbow(float time_) {
		
		
		// One cycle per unit of time in six sectors, the channels two sectors apart; e.g. 0.25 ->
		// (1, 0, 0.5). Negative time_ gives switch values no case matches, leaving that channel at
		// 0.
		float hue2 =(((time_ * 6) - Mathf.Floor(time_ * 6)) );
		
		
		float colorR =0;
		float colorG =0;
		float colorB =0;
		
		switch ((int)(time_ * 6) % 6){
				
				case 0:
					colorR = hue2;
				break;
				
				case 1:
				case 2:
					colorR = 1;
				break;
				
				case 3:
					colorR = 1-hue2;
				break;
				
				case 4:
				case 5:
					colorR = 0;
				break;
		}
		
		switch ((int)(time_ * 6 + 4) % 6){
				
				case 0:
					colorG = hue2;
				break;
				
				case 1:
				case 2:
					colorG = 1;
				break;
				
				case 3:
					colorG = 1-hue2;
				break;
				
				case 4:
				case 5:
					colorG = 0;
				break;
		}
		
		switch ((int)(time_ * 6 + 2) % 6){
				
				case 0:
					colorB = hue2;
				break;
				
				case 1:
				case 2:
					colorB = 1;
				break;
				
				case 3:
					colorB = 1-hue2;
				break;
				
				case 4:
				case 5:
					colorB = 0;
				break;
		}
		
		return new Color(colorR, colorG, colorB, 1);
		
		
	}
	
	// Reset Random Seed from the current time
	public static void resetSeed(){
		
		// The cast keeps only the low 32 bits of the tick count.
		Random.InitState((int) System.DateTime.Now.Ticks);
		
	}
	
	public static string getNewHash(){
		
		using(System.Security.Cryptography.MD5 sec = System.Security.Cryptography.MD5.Create()){
			return GetMd5Hash(sec, "" + System.DateTime.Now.Ticks + "_X_" + Random.Range(0, 1000000000) + "");
		}
		
	}
	
	private static string GetMd5Hash(System.Security.Cryptography.MD5 md5Hash, string input)
    {

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" gives two lowercase digits per byte, so an MD5 hash becomes 32 characters.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
