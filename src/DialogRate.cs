/*
 * Rating dialog: doRate stores never-show-again, opens a market URL, then closes through
 * ExitDialog.
 */
using UnityEngine;

public class DialogRate : DialogExitImplementation, MonoDialog {

	public void doRate(){
		PrefsHelper.neverShowRate ();
		Application.OpenURL ("market://details?id=com.telvidex.turnright");
		ExitDialog ();
	}

	void MonoDialog.cancelAction(){
	}
}
