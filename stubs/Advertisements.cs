// Stand-in for Unity Ads, an ad service that can't be had here: an ad is always ready, and showing
// one prints that it is shown.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady () { return true; }
		public static void Show () { Debug.Log ("Advertisement shown"); }
	}
}
