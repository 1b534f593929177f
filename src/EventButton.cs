/*
 * Routes NGUI clicks to handlers by object name: each button's OnClick invokes the private method
 * whose name matches its GameObject. The handlers slide SpringPanel overlays by enabling the
 * spring and giving it a new target. They record which overlay is open in static flags on
 * PlayerController. Facebook actions go through the FacebookFlippy component found in Start.
 * Restart, home after game over, and logout instead reload scene 0; the static flags set
 * beforehand carry over into the reloaded scene.
 */
using UnityEngine;
using Facebook.Unity;


public class EventButton : MonoBehaviour {
	public SpringPanel spOver;
	public SpringPanel spFaceBook;
	public SpringPanel spMenu;
	public SpringPanel spScoreStar;
	public SpringPanel spGredit;
	public SpringPanel spHelp;
	public SpringPanel spInApp;
	public UIToggle uichBox;
	/// <summary>
	/// Resolved in Start from the scene object "PanelFackBook"; every Facebook handler here calls
	/// through it.
	/// </summary>
	private FacebookFlippy fbf;
	public UILabel postingStatus;
	public Transform panel;
	public GameObject SprBlck;
	// Use this for initialization
	void Start () {
		fbf = GameObject.Find("PanelFackBook").GetComponent<FacebookFlippy>();
	}
	void OnClick(){
		// The method name is taken from this GameObject's name, so a button object and its handler
		// must be named identically; the 0.01 second delay runs the handler on a later frame
		// rather than inside the click.
		Invoke(gameObject.name, 0.01f);
		
	}

