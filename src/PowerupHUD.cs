/*
 * Button and counter for one power-up type. The count is loaded from PowerupLoader on Start and on
 * every M_POWERUP message. A click spends one unit to turn the effect on: static POWERUP flags for
 * magnet and shield, and a 0.6 time scale for slow motion. An empty count opens the shop on this
 * type's tab unless a tutorial is showing.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class PowerupHUD : MonoBehaviour {
	public Text textCount;
	public POWERUP_TYPE type;
	PowerUpItem thisPowerupItem;
	public GameObject objectAfterClick;

	void Start(){
		setupItem ((int)type);
		// Removed again in OnDestroy so the messenger holds no handler for a destroyed HUD.
		Messenger.AddListener (Constants.M_POWERUP, checkChanges);
		if (objectAfterClick != null) {
			objectAfterClick.SetActive (false);
		}
	}

	void checkChanges(){
		setupItem ((int)type);
	}

	void OnDestroy(){
		Messenger.RemoveListener (Constants.M_POWERUP, checkChanges);
	}

	public void setupItem(int intType){
		// Overwrites the inspector type, so later clicks and refreshes use the reloaded type.
		type = (POWERUP_TYPE)intType;
		setupItem(PowerupLoader.LoadPowerupData (intType));
	}

	void setupItem(PowerUpItem i){
		thisPowerupItem = i;
		refreshUI ();
	}

	void refreshUI (){
		textCount.text = string.Empty + thisPowerupItem.count;
	}

	public void doClick(){
		if (thisPowerupItem.count <= 0) {
			if (GameSystem.instance != null && GameSystem.instance.isTutorialShowed ()) {
				return;
			}
			DialogManager.instance.showShopDialog((int)type, true);
			return;
		}
		PowerupActivatedUI p = FindObjectOfType<PowerupActivatedUI> ();

		switch (type) { 
		case POWERUP_TYPE.MAGNET:
			// An effect that is already on returns before the count is spent.
			if (POWERUP.magnetIsActive) {
				return;
			}
			POWERUP.magnetIsActive = true;
			if (p != null) {
				p.showPowerupActivated ((int)type);
			}
			showAfterObject ();
			break;
		case POWERUP_TYPE.SHIELD:
			if (POWERUP.shieldIsActive) {
				return;
			}
			POWERUP.shieldIsActive = true;
			if (p != null) {
				p.showPowerupActivated ((int)type);
			}
			showAfterObject ();
			break;
		case POWERUP_TYPE.SLOWMOTION:
			if (Time.timeScale == 0.6f) {
				return;
			}
			Time.timeScale = 0.6f;
			if (p != null) {
				p.showPowerupActivated ((int)type);
			}
			showAfterObject ();
			break;
		case POWERUP_TYPE.KEY:
			// A key is used on a gate, not in a level, so it is not spent here.
			DialogManager.instance.showDialogNA ();
			return;
		}
		// Every type that gets here costs one.
		thisPowerupItem.count--;
		thisPowerupItem.SaveData ();
		refreshUI ();
		if (GameSystem.instance != null) {
			GameSystem.instance.hideTutorial ();
		}
		FirebaseAnalytics.LogEvent ("POWERUP_USE", type.ToString (), 1);
	}

	/// <summary>
	/// Swaps the button for objectAfterClick; the rest of doClick still runs after this object is
	/// deactivated, so the unit is still spent.
	/// </summary>
	void showAfterObject(){
		if (objectAfterClick == null) {
			return;
		}
		objectAfterClick.SetActive (true);
		textCount.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
