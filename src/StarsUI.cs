/*
 * Shows the first n of three stars, so n = 2 shows stars 0 and 1.
 */
using UnityEngine;

public class StarsUI : MonoBehaviour {

	public GameObject[] stars;

	public void setupStars(int n){
		for (int i = 0; i < 3; i++) {
			if (i >= n) {
				stars [i].SetActive (false);
			} else { 
				stars [i].SetActive (true);
			}
		}
	}

}
