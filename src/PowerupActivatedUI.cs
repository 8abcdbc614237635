/*
 * Banner for an activated power-up: showPowerupActivated shows only the object at the given index,
 * which PowerupHUD passes as the power-up type, and displays the panel for 2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerupActivatedUI : MonoBehaviour {
	public GameObject panel;

	public GameObject[] objectsToShow;


	void Start(){
		panel.SetActive (false);
	}

	public void showPowerupActivated(int objectToShow){
		for (int i = 0; i < objectsToShow.Length; i++) {
			if (i == objectToShow) {
				objectsToShow [i].SetActive (true);
			} else {
				objectsToShow [i].SetActive (false);
			}
		}
		// A newer banner restarts the 2 seconds.
		StopAllCoroutines ();
		StartCoroutine (showHideCorutine ());
	}



	IEnumerator showHideCorutine(){
		panel.SetActive (true);
		// WaitForSecondsRealtime ignores Time.timeScale, so slow motion does not lengthen the 2
		// seconds.
		yield return new WaitForSecondsRealtime (2);
		panel.SetActive (false);
	}
}
