using UnityEngine;

/// <summary>
/// Plays the music while sound is on. Kept across scenes.
/// </summary>
public class MusicPlayer : MonoBehaviour {
	public static MusicPlayer instance;
	AudioSource music;

	void Awake(){
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		music = GetComponent<AudioSource> ();
	}

	void Start(){
		musicRefresh ();
	}

	public void musicRefresh(){
		if (!PrefsHelper.isSound ()) {
			music.Stop ();
		} else if (!music.isPlaying) {
			music.Play ();
		}
	}
}
