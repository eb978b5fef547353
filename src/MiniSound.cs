using UnityEngine;

/// <summary>
/// A sound set under an id (GameManager.playSound ... playSound4): each call plays its own clip through
/// this component's AudioSource.
/// </summary>
public class MiniSound : MonoBehaviour {
	
	public string id;
	public AudioClip sound;
	public AudioClip sound2;
	public AudioClip sound3;
	public AudioClip sound4;
	
	AudioSource source;
	
	void Awake () {
		source = gameObject.AddComponent<AudioSource>();
	}
	
	public void playSound(){
		play(sound);
	}
	
	public void playSound2(){
		play(sound2);
	}
	
	public void playSound3(){
		play(sound3);
	}
	
	public void playSound4(){
		play(sound4);
	}
	
	void play(AudioClip clip_){
		source.clip = clip_;
		source.Play();
	}
}
