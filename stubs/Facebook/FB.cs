// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init, login of the local player, logout,
// graph calls for the player's friends and names, app requests and link shares, answered from what
// it is given: the player and friends listed in facebook.txt beside it (or the file FACEBOOK_DATA
// names). A login lasts until logout, across runs, like the SDK's cached token. Results arrive on
// the next frame, as the SDK's callbacks do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}
	public interface IShareResult : IResult { string PostId { get; } }

	class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public AccessToken AccessToken { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
		public string PostId { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		/// <summary>The token a person of the local data logs in with.</summary>
		public static string TokenOf(string userId) { return "local-token-" + userId; }

		internal AccessToken(string userId, IEnumerable<string> permissions)
		{
			UserId = userId;
			TokenString = TokenOf(userId);
			Permissions = permissions.ToList();
		}
	}

	/// <summary>A person of the local Facebook data: the player or a friend.</summary>
	public class FacebookUser
	{
		public string Id;
		public string Name;
	}

	public static class FB
	{
		static readonly List<Action> due = new List<Action>();
		static FacebookUser me;
		static List<FacebookUser> friends;
		static int requestCount;

		static FB()
		{
			Engine.OnReset(() => { due.Clear(); IsInitialized = false; AccessToken.CurrentAccessToken = null; me = null; friends = null; SentRequests.Clear(); });
		}

		/// <summary>The people of the local data: the player first, then the friends.</summary>
		public static IList<FacebookUser> Users
		{
			get
			{
				LoadData();
				return new[] { me }.Concat(friends).ToList();
			}
		}

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>App requests sent through this stand-in: (recipients, data), newest last.</summary>
		public static readonly List<KeyValuePair<string[], string>> SentRequests = new List<KeyValuePair<string[], string>>();

		static string SessionFile { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "facebook_session.txt"); } }

		static void Later(Action a)
		{
			if (due.Count == 0) Engine.EarlyUpdate += RunDue;
			due.Add(a);
		}

		static void RunDue()
		{
			Engine.EarlyUpdate -= RunDue;
			List<Action> now = due.ToList();
			due.Clear();
			foreach (Action a in now) a();
		}

		static void LoadData()
		{
			if (me != null) return;
			string file = Environment.GetEnvironmentVariable("FACEBOOK_DATA");
			if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "Facebook", "facebook.txt");
			friends = new List<FacebookUser>();
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				FacebookUser user = new FacebookUser { Id = parts[1], Name = parts.Length > 2 ? parts[2] : parts[1] };
				if (parts[0] == "me") me = user;
				else if (parts[0] == "friend") friends.Add(user);
			}
			if (me == null) throw new InvalidDataException(file + " names no 'me' line");
		}

		static FacebookUser FindUser(string id)
		{
			LoadData();
			if (id == "me" || id == me.Id) return me;
			return friends.FirstOrDefault(f => f.Id == id);
		}

		public static void Init(InitDelegate onInitComplete)
		{
			LoadData();
			Later(() =>
			{
				IsInitialized = true;
				string[] session = File.Exists(SessionFile) ? File.ReadAllLines(SessionFile) : new string[0];
				if (session.Length > 0 && session[0].Trim() == me.Id)
					AccessToken.CurrentAccessToken = new AccessToken(me.Id, session.Skip(1));
				if (onInitComplete != null) onInitComplete();
			});
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Later(() =>
			{
				Result r = new Result();
				if (!IsInitialized) r.Error = "FB.Init has not been called";
				else
				{
					AccessToken.CurrentAccessToken = new AccessToken(me.Id, permissions ?? new string[0]);
					File.WriteAllLines(SessionFile, new[] { me.Id }.Concat(AccessToken.CurrentAccessToken.Permissions));
					r.AccessToken = AccessToken.CurrentAccessToken;
					r.RawResult = "{\"user_id\":\"" + me.Id + "\",\"access_token\":\"" + r.AccessToken.TokenString + "\"}";
				}
				if (callback != null) callback(r);
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			if (File.Exists(SessionFile)) File.Delete(SessionFile);
		}

		/// <summary>Answers "me/friends" (the friends list) and "ID" or "me" (a person's id and name).</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Later(() =>
			{
				Result r = new Result();
				string path = query.Split('?')[0].Trim('/');
				if (!IsLoggedIn) r.Error = "not logged in";
				else if (path == "me/friends")
					r.RawResult = "{\"data\":[" + string.Join(",", friends.Select(Json)) + "]}";
				else
				{
					FacebookUser user = FindUser(path);
					if (user == null) r.Error = "unknown id " + path;
					else r.RawResult = Json(user);
				}
				if (callback != null) callback(r);
			});
		}

		static string Json(FacebookUser u)
		{
			return "{\"id\":\"" + u.Id + "\",\"name\":\"" + u.Name.Replace("\"", "\\\"") + "\"}";
		}

		/// <summary>Sends a request to the given friends (all friends when none are given).</summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Later(() =>
			{
				Result r = new Result();
				string[] recipients = (to ?? friends.Select(f => f.Id)).Where(id => FindUser(id) != null && id != me.Id).ToArray();
				if (!IsLoggedIn) r.Error = "not logged in";
				else if (recipients.Length == 0) r.Cancelled = true;
				else
				{
					requestCount++;
					r.RequestID = "request-" + requestCount;
					r.To = recipients;
					r.RawResult = "{\"request\":\"" + r.RequestID + "\",\"to\":[" + string.Join(",", recipients.Select(id => "\"" + id + "\"")) + "]}";
					SentRequests.Add(new KeyValuePair<string[], string>(recipients, data));
				}
				if (callback != null) callback(r);
			});
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Later(() =>
			{
				Result r = new Result();
				if (!IsLoggedIn) r.Error = "not logged in";
				else r.PostId = me.Id + "_" + (++requestCount);
				if (callback != null) callback(r);
			});
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>JSON text to Dictionary&lt;string, object&gt; / List&lt;object&gt; / string / long / double / bool, handing on to Newtonsoft.Json.</summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { return Convert(Newtonsoft.Json.Linq.JToken.Parse(json)); }
			catch (Newtonsoft.Json.JsonException) { return null; }
		}

		static object Convert(Newtonsoft.Json.Linq.JToken t)
		{
			switch (t.Type)
			{
				case Newtonsoft.Json.Linq.JTokenType.Object:
					return ((Newtonsoft.Json.Linq.JObject)t).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
				case Newtonsoft.Json.Linq.JTokenType.Array:
					return t.Select(Convert).ToList();
				case Newtonsoft.Json.Linq.JTokenType.Null:
					return null;
				default:
					return ((Newtonsoft.Json.Linq.JValue)t).Value;
			}
		}
	}
}
