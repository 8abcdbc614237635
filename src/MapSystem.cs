using UnityEngine;

/// <summary>
/// Sets the map screen going: coins, camera, level buttons, chests, gates and the rate prompt.
/// </summary>
public class MapSystem : MonoBehaviour {
	// In level order, one button a map.
	public NewMapData[] maps;
	public MapButtonItem[] buttons;
	public TreasureItem[] treasures;
	// The id of the map each chest stands on.
	public string[] treasureMapIDs;
	public GateItem[] gates;
	public Transform mapCamera;

	void Start(){
		SceneParams.allCollectedCoins = 0;
		foreach (NewMapData map in maps) {
			SceneParams.allCollectedCoins += PrefsHelper.getBestCoins (map.mapID);
		}
		if (PrefsHelper.hasCameraX ()) {
			Vector3 p = mapCamera.position;
			p.x = PrefsHelper.getCameraX ();
			mapCamera.position = p;
		}
		setupLevels ();
		for (int i = 0; i < treasures.Length; i++) {
			treasures [i].setupTreasure (treasureMapIDs [i], PrefsHelper.wasFinished (treasureMapIDs [i]));
		}
		NewMapData left = SceneParams.currentMap;
		if (left != null && PrefsHelper.wasFinished (left.mapID) && PrefsHelper.canShowRate ()) {
			DialogManager.instance.showRateMeDialog ();
		}
	}

	/// <summary>
	/// A level is open when it is the first, or the one before is finished and no closed gate
	/// stands before it. Runs again when a gate opens.
	/// </summary>
	public void setupLevels(){
		int newest = -1;
		for (int i = 0; i < maps.Length; i++) {
			string id = maps [i].mapID;
			bool open = i == 0 || PrefsHelper.wasFinished (maps [i - 1].mapID);
			foreach (GateItem gate in gates) {
				if (gate.mapID == id) {
					gate.setupGate (open);
					open = open && gate.isOpen ();
				}
			}
			bool lastPlayed = SceneParams.currentMap != null && SceneParams.currentMap.mapID == id;
			buttons [i].setupButton (i + 1, maps [i], open, PrefsHelper.getBestCoins (id), lastPlayed);
			if (open && !PrefsHelper.wasFinished (id)) {
				newest = i;
			}
		}
		// Unforced, so the chest lock in setEnable applies to the newest level.
		if (newest >= 0) {
			buttons [newest].setJustEnabled ();
		}
	}
}
