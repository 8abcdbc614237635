/*
 * Reads and writes the player's sound switch, ad and gate times, rate choice, played and finished
 * maps, best coins, opened chests and camera position. Keys are the value's kind joined to a map,
 * placement or chest ID, such as coins_MAP_3, so one key holds one map's value.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved state of the player, over PlayerPrefs; every change is saved at once.
/// </summary>
public static class PrefsHelper {
	static void setInt(string key, int value){
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}

	// Dates are kept as ticks so they come back exactly.
	static void setDate(string key, DateTime date){
		PlayerPrefs.SetString (key, date.Ticks.ToString ());
		PlayerPrefs.Save ();
	}

	static DateTime getDate(string key){
		// Callers check HasKey before reading, as canShowAds and timeWhenGateOpen do.
		return new DateTime (long.Parse (PlayerPrefs.GetString (key)));
	}

	public static bool isSound(){
		// With no key saved, sound counts as on.
		return PlayerPrefs.GetInt ("sound", 1) == 1;
	}

	public static void setSound(bool on){
		setInt ("sound", on ? 1 : 0);
	}

	public static void setLastAdsDate(string placement){
		setDate ("ads_" + placement, DateTime.Now);
	}

	public static bool canShowAds(string placement){
		// With a 30 minute cooldown, an ad shown 10 minutes ago waits 20 more; a placement never
		// shown can show at once.
		return !PlayerPrefs.HasKey ("ads_" + placement) || getDate ("ads_" + placement) + Constants.ADS_COOLDOWN <= DateTime.Now;
	}

	/// <summary>
	/// The first ask starts the gate's wait.
	/// </summary>
	public static DateTime timeWhenGateOpen(string mapID){
		if (!PlayerPrefs.HasKey ("gate_" + mapID)) {
			// Later asks return the stored time unchanged, so the wait does not restart.
			setDate ("gate_" + mapID, DateTime.Now + Constants.GATE_WAIT);
		}
		return getDate ("gate_" + mapID);
	}

	public static void setGateTimeMinusXhours(string mapID, int hours){
		// Starts the wait first if none is stored; a fresh gate with 24 hours taken off opens now.
		setDate ("gate_" + mapID, timeWhenGateOpen (mapID).AddHours (-hours));
	}

	public static void neverShowRate(){
		setInt ("neverRate", 1);
	}

	public static bool canShowRate(){
		// Unset reads as 0, so the prompt can show until neverShowRate runs.
		return PlayerPrefs.GetInt ("neverRate") == 0;
	}

	public static bool wasPlayed(string mapID){
		return PlayerPrefs.HasKey ("played_" + mapID);
	}

	public static void setPlayed(string mapID){
		setInt ("played_" + mapID, 1);
	}

	/// <summary>
	/// A map is finished once it has a best coin count.
	/// </summary>
	public static bool wasFinished(string mapID){
		return PlayerPrefs.HasKey ("coins_" + mapID);
	}

	public static int getBestCoins(string mapID){
		return PlayerPrefs.GetInt ("coins_" + mapID);
	}

	public static void setFinished(string mapID, int coins){
		// Only a better count replaces the saved one; a first finish with 0 coins still marks the
		// map finished.
		if (!wasFinished (mapID) || coins > getBestCoins (mapID)) {
			setInt ("coins_" + mapID, coins);
		}
	}

	public static bool wasTreasureOpened(string id){
		return PlayerPrefs.HasKey ("treasure_" + id);
	}

	public static void setTreasureAsOpened(string id){
		if (!wasTreasureOpened (id)) {
			// Not saved here; the setInt below saves both keys together.
			PlayerPrefs.SetInt ("treasure_" + id, 1);
			setInt ("treasures", howManyTreasuresWasOpened () + 1);
		}
	}

	public static int howManyTreasuresWasOpened(){
		// Reads 0 until the first chest opens.
		return PlayerPrefs.GetInt ("treasures");
	}

	public static bool hasCameraX(){
		return PlayerPrefs.HasKey ("cameraX");
	}

	public static float getCameraX(){
		return PlayerPrefs.GetFloat ("cameraX");
	}

	public static void setCameraX(float x){
		PlayerPrefs.SetFloat ("cameraX", x);
		PlayerPrefs.Save ();
	}
}
