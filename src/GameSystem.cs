using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a level of the game scene: its start, the power-up tutorial, restart and the finish.
/// </summary>
public class GameSystem : MonoBehaviour {
	public static GameSystem instance;
	public GameObject tutorial;
	public RenderTexture lastScreenshot;

	void Awake(){
		instance = this;
		// Nothing carries over from the last level or a restart.
		POWERUP.magnetIsActive = false;
		POWERUP.shieldIsActive = false;
		Time.timeScale = 1;
		string id = SceneParams.currentMap.mapID;
		bool needsPowerup = id == Constants.MAP_WITH_SLOWMO || id == Constants.MAP_WITH_MAGNET || id == Constants.MAP_WITH_SHIELD;
		tutorial.SetActive (needsPowerup && !PrefsHelper.wasPlayed (id));
		PrefsHelper.setPlayed (id);
	}

	public bool isTutorialShowed(){
		return tutorial.activeSelf;
	}

	public void hideTutorial(){
		tutorial.SetActive (false);
	}

	public void RestartGame(){
		SceneManager.LoadScene (Constants.GameSceneName);
	}

	/// <summary>
	/// Called by whatever finishes the level, with the coins collected.
	/// </summary>
	public void finishLevel(int coins){
		NewMapData map = SceneParams.currentMap;
		coins = Mathf.Min (coins, map.coins);
		PrefsHelper.setFinished (map.mapID, coins);
		lastScreenshot = new RenderTexture (512, 512, 24);
		DialogManager.instance.showWinner (coins, lastScreenshot);
	}
}
