using UnityEngine;

/// <summary>
/// The shop's pages, one a power-up type, and the buttons that switch between them.
/// </summary>
public class UIShopPanel : MonoBehaviour {
	public GameObject[] pages;
	public GameObject[] tabButtons;

	/// <summary>
	/// With noChange the tab buttons hide, so the page the caller asked for stays.
	/// </summary>
	public void setActiveTab(int tab, bool noChange){
		for (int i = 0; i < pages.Length; i++) {
			pages [i].SetActive (i == tab);
			tabButtons [i].SetActive (!noChange);
		}
	}
}
