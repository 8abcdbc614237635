/*
 * Pause dialog whose menu and restart buttons act first and then close it through ExitDialog;
 * cancelAction does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogPause : DialogExitImplementation, MonoDialog {
	public void goToMenu(){
		SceneManager.LoadScene (Constants.MapSelectName);
		ExitDialog ();
	}

	void MonoDialog.cancelAction(){
	}

	public void doRestartGame(){
		GameSystem.instance.RestartGame ();
		ExitDialog ();
	}

}
