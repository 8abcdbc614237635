/*
 * Drives the example with command lines such as "click X", "wait N", "key escape" and "finish N"
 * sent through Example.run. It then checks the outcome through Example.find paths, the saved
 * prefs, Time.timeScale and the active scene. xUnit builds a new GameTests for every test, so the
 * constructor puts Host, the prefs, the current map and the ad result back to one starting state
 * each time. Progress is seeded with finished and give before Example.start, and a few tests call
 * dialog methods directly where no command reaches them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each job played through the example's scenes, as a person would with its commands.
/// </summary>
public class GameTests {
	/// <summary>
	/// Host.reset comes first so the frame loop is clear. The stub's DeleteAll loads any saved
	/// PlayerPrefs file and then empties the map, so prefs saved by an earlier test or run do not
	/// leak in. Advertisement.result goes back to Finished because one test switches it to Skipped.
	/// </summary>
	public GameTests(){
		Host.reset ();
		PlayerPrefs.DeleteAll ();
		SceneParams.currentMap = null;
		Advertisement.result = ShowResult.Finished;
	}

	static void run(params string[] lines){
		foreach (string line in lines) {
			Example.run (line);
		}
	}

	/// <summary>
	/// A path is not shown when Example.find returns null or throws ArgumentException, so both
	/// cases count as hidden.
	/// </summary>
	static bool shown(string path){
		try {
			return Example.find (path) != null;
		} catch (ArgumentException) {
			return false;
		}
	}

	static string text(string path){ return Example.find (path).GetComponent<Text> ().text; }
	static string material(string path){ return Example.find (path).GetComponent<MeshRenderer> ().material.name; }
	/// <summary>
	/// Reloads the saved count on every call, so it reflects what the game stored and not a cached
	/// object.
	/// </summary>
	static int count(POWERUP_TYPE type){ return PowerupLoader.LoadPowerupData ((int)type).count; }

	/// <summary>
	/// Load, increment and save, so a count of 0 is stored as 1 before the game reads it.
	/// </summary>
	static void give(POWERUP_TYPE type){
		PowerUpItem p = PowerupLoader.LoadPowerupData ((int)type);
		p.count++;
		p.SaveData ();
	}

	/// <summary>
	/// Marks each level as "MAP_n" with 1. With levels 1 to 4 at 1 each the gate reports 2 missing
	/// coins, while enoughCoinsOpenTheGate stores 3 each and the gate does not show.
	/// </summary>
	static void finished(params int[] levels){
		foreach (int level in levels) {
			PrefsHelper.setFinished ("MAP_" + level, 1);
		}
	}

	[Fact]
	public void soundButtonTurnsSoundOffAndOn(){
		Example.start ();
		run ("click Sound");
		Assert.False (PrefsHelper.isSound ());
		Assert.Equal ("sound_off", Example.find ("Sound").GetComponent<Image> ().sprite.name);
		Assert.False (MusicPlayer.instance.GetComponent<AudioSource> ().isPlaying);
		run ("click Sound");
		Assert.True (PrefsHelper.isSound ());
		Assert.Equal ("sound_on", Example.find ("Sound").GetComponent<Image> ().sprite.name);
		Assert.True (MusicPlayer.instance.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void dialogsPauseStackAndCloseOnBack(){
		Example.start ();
		// The Close click comes with no wait before it and the Shop stays open, so every later
		// click on a fresh dialog is preceded by "wait 1.1".
		run ("click ShopButton", "click Shop/Close");
		Assert.Equal (0, Time.timeScale);
		Assert.True (shown ("Shop"));
		run ("wait 1.1", "click Ads", "wait 1.1");
		Assert.True (shown ("WatchAds") && shown ("Shop"));
		run ("key escape");
		Assert.False (shown ("WatchAds"));
		run ("key escape");
		Assert.False (shown ("Shop"));
		Assert.Equal (1, Time.timeScale);
		// ExitDialog on the pause dialog leaves it shown. Two escapes then reach QuitGame, and
		// escape, Level1, escape brings Pause back.
		DialogManager.instance.showPauseDialog ();
		Example.find ("Pause").GetComponent<DialogPause> ().ExitDialog ();
		Assert.True (shown ("Pause"));
		run ("key escape", "key escape");
		Assert.True (shown ("QuitGame"));
		run ("key escape", "click Level1", "key escape");
		Assert.True (shown ("Pause"));
	}

	[Fact]
	public void gateDialogTakesTimeOffAndUnlocksWithAKey(){
		finished (1, 2, 3, 4);
		// This puts the gate ad on cooldown for the first ask. The later reset to "0" lets the
		// WatchAd button be used when the gate opens again.
		PrefsHelper.setLastAdsDate (Constants.AD_GATE);
		Example.start ();
		Assert.Equal ("disabled", material ("Level5"));
		run ("click Gate", "key escape");
		// The ad's cooldown is over by the time the gate opens again.
		PlayerPrefs.SetString ("ads_" + Constants.AD_GATE, "0");
		run ("click Gate");
		Assert.Equal ("2", text ("MissingCoins"));
		// The wait started at the first ask and runs about a day, so the hours show 23 or 24.
		Assert.Matches ("^2[34] : ", text ("Timer"));
		// 3725 seconds is 1 hour, 2 minutes and 5 seconds. A negative count shows as all zeros.
		Assert.Equal ("01 : 02 : 05", DialogGate.secToTime (3725));
		Assert.Equal ("00 : 00 : 00", DialogGate.secToTime (-5));
		DateTime opens = PrefsHelper.timeWhenGateOpen ("MAP_5");
		run ("wait 1.1", "click WatchAd");
		// Watching the ad moves the opening 4 hours earlier.
		Assert.Equal (opens.AddHours (-4), PrefsHelper.timeWhenGateOpen ("MAP_5"));
		run ("click Unlock");
		// With no key the Unlock button opens the Shop on its KEY panel rather than the TabKEY
		// tab.
		Assert.True (shown ("Shop/KEY"));
		Assert.False (shown ("Shop/TabKEY"));
		run ("wait 1.1", "click Shop/Close");
		give (POWERUP_TYPE.KEY);
		run ("click Unlock", "wait 2.1");
		Assert.Equal (0, count (POWERUP_TYPE.KEY));
		// The key takes 24 more hours off, so the total is 4 + 24 = 28 hours earlier. The count
		// goes from 1 to 0, and the gate and its dialog are gone.
		Assert.Equal (opens.AddHours (-28), PrefsHelper.timeWhenGateOpen ("MAP_5"));
		Assert.False (shown ("GateDialog") || shown ("Gate"));
		Assert.Equal ("green", material ("Level5"));
	}

	[Fact]
	public void enoughCoinsOpenTheGate(){
		foreach (string id in new[] { "MAP_1", "MAP_2", "MAP_3", "MAP_4" }) {
			PrefsHelper.setFinished (id, 3);
		}
		Example.start ();
		Assert.False (shown ("Gate"));
		Assert.Equal ("green", material ("Level5"));
	}

	[Fact]
	public void shopAdRewardsOnlyAFinishedAd(){
		Example.start ();
		run ("click ShopButton", "wait 1.1", "click Ads", "wait 1.1", "click Watch");
		// Exactly one of the three powerups rises by one after a finished ad.
		Assert.Equal (1, count (POWERUP_TYPE.MAGNET) + count (POWERUP_TYPE.SHIELD) + count (POWERUP_TYPE.SLOWMOTION));
		Assert.False (shown ("Shop/Ads") || shown ("WatchAds"));
		Assert.True (shown ("TreasureOpened"));
		run ("wait 1.1", "click TreasureOpened/Close");
		Advertisement.result = ShowResult.Skipped;
		DialogManager.instance.showAdsDialog ();
		run ("wait 1.1", "click Watch");
		// A skipped ad leaves the total at 1 and shows no reward.
		Assert.Equal (1, count (POWERUP_TYPE.MAGNET) + count (POWERUP_TYPE.SHIELD) + count (POWERUP_TYPE.SLOWMOTION));
		Assert.False (shown ("WatchAds") || shown ("TreasureOpened"));
	}

	[Fact]
	public void chestsGiveSlowMotionMagnetAndShieldOnceEach(){
		// Chests sit on levels 3, 5 and 7 and give slow motion, magnet and shield in that order.
		// Opening chest 3 a second time shows no reward.
		finished (3, 5, 7);
		Example.start ();
		run ("click Chest3", "wait 0.5");
		Assert.Equal ("You got slow motion", text ("TreasureOpened/Text"));
		run ("wait 1.1", "click TreasureOpened/Close", "click Chest3", "wait 0.5");
		Assert.False (shown ("TreasureOpened"));
		run ("click Chest5", "wait 0.5");
		Assert.Equal ("You got magnet", text ("TreasureOpened/Text"));
		run ("wait 1.1", "click TreasureOpened/Close", "click Chest7", "wait 0.5");
		Assert.Equal (new[] { 1, 1, 1 }, new[] { count (POWERUP_TYPE.SLOWMOTION), count (POWERUP_TYPE.MAGNET), count (POWERUP_TYPE.SHIELD) });
	}

	[Fact]
	public void mapOpensFinishedLevelsAndLocksMap4UntilTheChest(){
		finished (1, 2, 3);
		give (POWERUP_TYPE.MAGNET);
		Example.start ();
		run ("wait 0.5");
		Assert.Equal ("enabled", material ("Level3"));
		// Level 4 stays disabled after level 3 is finished until chest 3 is opened, and then it
		// turns green.
		Assert.Equal ("disabled", material ("Level4"));
		Assert.Equal ("disabled", material ("Level5"));
		run ("click Chest3", "wait 0.5");
		Assert.Equal ("green", material ("Level4"));
		run ("wait 1.1", "click TreasureOpened/Close", "click Level4");
		Assert.Equal (Constants.GameSceneName, SceneManager.GetActiveScene ().name);
		Assert.Equal ("MAP_4", SceneParams.currentMap.mapID);
		// Opening MAP_4 saves 7 as the map's camera X. The tutorial closes once the magnet given
		// before start is clicked.
		Assert.Equal (7, PrefsHelper.getCameraX ());
		Assert.True (shown ("Tutorial"));
		run ("click MAGNET");
		Assert.False (shown ("Tutorial"));
	}

	[Fact]
	public void hudSpendsOnePowerupShowsItsBannerOrOpensTheShop(){
		give (POWERUP_TYPE.SLOWMOTION);
		give (POWERUP_TYPE.KEY);
		Example.start ();
		run ("click Level1");
		PowerupHUD slowMotion = Example.find ("SLOWMOTION").GetComponent<PowerupHUD> ();
		run ("click SLOWMOTION");
		// Slow motion sets timeScale to 0.6 and spends the single item.
		Assert.Equal (0.6f, Time.timeScale);
		Assert.Equal (0, count (POWERUP_TYPE.SLOWMOTION));
		Assert.True (shown ("SLOWMOTIONActivated") && shown ("SLOWMOTIONInUse"));
		run ("wait 2.1");
		Assert.False (shown ("Banner/Panel"));
		give (POWERUP_TYPE.SLOWMOTION);
		// A second click while slow motion is in use spends nothing, so the count stays at 1.
		slowMotion.doClick ();
		Assert.Equal (1, count (POWERUP_TYPE.SLOWMOTION));
		run ("key escape", "wait 1.1", "click Restart");
		// Restarting sets timeScale back to 1.
		Assert.Equal (1, Time.timeScale);
		run ("click KEY");
		// The key cannot be used in a level: NotAvailable shows and the count stays at 1.
		Assert.True (shown ("NotAvailable"));
		Assert.Equal (1, count (POWERUP_TYPE.KEY));
		run ("click SHIELD");
		// With no shield the click opens the Shop on its SHIELD panel.
		Assert.True (shown ("Shop/SHIELD"));
	}

	[Fact]
	public void finishingALevelKeepsTheBestCoinsAndShowsTheWinDialog(){
		finished (1);
		Example.start ();
		run ("click Level2", "finish 3");
		// "finish 3" on level 2 stores 2 as the best coins and shows two stars.
		Assert.Equal (2, PrefsHelper.getBestCoins ("MAP_2"));
		Assert.True (shown ("Winner/Stars/Star2"));
		Assert.False (shown ("Winner/Stars/Star3"));
		// Old PNGs are deleted first, so Assert.Single sees only the file written by Share, which
		// starts with the PNG signature.
		foreach (string old in Directory.GetFiles (Application.persistentDataPath, "*.png")) {
			File.Delete (old);
		}
		run ("wait 1.1", "click Share");
		string png = Assert.Single (Directory.GetFiles (Application.persistentDataPath, "*.png"));
		Assert.Equal (new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes (png) [0..4]);
		GameSystem before = GameSystem.instance;
		run ("click Resume");
		Assert.NotSame (before, GameSystem.instance);
		Assert.False (shown ("Winner"));
		// A worse second finish with 1 keeps the stored best, so Level2/Star2 still shows and
		// Level3 opens.
		run ("finish 1", "wait 1.1", "click Winner/Close");
		Assert.Equal (Constants.MapSelectName, SceneManager.GetActiveScene ().name);
		Assert.Equal ("star", material ("Level2/Star2"));
		Assert.Equal ("green", material ("Level3"));
	}

	[Fact]
	public void rateQuitPlayAndPauseDialogsDoTheirJobs(){
		finished (1);
		SceneParams.currentMap = new NewMapData { mapID = "MAP_1", coins = 1 };
		Example.start ();
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		run ("wait 1.1", "click Rate");
		Console.SetOut (console);
		Assert.Contains ("market://details?id=", printed.ToString ());
		Assert.False (PrefsHelper.canShowRate ());
		bool quit = false;
		// Application.Quit in the stub raises quitting, so this flag proves the Quit button
		// reached it.
		Application.quitting += () => quit = true;
		run ("key escape", "wait 1.1", "click Quit");
		Assert.True (quit);
		run ("key escape");
		// A map with 2 coins and the arguments 1 and 2 gives the label "Level 2" and one star.
		DialogManager.instance.showPlayGame (new NewMapData { mapID = "MAP_2", coins = 2 }, 1, 2);
		Assert.Equal ("Level 2", text ("PlayGame/Label"));
		Assert.True (shown ("PlayGame/Star1"));
		Assert.False (shown ("PlayGame/Star2"));
		run ("wait 1.1", "click Play");
		Assert.Equal ("MAP_2", SceneParams.currentMap.mapID);
		GameSystem before = GameSystem.instance;
		run ("key escape", "wait 1.1", "click Restart");
		Assert.NotSame (before, GameSystem.instance);
		run ("key escape", "wait 1.1", "click Menu");
		Assert.Equal (Constants.MapSelectName, SceneManager.GetActiveScene ().name);
		// Leaving through the pause menu sets timeScale back to 1.
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void adCooldownHidesTheShopAdAndTheGateWaitStartsAtTheFirstAsk(){
		PrefsHelper.setLastAdsDate (Constants.AD_SHOP);
		// The shop ad's cooldown does not block the gate ad.
		Assert.True (PrefsHelper.canShowAds (Constants.AD_GATE));
		Example.start ();
		run ("click ShopButton");
		Assert.False (shown ("Shop/Ads"));
		DateTime opens = PrefsHelper.timeWhenGateOpen ("MAP_5");
		// The first ask starts a wait of nearly 24 hours. Asking again returns the same time and
		// does not restart it.
		Assert.InRange (opens - DateTime.Now, TimeSpan.FromHours (23.9), TimeSpan.FromHours (24));
		Assert.Equal (opens, PrefsHelper.timeWhenGateOpen ("MAP_5"));
	}
}
