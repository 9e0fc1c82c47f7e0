// Stand-in for the Facebook SDK for Unity (IOSFacebook): not the iOS SDK nor the service, a plain
// sign-in service kept in memory (static, like the service outlives the app) that answers each call
// from what the callers sent: one user, the scopes granted at login, the scores posted to it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;

namespace Facebook
{
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
		// The stand-in service's one user.
		public const string StandInUserId = "100001";
		public const string StandInUserName = "Taro Yamada";
		static readonly Dictionary<string, string> users = new Dictionary<string, string> { { StandInUserId, StandInUserName } };
		static readonly HashSet<string> granted = new HashSet<string>(); // kept by the service across logouts
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static string sessionUser; // null while logged out
		static long nextId = 1;

		public string UserId { get { return sessionUser ?? ""; } }
		public bool IsLoggedIn { get { return sessionUser != null; } }

		/// <summary>
		/// Calls back at once, with none of the native SDK's setup behind it.
		/// </summary>
		public void Init(InitDelegate onInitComplete)
		{
			Console.WriteLine("[Facebook] Init app " + FB.AppId);
			if (onInitComplete != null) onInitComplete();
		}

		static bool Offline { get { return Application.internetReachability == NetworkReachability.NotReachable; } }

		// Writes the call's one console line, then calls back.
		static void Answer(string call, FacebookDelegate callback, FBResult result)
		{
			Console.WriteLine("[Facebook] " + call + " -> " + (result.Error != null ? "error: " + result.Error : result.Texture != null ? "picture" : result.Text));
			if (callback != null) callback(result);
		}

		static FBResult Fail(string error) { return new FBResult("", error); }
		static FBResult Ok(object json) { return new FBResult(Json.Serialize(json)); }

