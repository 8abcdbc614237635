// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No ad is shown: an ad is always
// ready and Show reports it watched to the end, unless a test sets result to Skipped or Failed.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions options) {
			Console.WriteLine("ad " + placementId + ": " + result);
			options.resultCallback(result);
		}
	}
}
