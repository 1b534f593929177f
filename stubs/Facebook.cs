// Stand-in for the Facebook SDK for Unity, a sign-in service that can't be had here: logging in
// succeeds as a local player, posted scores are kept in memory and come back when the scores are
// asked for, and a status post or an app request is printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity {
	public enum HttpMethod { GET, POST }

	public interface IResult { IDictionary<string, object> ResultDictionary { get; } }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }

	class Result : IGraphResult, IAppRequestResult {
		public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object> ();
	}

	public delegate void FacebookDelegate<T> (T result) where T : IResult;

	public static class FB {
		static Dictionary<string, long> scores = new Dictionary<string, long> ();
		public static bool IsLoggedIn { get; private set; }

		public static void Init () { }
		public static void LogInWithPublishPermissions (IEnumerable<string> permissions = null) { IsLoggedIn = true; }
		public static void LogOut () { IsLoggedIn = false; }

		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) {
			var r = new Result ();
			if (method == HttpMethod.GET)
				r.ResultDictionary ["data"] = scores.Select (s => (object)new Dictionary<string, object> { { "score", s.Value }, { "user", new Dictionary<string, object> { { "name", s.Key } } } }).ToList ();
			else if (formData.ContainsKey ("score"))
				scores ["Player"] = long.Parse (formData ["score"]);
			else
				Debug.Log ("Facebook " + query + ": " + formData ["message"]);
			if (callback != null)
				callback (r);
		}

		public static void AppRequest (string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback) {
			Debug.Log ("Facebook app request: " + title + ": " + message);
			var r = new Result ();
			r.ResultDictionary ["request"] = "1";
			callback (r);
		}
	}
}
