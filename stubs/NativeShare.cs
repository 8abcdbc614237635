// Stand-in for the native share plug-in: what would be shared is printed, with the image's size.
using System;
using System.IO;
using UnityEngine;

public class NativeShare : MonoBehaviour {
	public void Share(string body, string imagePath, string url, string subject) {
		if (!File.Exists(imagePath)) {
			Debug.LogError("share: no file " + imagePath);
			return;
		}
		Console.WriteLine("share: " + body + " | " + imagePath + " (" + new FileInfo(imagePath).Length + " bytes) | " + url);
	}
}
