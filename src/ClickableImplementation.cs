using UnityEngine;

/// <summary>
/// Base for the map's tappable objects: a tap sends doClick while touch is allowed and no dialog
/// is open.
/// </summary>
public class ClickableImplementation : MonoBehaviour {
	protected bool isEnabled;
	protected bool canTouchDown;

	void OnMouseUpAsButton(){
		if (canTouchDown && !DialogManager.instance.showingDialog ()) {
			SendMessage ("doClick");
		}
	}
}
