// The start: it plays the engine's part. It builds the game's scene in code, as the Unity scene
// would hold it, runs frames, and takes taps from the commands typed on standard input (README).
using System.Linq;
using UnityEngine;

public static class Program
{
	static Camera uiCamera;
	static GameObject pressed;
	static SpringPanel spMenu, spScoreStar, spOver, spFaceBook, spGredit, spHelp, spInApp;
	static UIToggle uiChBox;

	/// <summary>
	/// Answers each line typed on standard input with a one-line status until input ends, so a
	/// script or a pipe can drive the game.
	/// </summary>
	static void Main ()
	{
		Begin ();
		string line;
		while ((line = System.Console.ReadLine ()) != null)
			System.Console.WriteLine (Do (line));
	}

	/// <summary>
	/// Engine.load is set before the load so that every later Application.LoadLevel, such as a
	/// retry that reloads the level, rebuilds the same scene through Build, which also resets the
	/// static panel fields. The first frame only carries out the reload and builds the scene; the
	/// second runs every Start and the first Update.
	/// </summary>
	public static void Begin ()
	{
		Engine.load = Build;
		Application.LoadLevel (0);
		Engine.Frame ();
		Engine.Frame ();
	}

	// Runs one command and answers with the state of the game.
	public static string Do (string line)
	{
		// The commands are "down x y", "up", "tap x y" (down then up), "click name" and "wait
		// seconds"; any other word changes nothing and only gets the status back.
		string[] w = line.Split (' ');
		if (w [0] == "down" || w [0] == "tap")
			Down (new Vector2 (float.Parse (w [1]), float.Parse (w [2])));
		if (w [0] == "click") {
			// The first object in scene order that has that name, is on screen and has a collider
			// wins, so of the two btBuy buttons only the one on the visible panel is found.
			GameObject g = Engine.scene.FirstOrDefault (o => o.name == w [1] && OnScreen (o.transform) && o.GetComponent<Collider> () != null);
			if (g == null)
				return "no " + w [1] + " on screen";
			// Turns the world position into a screen point relative to the UI camera, which
			// ScreenPointToRay adds back; a button at world (−400, 9700) gives the point (−400,
			// −300).
			Vector3 p = g.transform.position - uiCamera.transform.position;
			Down (new Vector2 (p.x, p.y));
		}
		if (w [0] == "up" || w [0] == "tap" || w [0] == "click") {
			// Every active object hears the finger go up first; only then does the object hit by
			// the last down get OnClick.
			Send ("OnFingerUp", new FingerUpEvent ());
			if (pressed != null)
				pressed.SendMessage ("OnClick");
			// A click acts 0.01 s later; a reload then starts in the frame after.
			Engine.Frame ();
			Engine.Frame ();
		}
		// A wait is counted in frames at 60 a second and truncated by the cast: "wait 0.5" runs 30
		// frames, "wait 1.6" runs 96.
		for (int i = w [0] == "wait" ? (int)(float.Parse (w [1]) * 60) : 0; i > 0; i--)
			Engine.Frame ();
		Transform player = GameObject.Find ("Player").transform;
		// The status is built after the command has run. GameObject.Find only sees active objects,
		// so each object named here must be active or this line throws. Panels are listed in scene
		// order, other on-screen labels are joined with newlines flattened so the answer stays on
		// one line, and "game over" is added once PlayerController._isGameOver is set.
		return "score " + Text ("lblScore") + " best " + Text ("lblBest") + " medal " + GameObject.Find ("spMedical").GetComponent<UISprite> ().spriteName
			+ " panels " + string.Join (",", Engine.scene.Where (g => g.GetComponent<SpringPanel> () != null && OnScreen (g.transform)).Select (g => g.name))
			+ " texts " + string.Join (" | ", Engine.scene.Where (g => g.GetComponent<UILabel> () != null && OnScreen (g.transform) && g.name != "lblScore" && g.name != "lblBest").Select (g => g.GetComponent<UILabel> ().text.Replace ("\n", " ")))
			+ " runner " + player.position.x.ToString ("0.00") + " " + player.position.y.ToString ("0.00")
			+ " camera " + GameObject.Find ("Main Camera").transform.position.x.ToString ("0.00") + " background " + GameObject.Find ("Background").GetComponent<SpriteRenderer> ().sprite.name + (PlayerController._isGameOver ? " game over" : "");
	}