	void btF(){
		fbf.Login();
		
	}
	void btHelp()
	{
		// Before Help slides in, an open Credits or Buy panel is sent off to x = -1500 and its
		// flag cleared, so at most one of the three overlays stays on screen.
		if(PlayerController.isCredited){
			spGredit.enabled = true;
			spGredit.target = new Vector3(-1500, 0, -101);
			PlayerController.isCredited = false;
		}
		if(PlayerController.isBuy){
			spInApp.enabled = true;
			spInApp.target = new Vector3(-1500, 0, -101);
			PlayerController.isBuy = false;
		}
		PlayerController.isHelp = true;
		// Snapping to x = 1000 first makes Help spring in from the right every time, wherever it
		// last rested.
		spHelp.transform.localPosition = new Vector3(1000, 0, -101);
		spHelp.enabled = true;
		spHelp.target = new Vector3(0, 0, -101);

	}
	void btI(){
		if(PlayerController.isHelp){
			spHelp.enabled = true;
			spHelp.target = new Vector3(-1500, 0, -101);
			PlayerController.isHelp = false;
		}
		if(PlayerController.isBuy){
			spInApp.enabled = true;
			spInApp.target = new Vector3(-1500, 0, -101);
			PlayerController.isBuy = false;
		}
		PlayerController.isCredited = true;
		spGredit.transform.localPosition = new Vector3(1000, 0, -101);
		spGredit.enabled = true;
		spGredit.target = new Vector3(0, 0, -101);
	}
	void btReTry(){
		// Application.LoadLevel finishes loading on a later frame, so the static resets and
		// recording setup below still run; static fields survive the reload.
		Application.LoadLevel (0);
		
		BodyPlayer.isDead = false;
		
		
		// With recording switched on, any running recording is stopped and a fresh one started
		// with a one-minute cap.
		if(PlayerController.isOffOn)
		{
			Everyplay.SetDisableSingleCoreDevices(false);
			Everyplay.SetLowMemoryDevice(true);
			if(Everyplay.IsRecording()) Everyplay.StopRecording();
			Everyplay.SetMaxRecordingMinutesLength(1);
			Everyplay.StartRecording();
		}else
			Everyplay.SetDisableSingleCoreDevices(true);
	}
	void btRate(){
		Application.OpenURL("itms-apps://itunes.apple.com/us/app/ninja-impossible-kh/id892740326?ls=1&mt=8");
	}
	void btFaceBook(){
		
		// When logged in, friend scores are fetched, open overlays are pushed up to y = 1500, and
		// the Facebook panel replaces the menu; when logged out, only a login is started.
		if(FB.IsLoggedIn) {
			fbf.GetFriendScore();
			
			if(PlayerController.isCredited){
				spGredit.enabled = true;
				spGredit.target = new Vector3(0, 1500, -101);
				PlayerController.isCredited = false;
			}
			if(PlayerController.isHelp){
				spHelp.enabled = true;
				spHelp.target = new Vector3(0, 1500, -101);
				PlayerController.isHelp = false;
			}
			if(PlayerController.isBuy){
				spInApp.enabled = true;
				spInApp.target = new Vector3(0, 1500, -101);
				PlayerController.isBuy = false;
			}
			PlayerController._isCurentFaceBook = true;
			spFaceBook.enabled = true;
			spFaceBook.target = new Vector3(0, 0, 0);
			spMenu.enabled = true;
			spMenu.target = new Vector3(0, 1500, 0);
		}else
		{
			PlayerController._isCurentFaceBook = false;
			fbf.Login();
		}
		
		
	}
	void btFaceBookGameOver(){
		
		if(FB.IsLoggedIn) {
			spFaceBook.enabled = true;
			spFaceBook.target = new Vector3(0, 0, -100);
			spOver.enabled = true;
			spOver.target = new Vector3(0, 1000, 0);
			fbf.GetFriendScore();
		}else
		{
			fbf.Login();
		}
	}
	void btPlay(){
		BodyPlayer.isDead = false;

		// After a game over the scene is reloaded with _isStartPlay already true so play begins at
		// once; otherwise the score panel springs in and the Facebook panel drops away without a
		// reload.
		if(PlayerController._isGameOver){
			PlayerController._isStartPlay = true;
			Application.LoadLevel(0);
		}
		else
		{
			PlayerController._isStartPlay = true;
			spScoreStar.enabled = true;
			spScoreStar.target = new Vector3(183, 0, 0);
			spFaceBook.enabled = true;
			spFaceBook.target = new Vector3(0, -1500, 0);
		}
	}
	void btBrag(){
		
		if(FB.IsLoggedIn) {
			fbf.PostStatus(BodyPlayer._score);
		}
		else
		{
			fbf.Login();
		}
	}
	void btHome(){
		BodyPlayer.isDead = false;

		if(!PlayerController._isGameOver)
		{
			PlayerController._isCurentFaceBook = false;
			spMenu.enabled = true;
			spMenu.target = new Vector3(0, 0, -100);
			spFaceBook.enabled = true;
			spFaceBook.target = new Vector3(0, -1500, 0);
		}else{
			PlayerController._isStartPlay = false;
			PlayerController._isCurentFaceBook = false;
			Application.LoadLevel(0);
		}
	}
	/// <summary>
	/// Clears the start and Facebook flags before reloading, so the new scene opens in its menu
	/// state.
	/// </summary>
	void BtnLogout() {
		fbf.LogOut();
		BodyPlayer.isDead = false;

		PlayerController._isStartPlay = false;
		PlayerController._isCurentFaceBook = false;
		Application.LoadLevel(0);
	} 
	void btOffOn() {
		// The new setting is stored as 1 or 0 under "isOffOn" and mirrored on the checkbox.
		PlayerController.isOffOn = !PlayerController.isOffOn;
		if(PlayerController.isOffOn)
		{
			PlayerPrefs.SetInt("isOffOn", 1);
			uichBox.value=true;
		}else 
		{
			PlayerPrefs.SetInt("isOffOn", 0);
			uichBox.value=false;
		}
		Debug.Log("Checked "+uichBox.value);
	} 
	void btInvite() {
		if(FB.IsLoggedIn) {
			FB.AppRequest(
				"Come and play Inja Impossible with me!",
				null,
				null,
				null,
				null,
				"App Request",
				"Yak Aww",
				appRequestCallBack);
		}

	}
	void appRequestCallBack(IAppRequestResult result) {
		Debug.Log("appRequestCallback");
		// Only the "cancelled" and "request" keys are looked up; neither case triggers any further
		// action.
		if(result != null) {
			var resultDict = result.ResultDictionary;
			object obj=0;
			if(resultDict.TryGetValue("cancelled", out obj)) { }
			else if(resultDict.TryGetValue("request", out obj)) { }	
		}
	}
	void btEveryPlay(){
		Everyplay.ShowWithPath("/feed/game");
	}
	void btReplay(){
		if(Everyplay.IsRecording()) Everyplay.StopRecording();
		Everyplay.PlayLastRecording();
	}
	void btLanguage(){
		// A stored EN switches to KH; any other value, including none, switches to EN.
		if(PlayerPrefs.GetString ("Language") == "EN")
		{
			LanguageManager.instance.SwitchLanguage("KH");
		}
		else
		{
			LanguageManager.instance.SwitchLanguage("EN");
		}
	}
	void btBuy(){
		InAppPurchase.instance.OnPurchaseClicked();
	}
}
