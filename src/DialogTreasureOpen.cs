/*
 * Reward dialog: setupDialog shows only the ItemsToShow entries whose type matches the item and
 * copies a match's description into both texts.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ItemsToShow{
	public TREASURE_ITEMS itemType;
	public GameObject objectToShow;
	public string description;

	public ItemsToShow(TREASURE_ITEMS itemType, GameObject objectToShow){
		this.itemType=itemType;
		this.objectToShow=objectToShow;
	}
}

public class DialogTreasureOpen : DialogExitImplementation, MonoDialog {
	public ItemsToShow[] ui_list;

	public Text textToShow;
	public Text textTitle;

	public void setupDialog(TREASURE_ITEMS item){
		// With several matches the last one's text wins; with none, all objects are hidden and the
		// texts keep their old values.
		for (int i = 0; i < ui_list.Length; i++) {
			if (ui_list [i].itemType == item) {
				ui_list [i].objectToShow.SetActive (true);
				textToShow.text = ui_list [i].description;
				textTitle.text = ui_list [i].description;
			} else {
				ui_list [i].objectToShow.SetActive (false);
			}
		}
	}

	void MonoDialog.cancelAction(){
	}
}
