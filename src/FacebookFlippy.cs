using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

/// <summary>
/// The Facebook view's logic, on PanelFackBook: log in and out, post a best score or a status, and
/// list the scores that come back on lblScores.
/// </summary>
public class FacebookFlippy : MonoBehaviour
{
	public static FacebookFlippy instance;
	public UILabel lblScores;

	void Start ()
	{
		instance = this;
		FB.Init ();
	}

	public void Login ()
	{
		FB.LogInWithPublishPermissions (new List<string> { "publish_actions" });
	}

	public void LogOut ()
	{
		FB.LogOut ();
	}

	public void PostScore (float score)
	{
		if (FB.IsLoggedIn)
			FB.API ("/me/scores", HttpMethod.POST, null, new Dictionary<string, string> { { "score", "" + (int)score } });
	}

	public void PostStatus (float score)
	{
		FB.API ("/me/feed", HttpMethod.POST, null, new Dictionary<string, string> { { "message", "I scored " + score + "!" } });
	}

	public void GetFriendScore ()
	{
		FB.API ("/app/scores?fields=score,user", HttpMethod.GET, OnFriendScore);
	}

	void OnFriendScore (IGraphResult result)
	{
		string s = "";
		foreach (Dictionary<string, object> d in (List<object>)result.ResultDictionary ["data"])
			s += ((Dictionary<string, object>)d ["user"]) ["name"] + " " + d ["score"] + "\n";
		lblScores.text = s;
	}
}
