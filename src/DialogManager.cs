/*
 * Singleton that owns every dialog: it makes one inactive copy of each prefab under itself, shows
 * them on a stack and closes the top one through closeDialogWithAction, which first calls the
 * dialog's MonoDialog.cancelAction. One shared backdrop sits just below the top dialog. Opening
 * the first dialog saves Time.timeScale and sets it to 0, and closing the last one restores it.
 * Each open also records dialogTime, clears inAdsMode and blocks UI raycasts for one real second.
 * Escape closes the top dialog or, with none open, opens pause or quit depending on the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DialogManager : MonoBehaviour {
	public GameObject dialogBackgrop;
	public GameObject dialogPlayGame;
	public GameObject dialogWinner;
	public GameObject dialogPause;
	public GameObject dialogTreasureOpened;
	public GameObject dialogGate;
	public GameObject dialogNA;
	public GameObject dialogShop;
	public GameObject dialogPurchaseError;
	public GameObject dialogWatchAds;
	public GameObject dialogQuitGame;
	public GameObject dialogRateMe;
	GameObject dialogBackgropInst;
	GameObject dialogPlayGameInst;
	GameObject dialogWinnerInst;
	GameObject dialogPauseInst;
	GameObject dialogTreasureOpenedInst;
	GameObject dialogGateInst;
	GameObject dialogNAInst;
	GameObject dialogShopInst;
	GameObject dialogPurchaseErrorInst;
	GameObject dialogWatchAdsInst;
	GameObject dialogQuitGameInst;
	GameObject dialogRateMeInst;
	GraphicRaycaster raycaster;
	GameObject activeBackrop;
	/// <summary>
	/// Open dialogs; the top of the stack is drawn above the others and is closed first.
	/// </summary>
	System.Collections.Generic.Stack<GameObject> activeDialog;
	GameObject nextDialog;
	public static DialogManager instance;

	/// <summary>
	/// Time scale saved when the first dialog opens (for example 0.6 during slow motion) and
	/// restored when the last one closes.
	/// </summary>
	float timeScaleBeforePause = 1.0f;
	/// <summary>
	/// Unscaled time of the latest showDialog call, read by ExitDialog to ignore early clicks.
	/// </summary>
	public static float dialogTime;

	void Awake(){
		//check if instance already exists
		if (instance == null) {
			//if not, set instance to this
			instance = this;
			//Sets this to not be destroyed when reloading scene
			DontDestroyOnLoad (gameObject);
		}//If instance already exists and it's not this:
		else if (instance != this) {
			//Then destroy this. This enforces our singleton pattern.
			Destroy (gameObject);	
			return;
		} 
		// Children already placed under the manager are destroyed, so only the copies made below
		// exist.
		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}
		activeDialog = new System.Collections.Generic.Stack<GameObject> ();
		raycaster = GetComponent<GraphicRaycaster> ();
		dialogBackgropInst = Instantiate (dialogBackgrop, transform, false);
		dialogBackgropInst.SetActive (false);
		dialogPlayGameInst = Instantiate (dialogPlayGame, transform, false);
		dialogPlayGameInst.SetActive (false);
		dialogWinnerInst = Instantiate (dialogWinner, transform, false);
		dialogWinnerInst.SetActive (false);
		dialogPauseInst = Instantiate (dialogPause, transform, false);
		dialogPauseInst.SetActive (false);
		dialogTreasureOpenedInst = Instantiate (dialogTreasureOpened, transform, false);
		dialogTreasureOpenedInst.SetActive (false);
		dialogGateInst = Instantiate (dialogGate, transform, false);
		dialogGateInst.SetActive(false);
		dialogNAInst = Instantiate (dialogNA, transform, false);
		dialogNAInst.SetActive (false);
		dialogShopInst = Instantiate (dialogShop, transform, false);
		dialogShopInst.SetActive (false);
		dialogPurchaseErrorInst = Instantiate (dialogPurchaseError, transform, false);
		dialogPurchaseErrorInst.SetActive (false);
		dialogWatchAdsInst = Instantiate (dialogWatchAds, transform, false);
		dialogWatchAdsInst.SetActive (false);
		dialogQuitGameInst = Instantiate (dialogQuitGame, transform, false);
		dialogQuitGameInst.SetActive (false);
		dialogRateMeInst = Instantiate (dialogRateMe, transform, false);
		dialogRateMeInst.SetActive (false);
	}

	public bool showingDialog(){
		return activeDialog != null && activeDialog.Count > 0;
	}
		
	public bool isOnTop(GameObject dialog){
		return showingDialog () && activeDialog.Peek () == dialog;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Chartboost gets the back press first; if it reports handling it, no dialog is
			// touched.
			if (ChartboostSDK.CBExternal.onBackPressed ()) {
				return;
			}
			if (showingDialog ()) {
				closeDialogWithAction ();
			} else {
				Scene currentScene = SceneManager.GetActiveScene ();
				if (currentScene.name.Equals (Constants.GameSceneName)) {
					showPauseDialog ();
				} else if (currentScene.name.Equals (Constants.MapSelectName)) {
					showQuitGame ();
				}
			}
		}
	}

	void showDialog(GameObject inst){
		// Clicks stay off until enableRaycaterCorutine turns them back on; it waits in real time
		// because timeScale is 0 while dialogs are open.
		raycaster.enabled = false;
		inAdsMode = false;
		dialogTime = Time.unscaledTime;
		// Only the first dialog of a stack enables the backdrop and pauses; later ones reuse it.
		if (activeBackrop == null) {
			activeBackrop = dialogBackgropInst;
			activeBackrop.SetActive (true);
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0;
		}
		// Moving the backdrop last and then the dialog last leaves the backdrop directly under the
		// new dialog.
		activeBackrop.transform.SetAsLastSibling ();
		inst.SetActive (true);
		inst.transform.SetAsLastSibling ();
		activeDialog.Push (inst);
		StartCoroutine (enableRaycaterCorutine ());
	}

	System.Collections.IEnumerator enableRaycaterCorutine(){
		yield return new WaitForSecondsRealtime (1);
		raycaster.enabled = true;
	}

	public void showQuitGame(){
		showDialog (dialogQuitGameInst);
	}

	public void showPurchaseError(){
		showDialog (dialogPurchaseErrorInst);
	}

	public void showDialogNA(){
		showDialog (dialogNAInst); 
	}

	public void showPauseDialog(){
		showDialog (dialogPauseInst);
	}

	public void showAdsDialog(){
		showDialog (dialogWatchAdsInst);
	}

	public void showRateMeDialog(){
		showDialog (dialogRateMeInst);
	}

	/// <summary>
	/// Tab picks the shop page; callers pass a power-up type.
	/// </summary>
	public void showShopDialog(int tab = 0, bool noChange = false){
		showDialog (dialogShopInst); 
		// The stack top is the shop instance that showDialog just pushed.
		UIShopPanel p = activeDialog.Peek ().GetComponent<UIShopPanel> ();
		if (p != null) { 
			p.setActiveTab (tab, noChange);
		}
	}

	/// <summary>
	/// Set while an ad is showing so ExitDialog does nothing; showDialog resets it.
	/// </summary>
	public static bool inAdsMode = false;

	public void showPlayGame(NewMapData map, int coins, int mapID){
		showDialog (dialogPlayGameInst); 
		DialogPlayGame p = activeDialog.Peek ().GetComponent<DialogPlayGame> ();
		if (p != null) { 
			p.setupDialog (map, coins, mapID);
		}
	}

	public void showGateDialog(int limitToOpen,string mapID, GateItem gateItem){
		showDialog (dialogGateInst); 
		DialogGate p = activeDialog.Peek ().GetComponent<DialogGate> ();
		if (p != null) { 
			p.setupDialog (limitToOpen, mapID, gateItem);
		}

	}

	public void showTreasureOpened(TREASURE_ITEMS item){
		showDialog (dialogTreasureOpenedInst);
		DialogTreasureOpen p = activeDialog.Peek().GetComponent<DialogTreasureOpen> (); 
		if (p != null) { 
			p.setupDialog (item);
		}
	}

	public void showWinner(int stars, RenderTexture screenshot){
		showDialog (dialogWinnerInst);
		DialogWinner p = activeDialog.Peek().GetComponent<DialogWinner> (); 
		if (p != null) { 
			p.setupDialog (stars, screenshot); 
		}
	}

	/// <summary>
	/// With dialogs left, the backdrop moves one place down: children [A, backdrop, B] with B just
	/// closed become [backdrop, A, B], which puts it under A again.
	/// </summary>
	void hideBackdrop(){
		Debug.Log ("HIDE BACKDROP");
		if (!showingDialog ()) {
			activeBackrop.SetActive (false);
			activeBackrop = null;
			Time.timeScale = timeScaleBeforePause;
		} else { 
			activeBackrop.transform.SetSiblingIndex(activeBackrop.transform.GetSiblingIndex () - 1);
		}
	}

	/// <summary>
	/// Closes the top dialog without cancelAction; Stack.Pop throws when no dialog is open.
	/// </summary>
	public void dissmisDialog(){
		GameObject dissmiss = activeDialog.Pop();
		dissmiss.SetActive (false);
		hideBackdrop ();
	}

	public void closeDialogWithAction(){
		if (!showingDialog ()) {
			return;
		}
		GameObject dissmiss = activeDialog.Pop();
		MonoDialog dialog = dissmiss.GetComponent<MonoDialog> ();
		if (dialog != null)
		{
			// A dialog opened by cancelAction is pushed before hideBackdrop runs, so the backdrop
			// and the paused time scale stay in place for it.
			dialog.cancelAction();
		}
		dissmiss.SetActive (false);
		hideBackdrop ();
		if (nextDialog != null)
		{
			showDialog(nextDialog);
			nextDialog = null;
		}
	}

}
