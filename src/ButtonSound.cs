/*
 * Sound toggle button: Awake makes toogleSound the Button's only click listener and caches the
 * Image, and OnEnable and each toggle pick the sprite from the stored sound preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {
	Image buttonImage;
	public Sprite soundOn;
	public Sprite soundOff;

	void Awake () {
		Debug.Log ("BUtton Awake()");
		Button b = GetComponent<Button> ();
		if (b != null) { 
			b.onClick.RemoveAllListeners ();
			b.onClick.AddListener (toogleSound);
		}
		buttonImage = GetComponent<Image> ();
	}

	public void OnEnable(){
		refreshButtonImage ();
	}

	/// <summary>
	/// The preference is flipped first, so the sprite and the music refresh read the new value.
	/// </summary>
	public void toogleSound(){
		PrefsHelper.setSound (!PrefsHelper.isSound());
		refreshButtonImage ();
		MusicPlayer.instance.musicRefresh ();
		SoundSystem.instance.playSound (SOUND_ITEM.UI_FIRST_CLICK);
	}

	void refreshButtonImage(){
		if (PrefsHelper.isSound ())
		{ 
			buttonImage.sprite = soundOn;
		} else { 
			buttonImage.sprite = soundOff;
		}
	}

}
