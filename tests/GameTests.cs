/*
 * Plays the game end to end under xUnit. The constructor resets the static state that survives a
 * scene rebuild, along with the state of the ad, store, recording and login services, sends
 * standard output into a log, and builds the scene with Program.Begin. Each test then types
 * commands through Program.Do and checks the status line, scene objects, PlayerPrefs and log
 * lines. All of this state is static, so the assembly attribute runs the tests one at a time.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the game as `dotnet run` does and plays it through typed commands.
public class GameTests
{
	/// <summary>
	/// Gathers every Debug.Log line, for example "Play jump" or "Everyplay.StartRecording", so the
	/// tests can search for them.
	/// </summary>
	StringWriter log = new StringWriter ();

	public GameTests ()
	{
		// xUnit makes a new instance for each test, but static fields and PlayerPrefs keep their
		// values, so they are cleared here before the scene is built.
		PlayerPrefs.DeleteAll ();
		PlayerController._isStartPlay = false;
		PlayerController.adsCount = 0;
		BodyPlayer.isDead = false;
		FB.LogOut ();
		Everyplay.StopRecording ();
		AppStore.paid = false;
		// Output is redirected before Begin so that lines printed in Start, such as the first
		// music clip, are caught.
		System.Console.SetOut (log);
		Program.Begin ();
	}

	/// <summary>
	/// Only the status of the last command is returned.
	/// </summary>
	static string Do (params string[] commands)
	{
		string status = null;
		foreach (string c in commands)
			status = Program.Do (c);
		return status;
	}
	/// <summary>
	/// Takes the comma-separated names between " panels " and " texts" in the status.
	/// </summary>
	static string[] Panels (string status) { return status.Split (" panels ") [1].Split (" texts") [0].Split (','); }
	static T Get<T> (string name) { return GameObject.Find (name).GetComponent<T> (); }
	static Vector3 Runner { get { return GameObject.Find ("Player").transform.position; } }
	/// <summary>
	/// Four seconds is 240 frames; at about 6 units a second the runner reaches the enemy on Floor7
	/// near x 21 in about 3.4 s, as EnemyEndsTheGame checks.
	/// </summary>
	const string Die = "wait 4";

	[Fact]
	public void LaunchSlidesTheMenuIn ()
	{
		// After 60 frames only the menu has slid within 500 units of the UI camera.
		Assert.Equal (new[] { "spMenu" }, Panels (Do ("wait 1")));
	}

	[Fact]
	public void RestartShowsTheScorePanelAndOwnedRemovalHidesBuyButtons ()
	{
		Assert.Equal (new[] { "spScoreStar", "spOver" }, Panels (Do ("tap 0 0", Die)));
		PlayerPrefs.SetString ("Admob", "Admob#");
		// The purchase is stored before the retry rebuilds the scene, and GameObject.Find returns
		// null for the inactive buy buttons.
		Assert.Equal (new[] { "spScoreStar" }, Panels (Do ("click btReTry", "wait 1")));
		Assert.Null (GameObject.Find ("btBuy"));
	}

	[Fact]
	public void TapStartsPlayButNotOnMenuControls ()
	{
		// Clicks on btOffOn and btHelp are hits on menu buttons, so play must not start.
		Assert.Contains ("spHelp", Panels (Do ("wait 1", "click btOffOn", "click btHelp", "wait 1")));
		Assert.False (PlayerController._isStartPlay);
		Assert.Equal (new[] { "spScoreStar" }, Panels (Do ("tap 0 0", "wait 1")));
		Assert.Contains ("Everyplay.StartRecording", log.ToString ());
	}

	[Fact]
	public void TapDoesNotStartWhileTheFacebookViewIsOpen ()
	{
		Do ("wait 1", "click btF", "click btFaceBook", "tap 0 0");
		Assert.False (PlayerController._isStartPlay);
	}

	[Fact]
	public void RunnerRunsJumpsHoversAndJumpsAThirdTime ()
	{
		Do ("tap 0 0", "wait 1");
		// One second at walkSpeed 6 from x 0 gives about 6, with a margin for the frames spent
		// starting.
		Assert.InRange (Runner.x, 6.1f, 6.5f);
		Do ("tap 0 0", "wait 0.2");
		// The jump trigger is logged just before the jump sound.
		Assert.Contains ("Animator trJum1\nPlay jump", log.ToString ());
		float y = Runner.y;
		// "down" holds the finger without lifting it, so the hover lasts through the wait.
		Do ("down 0 0", "wait 0.3");
		Assert.Contains ("trJum2", log.ToString ());
		Assert.True (Runner.y > y);
		y = Runner.y;
		Do ("up", "wait 0.3", "tap 0 0");
		Assert.True (Runner.y < y);
		Assert.Contains ("trJum3", log.ToString ());
	}

	[Fact]
	public void HoverEndsAfterTwoSecondsAndLandingClearsTheChain ()
	{
		Do ("tap 0 0", "wait 1.6", "tap 0 0", "wait 0.4", "down 0 0", "wait 2");
		float y = Runner.y;
		Do ("wait 0.6");
		Assert.True (Runner.y < y);
		Do ("up", "wait 1.5", "tap 0 0");
		// Splitting on "trJum1" gives one more piece than there are matches.
		Assert.Equal (2, log.ToString ().Split ("trJum1").Length - 1);
	}

	[Fact]
	public void CeilingDropsTheRunner ()
	{
		// The runner's top must stop under the ceiling's underside at 2.2, so its centre stays
		// below 2.2 − 0.5 = 1.7; 1.71 leaves room for rounding.
		Do ("tap 0 0", "wait 0.35", "tap 0 0", "wait 0.3");
		Assert.True (Runner.y < 1.71f);
	}

	[Fact]
	public void CameraFollowsAndBothStopAtGameOver ()
	{
		Do ("tap 0 0", "wait 2");
		Vector3 c = GameObject.Find ("Main Camera").transform.position;
		// The camera keeps the 1.5 offset it starts with and its height of 1.
		Assert.Equal (Runner.x + 1.5f, c.x, 0.1f);
		Assert.Equal (1, c.y);
		Do (Die);
		float x = Runner.x;
		Assert.Contains ("game over", Do ("wait 1"));
		Assert.Equal (x, Runner.x);
		Assert.Equal (x + 1.5f, GameObject.Find ("Main Camera").transform.position.x, 0.1f);
	}

	[Fact]
	public void BackgroundShowsDayOrNight ()
	{
		// The hour is read from the same clock the scene read when it was built.
		int h = System.DateTime.Now.Hour;
		Assert.Equal (h >= 6 && h <= 17 ? "day" : "night", Get<SpriteRenderer> ("Background").sprite.name);
	}

	[Fact]
	public void MusicPlaysOneOfTheClips ()
	{
		string clip = Get<AudioSource> ("AdsBg").clip.name;
		Assert.Contains (clip, new[] { "music1", "music2", "music3" });
		Assert.Contains ("Play " + clip, log.ToString ());
	}

	[Fact]
	public void ItemsScoreAndRaiseThePitch ()
	{
		Assert.StartsWith ("score 2 ", Do ("tap 0 0", "wait 0.5"));
		Assert.Equal ("2", Get<UILabel> ("lblyourScore").text);
		Assert.Equal (1.01f, Get<AudioSource> ("AdsBg").pitch, 3);
		Assert.Contains ("Play pickup", log.ToString ());
	}

	[Fact]
	public void ScoreAndPitchStopAtTheirCaps ()
	{
		// Set before play starts, so the first pickups meet the caps.
		BodyPlayer._score = 10000;
		Get<AudioSource> ("AdsBg").pitch = 1.5f;
		Assert.StartsWith ("score 10000 ", Do ("tap 0 0", "wait 0.5"));
		Assert.Equal (1.5f, Get<AudioSource> ("AdsBg").pitch);
	}

	[Fact]
	public void EnemyEndsTheGame ()
	{
		FB.LogInWithPublishPermissions ();
		string s = Do ("tap 0 0", "wait 3.4");
		// The bomb copy from Instantiate is in the scene at game over and gone a second later.
		Assert.Contains ("Bomb(Clone)", Engine.scene.Select (g => g.name));
		Assert.Contains ("game over", s);
		Assert.Equal (new[] { "spScoreStar", "spOver" }, Panels (Do ("wait 1")));
		Assert.DoesNotContain ("Bomb(Clone)", Engine.scene.Select (g => g.name));
		Assert.Contains ("Play die\nAnimator trDie", log.ToString ());
		Assert.Equal ("Medal_1Bronze", Get<UISprite> ("spMedical").spriteName);
		Assert.Equal (6, Get<UISprite> ("spNew").depth);
		// Twelve is the score picked up before reaching the enemy; it also becomes the stored
		// best.
		Assert.Equal ("12", Get<UILabel> ("lblBest").text);
		Assert.Equal (12, PlayerPrefs.GetFloat ("score"));
		Assert.Equal (1, PlayerPrefs.GetInt ("dead"));
		Assert.True (Get<AudioSource> ("AdsBg").volume <= 0.3f);
		Assert.Equal (0, GameObject.Find ("Player").transform.localScale.x);
		Do ("click btFaceBookGameOver");
		Assert.Contains ("Player 12", Get<UILabel> ("lblScores").text);
	}

	[Theory]
	[InlineData (9, "", 5)]
	[InlineData (10, "Medal_1Bronze", 5)]
	[InlineData (20, "Medal_2Silver", 5)]
	[InlineData (35, "Medal_3Gold", 5)]
	[InlineData (55, "Medal_4Platinum", 6)]
	public void MedalAndNewMarkFollowTheScore (float best, string medal, int depth)
	{
		// With a stored best of 54 and a death after 12 more points, the final score equals best:
		// for best 20 the score runs 8 + 12 = 20, the medal is Silver and lblBest shows 54. Only
		// 55 beats 54, which gives depth 6.
		PlayerPrefs.SetFloat ("score", 54);
		BodyPlayer._score = best - 12;
		Do ("tap 0 0", Die);
		Assert.Equal (medal, Get<UISprite> ("spMedical").spriteName);
		Assert.Equal (depth, Get<UISprite> ("spNew").depth);
		Assert.Equal (System.Math.Max (best, 54) + "", Get<UILabel> ("lblBest").text);
	}

	[Fact]
	public void EverySeventhDeathShowsAnAdUnlessRemoved ()
	{
		// With the count at 5, the first death shows no ad and the second does; once Admob is
		// stored, the third death adds no second one.
		PlayerController.adsCount = 5;
		Do ("tap 0 0", Die);
		Assert.DoesNotContain ("Advertisement shown", log.ToString ());
		Do ("click btReTry", Die);
		Assert.Contains ("Advertisement shown", log.ToString ());
		PlayerController.adsCount = 6;
		PlayerPrefs.SetString ("Admob", "Admob#");
		Do ("click btReTry", Die);
		Assert.Single (log.ToString ().Split ("Advertisement shown").Skip (1));
	}

	[Fact]
	public void RecordingStopsAfterDeathAndTheReplayButtonTurnsOn ()
	{
		// Right after death btReplay is not yet on screen, so the click answers with the miss.
		Assert.Equal ("no btReplay on screen", Do ("wait 1", "click btOffOn", "tap 0 0", Die, "click btReplay"));
		Do ("wait 2", "click btReplay");
		Assert.False (Everyplay.IsRecording ());
		Assert.Equal (6, Get<UISprite> ("btReplay").depth);
		Assert.Contains ("Everyplay.PlayLastRecording", log.ToString ());
	}

	[Fact]
	public void TilesComeRoundAgainWithTheirItems ()
	{
		Do ("tap 0 0", "wait 2.5");
		Transform tile = GameObject.Find ("Floor2").transform;
		// Floor2 has moved past Floor9 at x 28, and its items are all active again.
		Assert.True (tile.position.x > 30);
		Assert.True (tile.children.All (t => t.gameObject.activeSelf));
		Do (Die);
		Assert.True (GameObject.Find ("Background").transform.position.x > 20);
	}

	[Fact]
	public void HelpAndCreditsTakeTurns ()
	{
		Assert.Contains ("spHelp", Panels (Do ("wait 1", "click btHelp", "wait 1")));
		string[] on = Panels (Do ("click btI", "wait 1"));
		Assert.Contains ("spGredit", on);
		Assert.DoesNotContain ("spHelp", on);
		// The help panel is sent to x −1500 when the credits come in.
		Assert.Equal (-1500, GameObject.Find ("spHelp").transform.localPosition.x);
	}

	[Fact]
	public void PlayRetryAndHome ()
	{
		Assert.Equal (new[] { "spScoreStar" }, Panels (Do ("wait 1", "click btF", "click btFaceBook", "wait 1", "click btPlay", "wait 1")));
		Assert.Equal (new[] { "spScoreStar" }, Panels (Do (Die, "click btFaceBookGameOver", "wait 1", "click btPlay", "wait 1")));
		Assert.Equal (new[] { "spMenu" }, Panels (Do (Die, "click btHome", "wait 1")));
		Do ("click btFaceBook", "wait 1");
		Assert.Equal (new[] { "spMenu" }, Panels (Do ("click btHome", "wait 1")));
	}

	[Fact]
	public void RateOpensTheStore ()
	{
		Do ("wait 1", "click btRate");
		Assert.Contains ("OpenURL itms-apps://", log.ToString ());
	}

	[Fact]
	public void RecordingSettingIsStoredAndReadBack ()
	{
		Do ("wait 1", "click btOffOn", "click btEveryPlay");
		Assert.Equal (1, PlayerPrefs.GetInt ("isOffOn"));
		Assert.Contains ("Everyplay.ShowWithPath /feed/game", log.ToString ());
		Do ("click btOffOn");
		Assert.Equal (0, PlayerPrefs.GetInt ("isOffOn"));
		Assert.False (Get<UIToggle> ("uiChBox").value);
		Do ("click btOffOn", "tap 0 0", Die, "click btReTry", "wait 0.1");
		// The recording choice made before the retry is read back after the scene is rebuilt.
		Assert.True (Get<UIToggle> ("uiChBox").value && Get<UIToggle> ("uichBox2").isChecked && PlayerController.isOffOn);
		Assert.True (Everyplay.IsRecording ());
	}

	[Fact]
	public void LanguageSwitchesTheLabels ()
	{
		Assert.Equal ("Tap to play", Get<UILabel> ("lblTap").text);
		Do ("wait 1", "click btLanguage");
		Assert.Equal ("KH", PlayerPrefs.GetString ("Language"));
		Assert.Equal ("ប៉ះដើម្បីលេង", Get<UILabel> ("lblTap").text);
		Do ("click btLanguage");
		Assert.Equal ("Tap to play", Get<UILabel> ("lblTap").text);
	}

	[Fact]
	public void BuyingIsAnsweredUnpaidAndATapAfterGameOverClosesThePanel ()
	{
		Assert.Contains ("spInApp", Panels (Do ("wait 1", "click btBuy", "wait 1")));
		Assert.Equal ("", PlayerPrefs.GetString ("Admob"));
		Assert.False (PlayerController._isStartPlay);
		Do (Die, "click btBuy", "wait 1", "tap 0 0", "wait 1");
		Assert.True (PlayerController.isBuy);
		// A tap at y 400 from the UI camera's centre falls outside spInApp's 400 by 300 box.
		Assert.DoesNotContain ("spInApp", Panels (Do ("tap 0 400", "wait 1")));
	}

	[Fact]
	public void APaidPurchaseRemovesTheAds ()
	{
		AppStore.paid = true;
		Do ("wait 1", "click btBuy", "wait 1");
		Assert.Equal ("Admob#", PlayerPrefs.GetString ("Admob"));
	}

	[Fact]
	public void FacebookLogsInAndOut ()
	{
		Do ("wait 1", "click btFaceBook");
		Assert.True (FB.IsLoggedIn);
		Do ("click btFaceBook", "wait 1", "click BtnLogout", "wait 1");
		Assert.False (FB.IsLoggedIn);
		Assert.False (PlayerController._isStartPlay);
	}

	[Fact]
	public void FacebookShowsTheScoresAndSharesThem ()
	{
		Do ("wait 1", "click btInvite");
		// While logged out, an invite sends no app request.
		Assert.DoesNotContain ("app request", log.ToString ());
		Assert.Equal (new[] { "PanelFackBook" }, Panels (Do ("click btF", "click btHelp", "wait 0.5", "click btFaceBook", "wait 1")));
		Assert.False (PlayerController.isHelp);
		Do ("click btInvite", "click btPlay", Die, "click btBrag");
		Assert.Contains ("Facebook app request", log.ToString ());
		Assert.Contains ("Facebook /me/feed: I scored 12!", log.ToString ());
	}
}
