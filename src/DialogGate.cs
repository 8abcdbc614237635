/*
 * Gate-countdown dialog: setupDialog loads the stored opening time for a map, shows the limit
 * minus SceneParams.allCollectedCoins and starts a once-per-second timer that closes the dialog
 * once the time has passed. A finished rewarded ad moves the opening time 4 hours earlier and a
 * spent key moves it 24 hours earlier. Each shift goes to PrefsHelper and the new time goes to the
 * GateItem. The running timer picks up the new time on its next tick because it recomputes from
 * the cached field.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class DialogGate : DialogExitImplementation, MonoDialog {
	public Text textTimer;
	public Text textMissingStars;
	public Button buttonAds;
	string _mapID;
	DateTime timeWhenGateWillOpen;
	GateItem _gateItem;

	void OnEnable(){
		// Each time the dialog opens, the ad button is disabled unless an ad is loaded and the
		// cooldown for this placement allows it.
		buttonAds.interactable = true;
		if (!Advertisement.IsReady (Constants.AD_GATE) || !PrefsHelper.canShowAds (Constants.AD_GATE)) {
			buttonAds.interactable = false;
		}
	}

	public void setupDialog(int limitToOpen, string mapID, GateItem gateItem){
		_mapID = mapID;
		_gateItem = gateItem;
		timeWhenGateWillOpen = PrefsHelper.timeWhenGateOpen (mapID); 
		// A limit of 30 with 24 coins collected shows 6.
		textMissingStars.text = string.Empty + (limitToOpen - SceneParams.allCollectedCoins);
		StartCoroutine (timeUpdater());
	}

	public static string secToTime(int sec){
		if (sec < 0) {
			sec = 0;
		}
		// Integer division already floors, so 3725 s gives 1 h, 2 min and 5 s, shown as "01 : 02 :
		// 05".
		int hours = (int)(Mathf.Floor (sec / (60 * 60)));
		int minutes = (int)(Mathf.Floor (sec / 60) % 60);
		int seconds = (sec % 60);
		return String.Format("{0:D2} : {1:D2} : {2:D2}", hours, minutes, seconds);
	}

	/// <summary>
	/// Deactivating the dialog when it closes also stops this coroutine.
	/// </summary>
	IEnumerator timeUpdater(){
		TimeSpan timeDiff;
		do { 
			timeDiff = timeWhenGateWillOpen - DateTime.Now;
			// The cast truncates toward zero, so the last fraction of a second shows as zero.
			textTimer.text = secToTime ((int)timeDiff.TotalSeconds);
			yield return new WaitForSecondsRealtime (1);
			// At zero it waits until it is the top dialog again, so a dialog opened over it is not
			// closed in its place.
		} while (timeDiff.TotalSeconds > 0 || !DialogManager.instance.isOnTop (gameObject));
		ExitDialog ();
	}

	void MonoDialog.cancelAction(){
	}

	public void ShowRewardedAd(){
		if (Advertisement.IsReady (Constants.AD_GATE))
		{
			DialogManager.inAdsMode = true;
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult, };

			Advertisement.Show(Constants.AD_GATE, options);

		}
	}

	void HandleShowResult(ShowResult result){
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			PrefsHelper.setGateTimeMinusXhours (_mapID, 4);
			timeWhenGateWillOpen = timeWhenGateWillOpen.AddHours (-4);
			_gateItem.updateTimeWhenGateWillOpen (timeWhenGateWillOpen);
			PrefsHelper.setLastAdsDate (Constants.AD_GATE);
			// Allows one ad reduction each time this dialog opens.
			buttonAds.interactable = false;
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
		StartCoroutine (disableAdsMode ());
	}

	IEnumerator disableAdsMode(){
		// Clearing inAdsMode waits for the frame end, so ExitDialog calls in the same frame still
		// return early.
		yield return new WaitForEndOfFrame ();
		DialogManager.inAdsMode = false;
	}

	/// <summary>
	/// Spends one key when any is held; otherwise opens the shop on the key tab with noChange set.
	/// </summary>
	public void doUnlock(){
		PowerUpItem p = PowerupLoader.LoadPowerupData ((int)POWERUP_TYPE.KEY);
		if (p.count > 0) {
			p.count--;
			p.SaveData ();
			actualUnlock ();
		} else { 
			DialogManager.instance.showShopDialog ((int)POWERUP_TYPE.KEY, true);
		}
	}

	void actualUnlock(){
		PrefsHelper.setGateTimeMinusXhours (_mapID, 24);
		timeWhenGateWillOpen = timeWhenGateWillOpen.AddHours (-24);
		_gateItem.updateTimeWhenGateWillOpen (timeWhenGateWillOpen);
	}
}
