using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The shop's rewarded ad button: shown only when an ad is ready and the cooldown allows it.
/// </summary>
public class ButtonAds : MonoBehaviour {
	public GameObject adsButton;

	void OnEnable(){
		adsButton.SetActive (Advertisement.IsReady (Constants.AD_SHOP) && PrefsHelper.canShowAds (Constants.AD_SHOP));
	}

	public void showAds(){
		DialogManager.instance.showAdsDialog ();
	}
}
