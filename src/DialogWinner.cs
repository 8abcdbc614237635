/*
 * Level-complete dialog that shows stars and the final screenshot. shareScreenshot logs an
 * analytics event, reads 512×512 pixels of GameSystem.lastScreenshot into a PNG in persistent
 * storage and hands the file to NativeShare. resumeGame restarts and dismisses without
 * cancelAction, while back or exit goes to the menu.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class DialogWinner : DialogExitImplementation, MonoDialog {
	public StarsUI starsUI;
	public GameObject soundObject;
	public RawImage imageWithScreenshot;
	public NativeShare nativeShare;

	public void setupDialog(int stars, RenderTexture screenshot){
		starsUI.setupStars (stars);
		imageWithScreenshot.texture = screenshot;
	}

	void Start(){
		if (PrefsHelper.isSound ()) {
			soundObject.SetActive (true);
		}
	}

	public void shareScreenshot(){
		FirebaseAnalytics.LogEvent ("GAME_SHARE", "MAP_" + SceneParams.currentMap.mapID, 1);
		// ReadPixels copies from RenderTexture.active, so the screenshot must be made active
		// first.
		RenderTexture.active = GameSystem.instance.lastScreenshot;
		Texture2D image = new Texture2D (512, 512, TextureFormat.RGB24, false);
		image.ReadPixels (new Rect (0, 0, 512, 512), 0, 0);
		byte[] b = image.EncodeToPNG ();
		// The encoded bytes are kept, so the texture can be freed before the file is written.
		Destroy (image);
		string dirpath = Path.Combine (Application.persistentDataPath, "JustTurnRigh.png");
		File.WriteAllBytes (dirpath, b);
		nativeShare.Share("I've just finished Level "+SceneParams.playMapId+" in JustTurnRight @telvidex \n"
			+"Play the game on your mobile too! http://telvidex.com/justturnright.html", dirpath, "http://telvidex.com/justturnright.html", string.Empty);
	}		

	public void resumeGame(){
		GameSystem.instance.RestartGame ();
		DialogManager.instance.dissmisDialog ();
	}

	void MonoDialog.cancelAction(){
		ButtonGoToMenu.goToMenu ();
	}
}