		/// <summary>
		/// Every requested scope is granted at once, with no dialog and no way to decline, unlike
		/// the SDK, which shows the login dialog; only an unreachable network makes it fail.
		/// </summary>
		public void Login(string scope, FacebookDelegate callback)
		{
			if (Offline) { Answer("Login " + scope, callback, Fail("The Internet connection appears to be offline.")); return; }
			sessionUser = StandInUserId;
			granted.Add("basic_info");
			foreach (var s in (scope ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0)) granted.Add(s);
			Answer("Login " + scope, callback, Ok(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", sessionUser }, { "access_token", "token-" + sessionUser } }));
		}

		public void Logout() { Console.WriteLine("[Facebook] Logout"); sessionUser = null; }

		// Resolves "me" and checks that the id is a user of the service.
		static string User(string id) { id = id == "me" ? sessionUser : id; return id != null && users.ContainsKey(id) ? id : null; }

		static Dictionary<string, object> UserJson(string id) { return new Dictionary<string, object> { { "id", id }, { "name", users[id] } }; }

		public void API(string query, HttpMethod method, Dictionary<string, string> formData, FacebookDelegate callback)
		{
			Answer("API " + method + " " + query, callback, Request(query ?? "", method, formData ?? new Dictionary<string, string>()));
		}

		/// <summary>
		/// Answers from the in-memory state and sends nothing to the Graph API; it knows only the
		/// user, picture, permissions and scores edges, and any other path fails with #2500.
		/// </summary>
		static FBResult Request(string query, HttpMethod method, Dictionary<string, string> form)
		{
			if (Offline) return Fail("The Internet connection appears to be offline.");
			int q = query.IndexOf('?');
			var args = new Dictionary<string, string>();
			if (q >= 0)
				foreach (var pair in query.Substring(q + 1).Split('&')) {
					int eq = pair.IndexOf('=');
					if (eq > 0) args[pair.Substring(0, eq)] = pair.Substring(eq + 1);
				}
			var path = (q >= 0 ? query.Substring(0, q) : query).Trim('/').Split('/');
			string edge = path.Length > 1 ? path[1] : "";
			if (path.Length > 2 || path[0].Length == 0) return Fail("(#2500) Unknown path components: " + query);

			if (edge == "picture" && method == HttpMethod.GET) { // public: no session needed
				string pictured = path[0] == "me" ? sessionUser : path[0];
				if (pictured == null || !users.ContainsKey(pictured)) return Fail("(#803) Some of the aliases you requested do not exist: " + path[0]);
				int w, h;
				if (!args.ContainsKey("width") || !int.TryParse(args["width"], out w)) w = 50;
				if (!args.ContainsKey("height") || !int.TryParse(args["height"], out h)) h = 50;
				// The service would send the user's image, but this is only a new texture of the
				// asked size, 50 by 50 when width or height is missing or not a number.
				return new FBResult("") { Texture = new Texture2D(w, h) };
			}
			if (sessionUser == null) return Fail("(#104) An access token is required to request this resource.");
			bool app = path[0] == FB.AppId;
			string user = app ? null : User(path[0]);
			if (!app && user == null) return Fail("(#803) Some of the aliases you requested do not exist: " + path[0]);

			if (edge == "" && method == HttpMethod.GET && !app) return Ok(UserJson(user));
			if (edge == "permissions" && method == HttpMethod.GET && user == sessionUser) {
				var perms = new Dictionary<string, object> { { "installed", 1 } };
				foreach (var p in granted) perms[p] = 1;
				return Ok(new Dictionary<string, object> { { "data", new List<object> { perms } } });
			}
			if (edge == "scores") {
				if (method == HttpMethod.GET) {
					var data = scores.Where(s => app || s.Key == user).OrderByDescending(s => s.Value).Select(s => (object)new Dictionary<string, object> {
						{ "user", UserJson(s.Key) }, { "score", s.Value },
						{ "application", new Dictionary<string, object> { { "id", FB.AppId }, { "name", "MashiMashi" } } } }).ToList();
					return Ok(new Dictionary<string, object> { { "data", data } });
				}
				if (!granted.Contains("publish_actions")) return Fail("(#200) Requires extended permission: publish_actions");
				if (method == HttpMethod.POST && !app) {
					string text; long score;
					if (user != sessionUser) return Fail("(#200) The user hasn't authorized the application to perform this action");
					if (!form.TryGetValue("score", out text) || !long.TryParse(text, out score)) return Fail("(#100) score param is required");
					scores[user] = score;
					return new FBResult("true");
				}
				if (method == HttpMethod.DELETE) {
					if (app) scores.Clear(); else scores.Remove(user);
					return new FBResult("true");
				}
			}
			return Fail("(#2500) Unknown path components: " + method + " " + query);
		}

		// Dialogs: the user sends what the caller filled in; the stand-in user has no friends to pick.
		public void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
		{
			string call = "AppRequest " + title + ": " + message;
			if (Offline) { Answer(call, callback, Fail("The Internet connection appears to be offline.")); return; }
			if (sessionUser == null) { Answer(call, callback, Fail("(#104) An access token is required to send a request.")); return; }
			// No dialog is shown: the recipients are the given ids minus excludeIds, cut to
			// maxRecipients; filters and data are ignored.
			var recipients = (to ?? new string[0]).Where(id => excludeIds == null || !excludeIds.Contains(id)).Take(maxRecipients ?? int.MaxValue);
			Answer(call, callback, Ok(new Dictionary<string, object> { { "request", (nextId++).ToString() }, { "to", recipients.Cast<object>().ToList() } }));
		}

		public void FeedRequest(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
			string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
		{
			string call = "Feed " + link + " " + linkName;
			if (Offline) { Answer(call, callback, Fail("The Internet connection appears to be offline.")); return; }
			if (sessionUser == null) { Answer(call, callback, Fail("(#104) An access token is required to post on a feed.")); return; }
			string wall = string.IsNullOrEmpty(toId) ? sessionUser : toId;
			// No dialog is shown: the answer is a made-up post id, the wall's id and a running
			// counter, e.g. 100001_3.
			Answer(call, callback, Ok(new Dictionary<string, object> { { "id", wall + "_" + (nextId++) } }));
		}
	}
}
