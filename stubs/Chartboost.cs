// Stand-in for the Chartboost ad service: it never has an ad open, so it never takes Back.
namespace ChartboostSDK {
	public static class CBExternal {
		public static bool onBackPressed() { return false; }
	}
}
