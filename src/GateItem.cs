using System;
using UnityEngine;

/// <summary>
/// A gate on the map before mapID: open once enough coins are collected or its wait is over.
/// </summary>
public class GateItem : ClickableImplementation {
	public int limitToOpen;
	public string mapID;
	// Not reached yet, so its wait has not started.
	DateTime timeWhenGateWillOpen = DateTime.MaxValue;

	/// <summary>
	/// A gate is reached once the level before it is finished; only then does its wait start.
	/// </summary>
	public void setupGate(bool reached){
		if (reached) {
			timeWhenGateWillOpen = PrefsHelper.timeWhenGateOpen (mapID);
		}
		isEnabled = !isOpen ();
		canTouchDown = reached && isEnabled;
		gameObject.SetActive (isEnabled);
	}

	public bool isOpen(){
		return SceneParams.allCollectedCoins >= limitToOpen || timeWhenGateWillOpen <= DateTime.Now;
	}

	public void updateTimeWhenGateWillOpen(DateTime time){
		timeWhenGateWillOpen = time;
	}

	void Update(){
		// Opens while the map shows, whether by a key, ads or the countdown.
		if (isEnabled && isOpen ()) {
			isEnabled = false;
			gameObject.SetActive (false);
			FindObjectOfType<MapSystem> ().setupLevels ();
		}
	}

	public void doClick(){
		DialogManager.instance.showGateDialog (limitToOpen, mapID, this);
	}
}
