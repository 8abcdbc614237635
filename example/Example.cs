// The engine's part: builds each scene and the dialog prefabs as their files would hold them, then
// reads commands on standard input and delivers them as the host would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example {
	/// <summary>
	/// Roots made for the scene being built: obj adds each one inactive, and loaded activates them
	/// together once every field is set, then clears the list at the next load.
	/// </summary>
	static List<GameObject> built = new List<GameObject> ();
	/// <summary>
	/// Inactive root that holds the dialog templates; buildDialogs makes a new one at each map
	/// scene load, so no template wakes where it is built.
	/// </summary>
	static GameObject prefabs;

	/// <summary>
	/// Reads one command a line until the input ends or quit arrives; a failing command prints its
	/// message and the loop moves on to the next line.
	/// </summary>
	public static void Main(){
		// Raising Application.quitting ends the process with code 0, so a quit from inside the
		// game also stops the read loop.
		Application.quitting += () => Environment.Exit (0);
		start ();
		string line;
		while ((line = Console.ReadLine ()) != null && line != "quit") {
			try {
				run (line);
			} catch (Exception e) {
				Console.WriteLine ("ERROR: " + e.Message);
			}
		}
	}

	public static void start(){
		// Removed before added, so calling start more than once still leaves a single handler.
		SceneManager.sceneLoaded -= loaded;
		SceneManager.sceneLoaded += loaded;
		SceneManager.LoadScene (Constants.MapSelectName);
		settle ();
	}

	// A scene loaded at the end of one frame gets its Start in the next.
	static void settle(){
		Host.frame ();
		Host.frame ();
	}

	/// <summary>
	/// The first word picks the command and the rest, kept whole with its spaces, is its argument:
	/// click Pause/Close gives click and Pause/Close. A command that needs an argument but has none
	/// throws, and Main prints it.
	/// </summary>
	public static void run(string line){
		string[] c = line.Split (' ', 2);
		switch (c [0]) {
		case "click":
			Host.click (find (c [1]));
			settle ();
			break;
		case "key":
			// Escape is pressed whatever follows key; the next frame hands it to Input, and settle
			// runs that frame.
			Host.pressKey (KeyCode.Escape);
			settle ();
			break;
		case "wait":
			// Runs frames of 1/60 second until the time is spent, so 0.5 runs about 30 frames; it
			// needs no settle after.
			Host.run (float.Parse (c [1], CultureInfo.InvariantCulture));
			break;
		case "finish":
			// Hands the coins to the GameSystem whose Awake set GameSystem.instance; finishLevel
			// caps them at the map's count, saves them and opens the winner dialog.
			GameSystem.instance.finishLevel (int.Parse (c [1]));
			settle ();
			break;
		case "show":
			Console.WriteLine (SceneManager.GetActiveScene ().name + ", time scale " + Time.timeScale);
			foreach (GameObject g in Host.roots) {
				// Each root starts unindented; show adds two spaces for each level down.
				show (g.transform, string.Empty);
			}
			break;
		default:
			// Any other word, an empty line included, prints this list.
			Console.WriteLine ("commands: click NAME, key escape, wait SECONDS, finish COINS, show, quit");
			break;
		}
	}

	/// <summary>
	/// The active object of that name, or of a path that ends in it, such as Pause/Close.
	/// </summary>
	public static GameObject find(string path){
		// Walks each root depth first and takes the first active object whose full path ends in
		// the one given; the leading slash makes names match whole, so Pause/Close matches
		// Prefabs/Pause/Close but not MyPause/Close.
		GameObject found = Host.roots.SelectMany (g => tree (g.transform)).Select (t => t.gameObject)
			.FirstOrDefault (g => g.activeInHierarchy && ("/" + pathOf (g.transform)).EndsWith ("/" + path));
		return found ?? throw new ArgumentException ("no active object " + path);
	}

	static IEnumerable<Transform> tree(Transform t){
		// Yields t, then each child's subtree in turn: a root with children A and B gives root, A,
		// A's subtree, then B.
		return new[] { t }.Concat (t.Cast<Transform> ().SelectMany (tree));
	}

	static string pathOf(Transform t){
		// Joins names from the root down, as in Canvas/Sound.
		return (t.parent == null ? string.Empty : pathOf (t.parent) + "/") + t.gameObject.name;
	}

	static void show(Transform t, string indent){
		GameObject g = t.gameObject;
		// An inactive object is left out with its whole subtree, so only what is active in the
		// hierarchy prints and the Prefabs root never shows.
		if (!g.activeSelf) {
			return;
		}
		string line = indent + g.name;
		if (g.GetComponent<Text> () != null) line += " \"" + g.GetComponent<Text> ().text + "\"";
		if (g.GetComponent<TextMesh> () != null) line += " \"" + g.GetComponent<TextMesh> ().text + "\"";
		// A missing sprite or material leaves nothing after the word.
		if (g.GetComponent<Image> () != null) line += " sprite " + g.GetComponent<Image> ().sprite?.name;
		if (g.GetComponent<MeshRenderer> () != null) line += " material " + g.GetComponent<MeshRenderer> ().material?.name;
		// Only buttons that cannot be pressed are marked.
		if (g.GetComponent<Button> () != null && !g.GetComponent<Button> ().interactable) line += " (not interactable)";
		Console.WriteLine (line);
		foreach (Transform child in t) {
			show (child, indent + "  ");
		}
	}

	static void loaded(Scene scene, LoadSceneMode mode){
		// Only roots of the scene now loading are listed; those of the last build were already
		// activated.
		built.Clear ();
		// Any scene other than map select is built as the game scene.
		if (scene.name == Constants.MapSelectName) {
			buildMap ();
		} else {
			buildGame ();
		}
		// Activated once their fields are set, so Awake sees them set.
		foreach (GameObject g in built) {
			g.SetActive (true);
		}
	}

	static GameObject obj(string name, GameObject parent){
		GameObject g = new GameObject (name);
		if (parent == null) {
			// A root starts inactive and waits in built for loaded; a child simply follows its
			// parent's state.
			g.SetActive (false);
			built.Add (g);
		} else {
			g.transform.SetParent (parent.transform);
		}
		return g;
	}

	static T add<T>(string name, GameObject parent) where T : Component, new(){
		return obj (name, parent).AddComponent<T> ();
	}

	static T asset<T>(string name) where T : UnityEngine.Object, new(){
		// Assets carry only their name, which show prints.
		return new T { name = name };
	}

	/// <summary>
	/// onClick calls the listeners in the order they are given here.
	/// </summary>
	static Button button(string name, GameObject parent, params UnityAction[] calls){
		Button b = add<Button> (name, parent);
		foreach (UnityAction call in calls) {
			b.onClick.AddListener (call);
		}
		return b;
	}

	static Text text(string name, GameObject parent){
		return add<Text> (name, parent);
	}

	static GameObject[] stars(GameObject parent){
		// Children named Star1, Star2 and Star3.
		return Enumerable.Range (1, 3).Select (i => obj ("Star" + i, parent)).ToArray ();
	}

	static T dialog<T>(string name) where T : DialogExitImplementation, new(){
		// Parented under prefabs, so the template stays inactive; its Close button calls
		// d.clickSound, then d.ExitDialog.
		T d = add<T> (name, prefabs);
		button ("Close", d.gameObject, d.clickSound, d.ExitDialog);
		return d;
	}

	static void buildMap(){
		// Built first, so it is first in built and the first root loaded activates; its
		// GraphicRaycaster lets Host.click reach buttons under it.
		GameObject manager = obj ("DialogManager", null);
		manager.AddComponent<GraphicRaycaster> ();
		DialogManager dialogs = manager.AddComponent<DialogManager> ();
		buildDialogs (dialogs);

		GameObject sound = obj ("SoundSystem", null);
		sound.AddComponent<AudioSource> ();
		// The clip index is the SOUND_ITEM value, so UI_FIRST_CLICK, 0, plays click.
		sound.AddComponent<SoundSystem> ().clips = new[] { asset<AudioClip> ("click") };
		GameObject music = obj ("MusicPlayer", null);
		music.AddComponent<AudioSource> ().clip = asset<AudioClip> ("music");
		music.AddComponent<MusicPlayer> ();

		GameObject canvas = obj ("Canvas", null);
		canvas.AddComponent<GraphicRaycaster> ();
		GameObject soundButton = obj ("Sound", canvas);
		soundButton.AddComponent<Image> ();
		soundButton.AddComponent<Button> ();
		ButtonSound buttonSound = soundButton.AddComponent<ButtonSound> ();
		buttonSound.soundOn = asset<Sprite> ("sound_on");
		buttonSound.soundOff = asset<Sprite> ("sound_off");
		button ("ShopButton", canvas, () => DialogManager.instance.showShopDialog ());

		GameObject mapObject = obj ("Map", null);
		MapSystem map = mapObject.AddComponent<MapSystem> ();
		// Coins held by each map in order, MAP_1 holding 1 and MAP_8 holding 3; 20 in all.
		int[] coins = { 1, 2, 3, 3, 2, 3, 3, 3 };
		map.maps = coins.Select ((c, i) => new NewMapData { mapID = "MAP_" + (i + 1), coins = c }).ToArray ();
		// One button a map in the same order as maps, since setupLevels pairs buttons[i] with
		// maps[i].
		map.buttons = map.maps.Select ((m, i) => level (mapObject, i)).ToArray ();
		map.treasureMapIDs = new[] { Constants.MAP_3, Constants.MAP_BEFORE_MAGNET, Constants.MAP_BEFORE_SHIELD };
		// treasures and treasureMapIDs pair by index: chests stand on MAP_3, MAP_5 and MAP_7.
		map.treasures = map.treasureMapIDs.Select (id => chest (mapObject, id)).ToArray ();
		GateItem gate = add<GateItem> ("Gate", mapObject);
		gate.mapID = Constants.MAP_BEFORE_MAGNET;
		// Checked against the coins summed over all maps, so the gate before MAP_5 opens at 6 of
		// the 20, or when its wait ends.
		gate.limitToOpen = 6;
		map.gates = new[] { gate };
		map.mapCamera = obj ("Camera", mapObject).transform;
	}

	static MapButtonItem level(GameObject map, int i){
		MapButtonItem b = add<MapButtonItem> ("Level" + (i + 1), map);
		// Levels step 4 along x and cycle through three rows in z: Level5, i 4, sits at x 16, z
		// -2.
		b.transform.localPosition = new Vector3 (i * 4, 0, -7 + i % 3 * 5);
		b.materiaEnabled = asset<Material> ("enabled");
		b.materiaDisabled = asset<Material> ("disabled");
		b.materiaGreen = asset<Material> ("green");
		b.materiaOrange = asset<Material> ("orange");
		b.materiaStarEnabled = asset<Material> ("star");
		b.materiaStarDisabled = asset<Material> ("star_off");
		b.buttonMeshRendered = b.gameObject.AddComponent<MeshRenderer> ();
		b.textNumner = add<TextMesh> ("Number", b.gameObject);
		b.stars = Enumerable.Range (1, 3).Select (s => add<MeshRenderer> ("Star" + s, b.gameObject)).ToArray ();
		b.lights = new[] { obj ("Light", b.gameObject) };
		return b;
	}

	static TreasureItem chest(GameObject map, string mapID){
		// Named from what follows MAP_, so MAP_3 gives Chest3.
		TreasureItem t = add<TreasureItem> ("Chest" + mapID.Substring (4), map);
		t.meshRenderes = new[] { t.gameObject.AddComponent<MeshRenderer> () };
		t.materialEnabled = asset<Material> ("chest");
		t.materialDisabled = asset<Material> ("chest_off");
		t.topPart = obj ("Lid", t.gameObject);
		t.particleObj = obj ("Particles", t.gameObject);
		t.particleObj.SetActive (false);
		return t;
	}

	static void buildDialogs(DialogManager dialogs){
		// Made directly rather than through obj, so it never enters built and is never activated.
		prefabs = new GameObject ("Prefabs");
		prefabs.SetActive (false);
		dialogs.dialogBackgrop = obj ("Backdrop", prefabs);
		dialogs.dialogNA = dialog<DialogExitImplementation> ("NotAvailable").gameObject;
		dialogs.dialogPurchaseError = dialog<DialogExitImplementation> ("PurchaseError").gameObject;

		DialogPlayGame play = dialog<DialogPlayGame> ("PlayGame");
		play.textLabel = text ("Label", play.gameObject);
		play.stars = stars (play.gameObject);
		button ("Play", play.gameObject, play.play_onClick, play.ExitDialog);
		dialogs.dialogPlayGame = play.gameObject;

		DialogWinner winner = dialog<DialogWinner> ("Winner");
		winner.starsUI = add<StarsUI> ("Stars", winner.gameObject);
		winner.starsUI.stars = stars (winner.starsUI.gameObject);
		winner.imageWithScreenshot = add<RawImage> ("Screenshot", winner.gameObject);
		winner.soundObject = obj ("WinSound", winner.gameObject);
		winner.soundObject.SetActive (false);
		winner.nativeShare = winner.gameObject.AddComponent<NativeShare> ();
		button ("Share", winner.gameObject, winner.shareScreenshot);
		button ("Resume", winner.gameObject, winner.resumeGame);
		dialogs.dialogWinner = winner.gameObject;

		DialogPause pause = dialog<DialogPause> ("Pause");
		button ("Menu", pause.gameObject, pause.goToMenu);
		button ("Restart", pause.gameObject, pause.doRestartGame);
		dialogs.dialogPause = pause.gameObject;

		DialogTreasureOpen treasure = dialog<DialogTreasureOpen> ("TreasureOpened");
		treasure.textTitle = text ("Title", treasure.gameObject);
		treasure.textToShow = text ("Text", treasure.gameObject);
		// One entry for each TREASURE_ITEMS value, each with a child named after it; a value named
		// A_B is described as You got a b.
		treasure.ui_list = Enum.GetValues<TREASURE_ITEMS> ().Select (t => new ItemsToShow (t, obj (t.ToString (), treasure.gameObject)) {
			description = "You got " + t.ToString ().ToLower ().Replace ('_', ' ')
		}).ToArray ();
		dialogs.dialogTreasureOpened = treasure.gameObject;

		DialogGate gate = dialog<DialogGate> ("GateDialog");
		gate.textTimer = text ("Timer", gate.gameObject);
		gate.textMissingStars = text ("MissingCoins", gate.gameObject);
		gate.buttonAds = button ("WatchAd", gate.gameObject, gate.ShowRewardedAd);
		button ("Unlock", gate.gameObject, gate.doUnlock);
		dialogs.dialogGate = gate.gameObject;

		GameObject shop = dialog<DialogExitImplementation> ("Shop").gameObject;
		UIShopPanel panel = shop.AddComponent<UIShopPanel> ();
		string[] types = Enum.GetNames<POWERUP_TYPE> ();
		// One page and one tab button for each POWERUP_TYPE, four of each in enum order, so
		// pages[i] and tabButtons[i] belong to the same type.
		panel.pages = types.Select (t => obj (t, shop)).ToArray ();
		// Select hands each tab its own index, so TabKEY calls setActiveTab(3, false) and shows
		// only the KEY page.
		panel.tabButtons = types.Select ((t, i) => button ("Tab" + t, shop, () => panel.setActiveTab (i, false)).gameObject).ToArray ();
		// Added while the shop sits under the inactive Prefabs root, so its OnEnable, which reads
		// adsButton, cannot run before adsButton is set below.
		ButtonAds buttonAds = shop.AddComponent<ButtonAds> ();
		buttonAds.adsButton = button ("Ads", shop, buttonAds.showAds).gameObject;
		dialogs.dialogShop = shop;

		DialogAds ads = dialog<DialogAds> ("WatchAds");
		button ("Watch", ads.gameObject, ads.doShowAds);
		dialogs.dialogWatchAds = ads.gameObject;

		DialogQuit quit = dialog<DialogQuit> ("QuitGame");
		button ("Quit", quit.gameObject, quit.doQuitGame);
		dialogs.dialogQuitGame = quit.gameObject;

		DialogRate rate = dialog<DialogRate> ("RateMe");
		button ("Rate", rate.gameObject, rate.doRate);
		dialogs.dialogRateMe = rate.gameObject;
	}

	static void buildGame(){
		GameObject game = obj ("Game", null);
		// GameSystem's Awake switches this Tutorial child on or off, so Game needs it set before
		// loaded activates it.
		game.AddComponent<GameSystem> ().tutorial = obj ("Tutorial", game);

		GameObject hud = obj ("Hud", null);
		hud.AddComponent<GraphicRaycaster> ();
		button ("PauseButton", hud, () => DialogManager.instance.showPauseDialog ());
		add<UIRotation> ("Spinner", hud).speed = 90;
		PowerupActivatedUI banner = add<PowerupActivatedUI> ("Banner", hud);
		banner.panel = obj ("Panel", banner.gameObject);
		List<GameObject> banners = new List<GameObject> ();
		// For each power-up type: a banner child such as MAGNETActivated, and a HUD item with a
		// Count text and a button that calls doClick.
		foreach (POWERUP_TYPE type in Enum.GetValues<POWERUP_TYPE> ()) {
			banners.Add (obj (type + "Activated", banner.panel));
			PowerupHUD item = add<PowerupHUD> (type.ToString (), hud);
			item.type = type;
			item.textCount = text ("Count", item.gameObject);
			item.gameObject.AddComponent<Button> ().onClick.AddListener (item.doClick);
			// KEY gets no in-use object; each of the other three gets one named like SHIELDInUse.
			if (type != POWERUP_TYPE.KEY) {
				item.objectAfterClick = obj (type + "InUse", hud);
			}
		}
		banner.objectsToShow = banners.ToArray ();
	}
}
