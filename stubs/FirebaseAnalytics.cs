// Stand-in for the Firebase Analytics service: an event is printed, not sent.
using System;

namespace Firebase.Analytics {
	public static class FirebaseAnalytics {
		public static void LogEvent(string name, string parameterName, long parameterValue) {
			Console.WriteLine("analytics: " + name + " " + parameterName + " " + parameterValue);
		}
	}
}
