/*
 * Shared dialog base: ExitDialog closes the top dialog through DialogManager, which runs that
 * dialog's cancelAction.
 */
using UnityEngine;

public class DialogExitImplementation : MonoBehaviour {
	public void ExitDialog(){
		// Ignores exits within 0.2 s of a dialog opening, so a dialog opened at 10.0 s drops a tap
		// at 10.15 s; unscaled time keeps running while dialogs hold timeScale at 0.
		if (DialogManager.dialogTime + 0.2f > Time.unscaledTime) {
			Debug.Log (DialogManager.dialogTime + 0.2f + " > " + Time.time);
			return;
		}

		if (DialogManager.inAdsMode) {
			return;
		}
		DialogManager.instance.closeDialogWithAction ();
	}

	public void clickSound(){
		if (SoundSystem.instance != null) { 
			SoundSystem.instance.playSound (SOUND_ITEM.UI_FIRST_CLICK);
		}
	}
}