	static string Text (string label)
	{
		return GameObject.Find (label).GetComponent<UILabel> ().text;
	}

	/// <summary>
	/// Panels parked 1000 or 1500 units from the UI camera fall outside the 500-unit square and
	/// count as hidden; spScoreStar, parked at x 183, counts as shown.
	/// </summary>
	static bool OnScreen (Transform t)
	{
		Vector3 p = t.position - uiCamera.transform.position;
		return t.gameObject.activeInHierarchy && System.Math.Abs (p.x) < 500 && System.Math.Abs (p.y) < 500;
	}

	static void Down (Vector2 p)
	{
		RaycastHit hit;
		// pressed becomes null when the ray hits nothing, so a tap on empty space clicks nothing.
		pressed = Physics.Raycast (uiCamera.ScreenPointToRay (p), out hit) ? hit.collider.gameObject : null;
		Send ("OnFingerDown", new FingerDownEvent { Position = p });
		Engine.Frame ();
	}

	static void Send (string message, object value)
	{
		// The list is copied first because a handler may create or destroy objects, which would
		// change Engine.scene while it is being walked.
		foreach (GameObject g in Engine.scene.Where (g => g.activeInHierarchy).ToList ())
			g.SendMessage (message, value);
	}

	/// <summary>
	/// The position is local, so x and y are relative to the parent, or world coordinates when
	/// parent is null.
	/// </summary>
	static GameObject Make (string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	/// <summary>
	/// Trigger boxes only raise enter and exit messages; solid ones also stop the
	/// CharacterController.
	/// </summary>
	static GameObject Box (GameObject g, float w, float h, float d = 1, bool trigger = false)
	{
		Collider c = g.AddComponent<Collider> ();
		c.size = new Vector3 (w, h, d);
		c.isTrigger = trigger;
		return g;
	}

	/// <summary>
	/// These objects carry nothing but a name, which is what the log shows, as in "Play jump".
	/// </summary>
	static T[] Named<T> (params string[] names) where T : Object, new ()
	{
		return names.Select (n => new T { name = n }).ToArray ();
	}

	static SpringPanel Panel (string name, Transform ui, float x, float y)
	{
		SpringPanel sp = Make (name, ui, x, y).AddComponent<SpringPanel> ();
		// Disabled so the panel stays parked until a script sets its target and enables it.
		sp.enabled = false;
		return sp;
	}

	static T Widget<T> (string name, SpringPanel panel, float x, float y) where T : Component, new ()
	{
		// A z of −1 puts a widget's box front at −1.5, ahead of its panel's box front at −0.5, so
		// a ray hits the button before the panel behind it.
		return Make (name, panel.transform, x, y, -1).AddComponent<T> ();
	}

	// Each button is named after its EventButton method; they stand in a row at the panel's foot.
	static GameObject[] Buttons (SpringPanel panel, params string[] names)
	{
		return names.Select ((n, i) => {
			EventButton e = Widget<EventButton> (n, panel, -400 + 100 * i, -300);
			// These fields are copied when the button is made, so every panel and uiChBox must
			// already exist; Build creates them first.
			e.spOver = spOver; e.spFaceBook = spFaceBook; e.spMenu = spMenu; e.spScoreStar = spScoreStar;
			e.spGredit = spGredit; e.spHelp = spHelp; e.spInApp = spInApp; e.uichBox = uiChBox;
			return Box (e.gameObject, 80, 80);
		}).ToArray ();
	}

	static void Build ()
	{
		// The UI, apart from the world under its own camera; panels wait off screen.
		uiCamera = Make ("UI Camera", null, 0, 10000, -1000).AddComponent<Camera> ();
		// With the UI camera at z −1000, each ray starts in front of every box in the scene.
		Transform ui = Make ("UI Root", null, 0, 10000).transform;
		spMenu = Panel ("spMenu", ui, 0, 1500);
		spScoreStar = Panel ("spScoreStar", ui, 183, 1500);
		spOver = Panel ("spOver", ui, 0, 1500);
		spFaceBook = Panel ("PanelFackBook", ui, 0, -1500);
		spGredit = Panel ("spGredit", ui, 1000, 0);
		spHelp = Panel ("spHelp", ui, 1000, 0);
		spInApp = Panel ("spInApp", ui, 1000, 0);
		// This 1000 by 1000 box on spOver catches taps anywhere over the game-over view.
		Box (spOver.gameObject, 1000, 1000);
		Box (spInApp.gameObject, 400, 300).AddComponent<InAppPurchase> ();
		uiChBox = Widget<UIToggle> ("uiChBox", spMenu, -200, -200);
		// The order of names fixes the indices used below: menu [8] and over [4] are the two btBuy
		// buttons, over [5] is btReplay.
		GameObject[] menu = Buttons (spMenu, "btHelp", "btI", "btOffOn", "btEveryPlay", "btRate", "btF", "btFaceBook", "btLanguage", "btBuy");
		GameObject[] over = Buttons (spOver, "btReTry", "btHome", "btFaceBookGameOver", "btBrag", "btBuy", "btReplay");
		Buttons (spFaceBook, "btPlay", "btHome", "BtnLogout", "btInvite");
		spFaceBook.gameObject.AddComponent<FacebookFlippy> ().lblScores = Widget<UILabel> ("lblScores", spFaceBook, 0, 0);
		LanguageManager lm = Make ("LanguageManager", ui, 0, 0).AddComponent<LanguageManager> ();
		// Labels and texts are matched by index, so all three arrays must keep the same order and
		// length.
		lm.labels = new[] { Widget<UILabel> ("lblTap", spMenu, 0, 0), Widget<UILabel> ("lblBestTitle", spOver, 0, 100) };
		lm.textEN = new[] { "Tap to play", "Best" };
		lm.textKH = new[] { "ប៉ះដើម្បីលេង", "ល្អបំផុត" };

		// The runner, with its body, and the camera that follows it.
		GameObject player = Make ("Player", null, 0, 0.5f);
		// The runner's centre at y 0.5 with height 1 puts its feet at 0, on the tile tops at about
		// −0.2652 + 0.265 ≈ 0.
		player.AddComponent<CharacterController> ().size = new Vector3 (0.5f, 1, 0.5f);
		player.AddComponent<Animator> ();
		player.AddComponent<AudioSource> ();
		PlayerController pc = player.AddComponent<PlayerController> ();
		pc.walkSpeed = 6;
		pc.jum2Speed = 2;
		pc._camera = uiCamera.transform;
		pc.adc = Named<AudioClip> ("jump");
		pc.spMenu = spMenu; pc.spScoreStar = spScoreStar; pc.spGredit = spGredit; pc.spHelp = spHelp; pc.spInApp = spInApp;
		pc.btBuy = menu [8];
		pc.btBuyGameOver = over [4];
		GameObject music = Make ("AdsBg", null, 0, 0);
		music.AddComponent<AudioSource> ();
		music.AddComponent<BgSound> ().adc = Named<AudioClip> ("music1", "music2", "music3");
		// A trigger child of Player, so it moves with the runner and meets items and enemies while
		// the solid controller meets floor and ceiling.
		BodyPlayer bp = Box (Make ("Body", player.transform, 0, 0), 0.5f, 1, 0.5f, true).AddComponent<BodyPlayer> ();
		bp.gameObject.AddComponent<AudioSource> ();
		bp.adc = Named<AudioClip> ("die", "pickup");
		bp.lblScore = Widget<UILabel> ("lblScore", spScoreStar, 0, 0);
		bp.lblyourScore = Widget<UILabel> ("lblyourScore", spOver, 0, 200);
		bp.lblBest = Widget<UILabel> ("lblBest", spOver, 100, 100);
		bp.spMedical = Widget<UISprite> ("spMedical", spOver, -200, 100);
		bp.spNew = Widget<UISprite> ("spNew", spOver, 200, 100);
		bp.spOver = spOver;
		bp.uiChBox = uiChBox;
		bp.uichBox2 = Widget<UIToggle> ("uichBox2", spOver, -200, -200);
		bp.uimVdo = over [5];
		bp.uiSprRepaly = over [5].AddComponent<UISprite> ();
		bp.Bomb = Make ("Bomb", null, 0, -100).transform;
		bp.AdsBg = music.transform;
		// The camera starts 1.5 ahead of the runner; its box is 60 deep so that it reaches the
		// background layers at z 3 to 25.
		GameObject cam = Box (Make ("Main Camera", null, 1.5f, 1), 20, 20, 60, true);
		cam.AddComponent<Camera> ();
		CameraMove cm = cam.AddComponent<CameraMove> ();
		cm.target = player.transform;
		cm.smooth = 0.01f;
		Destroyer de = cam.AddComponent<Destroyer> ();
		// These markers are children of the camera, so they keep their offsets ahead of it as it
		// moves.
		de.TagFloor = Make ("TagFloor", cam.transform, 19.75f, 0).transform;
		de.bgTag = Make ("bgTag", cam.transform, 25, 0).transform;
		de.bg1Tag = Make ("bg1Tag", cam.transform, 15, 0).transform;
		de.Bg2Tag = Make ("Bg2Tag", cam.transform, 28, 0).transform;

		// The level: a row of floor tiles, each holding two items on the path and one to jump for,
		// two of them an enemy; a ceiling over the path; three background layers.
		for (int i = 0; i < 10; i++) {
			// Tiles 3.5 wide at x = 3.5 (i − 1) make one unbroken floor from −5.25 to 29.75;
			// Floor0 sits at −3.5 and Floor9 at 28.
			GameObject tile = Box (Make ("Floor" + i, null, 3.5f * (i - 1), -0.2652323f), 3.5f, 0.53f);
			tile.tag = "tagFloor";
			tile.AddComponent<FlooreFactory> ();
			// The side items sit at height 0.9 in the runner's path; the middle one at 2.5 needs a
			// jump.
			foreach (float x in new[] { -0.8f, 0, 0.8f })
				Box (Make ("Item", tile.transform, x, x == 0 ? 2.5f : 0.9f), 0.3f, 0.3f, 1, true).tag = "tagItem";
			// Enemies stand at the centre of Floor7 and Floor9, world x 21 and 28.
			if (i == 7 || i == 9)
				Box (Make ("Enemy", tile.transform, 0, 0.9f), 0.3f, 0.3f, 1, true).tag = "tagEnemy";
		}
		// The ceiling spans x 2.5 to 5.5 with its underside at 2.45 − 0.25 = 2.2.
		Box (Make ("Ceiling", null, 4, 2.45f), 3, 0.5f);
		GameObject bg = Box (Make ("Background", null, 0, 0, 25), 20, 10);
		bg.tag = "tagBG";
		bg.AddComponent<SpriteRenderer> ();
		bg.AddComponent<BackGround> ().sp = Named<Sprite> ("day", "night");
		Box (Make ("Background1", null, 5, 0.5322464f, 20), 20, 10).tag = "tagBG1";
		Box (Make ("Background2", null, 2, -3.535167f, 3), 20, 2).tag = "tagBG2";
	}
}
