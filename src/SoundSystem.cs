using UnityEngine;

public enum SOUND_ITEM { UI_FIRST_CLICK }

/// <summary>
/// Plays the game's sound effects, one clip a SOUND_ITEM, while sound is on. Kept across scenes.
/// </summary>
public class SoundSystem : MonoBehaviour {
	public static SoundSystem instance;
	public AudioClip[] clips;
	AudioSource source;

	void Awake(){
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		source = GetComponent<AudioSource> ();
	}

	public void playSound(SOUND_ITEM item){
		if (PrefsHelper.isSound ()) {
			source.PlayOneShot (clips [(int)item]);
		}
	}
}
