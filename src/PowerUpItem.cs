using UnityEngine;

public enum POWERUP_TYPE { MAGNET, SHIELD, SLOWMOTION, KEY }

public static class POWERUP {
	public static bool magnetIsActive;
	public static bool shieldIsActive;
}

/// <summary>
/// How many of one power-up the player has; saving tells the listeners of M_POWERUP.
/// </summary>
public class PowerUpItem {
	public int id;
	public int count;

	public void SaveData(){
		PlayerPrefs.SetInt ("powerup_" + id, count);
		PlayerPrefs.Save ();
		Messenger.Broadcast (Constants.M_POWERUP);
	}
}

public static class PowerupLoader {
	public static PowerUpItem LoadPowerupData(int id){
		return new PowerUpItem { id = id, count = PlayerPrefs.GetInt ("powerup_" + id) };
	}
}
