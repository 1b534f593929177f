// Stand-in for the app store's billing service, which can't be had here: every purchase is answered
// unpaid. Only a test's own call may set paid.
public static class AppStore {
	public static bool paid;

	public static void Purchase (string product, System.Action<bool> answer) {
		UnityEngine.Debug.Log ("AppStore " + product + (paid ? " paid" : " unpaid"));
		answer (paid);
	}
}
