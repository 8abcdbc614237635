/*
 * Quit-confirmation dialog: doQuitGame calls Application.Quit; cancelAction does nothing.
 */
using UnityEngine;

public class DialogQuit : DialogExitImplementation, MonoDialog {
	
	public void doQuitGame(){
		Application.Quit ();
	}

	void MonoDialog.cancelAction(){
	}
}
