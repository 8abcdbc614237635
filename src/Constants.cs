/*
 * Shared names and durations: ad placements, scene names, the power-up message name, the map IDs
 * the code tests against, a gate's wait and the ad cooldown.
 */
using System;

public class Constants {
	public const string AD_SHOP = "rewardedShop";
	public const string AD_GATE = "rewardedGate";
	public const string GameSceneName = "Game";
	public const string MapSelectName = "MapSelect";
	public const string M_POWERUP = "M_POWERUP";

	// Each chest map gates the level after it.
	public const string MAP_3 = "MAP_3";
	public const string MAP_WITH_SLOWMO = "MAP_4";
	public const string MAP_BEFORE_MAGNET = "MAP_5";
	public const string MAP_WITH_MAGNET = "MAP_6";
	public const string MAP_BEFORE_SHIELD = "MAP_7";
	public const string MAP_WITH_SHIELD = "MAP_8";

	/// <summary>
	/// Added to the current time when a gate's wait first starts.
	/// </summary>
	public static readonly TimeSpan GATE_WAIT = TimeSpan.FromHours (24);
	public static readonly TimeSpan ADS_COOLDOWN = TimeSpan.FromMinutes (30);
}
