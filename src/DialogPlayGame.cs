/*
 * Level-start dialog: setupDialog stores the map and its number and shows its stars, and
 * play_onClick passes both to the game scene through SceneParams.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogPlayGame : DialogExitImplementation, MonoDialog {
	NewMapData mapData;
	int mapID;
	public Text textLabel;
	public GameObject[] stars;

	public void setupDialog(NewMapData newMapData, int coinsCollected, int mapID){
		mapData = newMapData;
		this.mapID = mapID;
		textLabel.text = "Level " + mapID;
		for (int i = 0; i < 3; i++) {
			// A map with 2 coins and 1 collected shows star 0 and hides stars 1 and 2; the stars
			// array needs three entries.
			if (i >= mapData.coins) {
				stars [i].SetActive (false);
			} else {
				stars [i].SetActive (coinsCollected > i);
			}
		}
	}

	public void play_onClick(){
		SceneParams.playMapId = mapID;
		SceneParams.currentMap = mapData;
		SceneManager.LoadScene (Constants.GameSceneName);
	}

	void MonoDialog.cancelAction(){
	}

}
