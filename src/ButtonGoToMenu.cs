/*
 * Loads the map select scene, for buttons that return there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonGoToMenu : MonoBehaviour {
	public static void goToMenu(){
		SceneManager.LoadScene (Constants.MapSelectName);
	}
}
