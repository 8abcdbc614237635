/*
 * Rewarded-ad dialog: doShowAds sets DialogManager.inAdsMode and shows the shop ad placement.
 * After a finished view, HandleShowResult hides the ads button, grants one random power-up and
 * marks a treasure dialog as pending. After any result it tries to close at frame end, and closing
 * calls cancelAction, which opens the pending treasure dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class DialogAds : DialogExitImplementation, MonoDialog {
	bool showTreasureOpenDialog;
	TREASURE_ITEMS rewardItem;

	public void doShowAds(){
		DialogManager.inAdsMode = true;
		ShowOptions options = new ShowOptions { resultCallback = HandleShowResult, };
		Advertisement.Show (Constants.AD_SHOP, options);
	}
		
	void HandleShowResult(ShowResult result){
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			PrefsHelper.setLastAdsDate (Constants.AD_SHOP);
			ButtonAds ad = GameObject.FindObjectOfType<ButtonAds> ();
			if (ad != null) {
				ad.adsButton.SetActive (false);
			}
			// Integer Random.Range excludes the upper bound, so the loaded power-up id is 0, 1 or
			// 2.
			PowerUpItem p = PowerupLoader.LoadPowerupData(Random.Range(0,3));
			p.count++;
			p.SaveData ();
			switch ((POWERUP_TYPE)p.id) {
			case POWERUP_TYPE.MAGNET:rewardItem = TREASURE_ITEMS.MAGNET;break;
			case POWERUP_TYPE.SHIELD:rewardItem = TREASURE_ITEMS.SHIELD;break;
			case POWERUP_TYPE.SLOWMOTION:rewardItem = TREASURE_ITEMS.SLOW_MOTION;break;
			}
			showTreasureOpenDialog = true;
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
		// inAdsMode is cleared before ExitDialog, which returns early while it is set.
		yield return new WaitForEndOfFrame ();
		DialogManager.inAdsMode = false;
		ExitDialog ();
	}

	void MonoDialog.cancelAction(){
		if (showTreasureOpenDialog) {
			showTreasureOpenDialog = false;
			DialogManager.instance.showTreasureOpened (rewardItem);
		}
	}
}
