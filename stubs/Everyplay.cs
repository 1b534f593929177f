// Stand-in for the Everyplay game-recording SDK, which can't be had here: it keeps whether it is
// recording and prints each call.
public static class Everyplay {
	static bool recording;
	static void Log (string call) { UnityEngine.Debug.Log ("Everyplay." + call); }

	public static bool IsRecording () { return recording; }
	public static void StartRecording () { recording = true; Log ("StartRecording"); }
	public static void StopRecording () { recording = false; Log ("StopRecording"); }
	public static void PlayLastRecording () { Log ("PlayLastRecording"); }
	public static void ShowWithPath (string path) { Log ("ShowWithPath " + path); }
	public static void SetMetadata (string key, object value) { Log ("SetMetadata " + key + " " + value); }
	public static void SetMaxRecordingMinutesLength (int minutes) { Log ("SetMaxRecordingMinutesLength " + minutes); }
	public static void SetDisableSingleCoreDevices (bool value) { Log ("SetDisableSingleCoreDevices " + value); }
	public static void SetLowMemoryDevice (bool value) { Log ("SetLowMemoryDevice " + value); }
}
