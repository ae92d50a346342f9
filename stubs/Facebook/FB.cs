// Stand-in for the Facebook SDK for Unity (FB, FBResult), not the real product: the login dialog signs
// in as the person in FacebookStandIn.Account and the Graph API calls are answered from that session.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }

	internal FBResult(string error, string text)
	{
		Error = error;
		Text = text;
	}
}

public static class FB
{
	/// <summary>
	/// Only these six profile fields can come back, whatever a query asks for, while the real Graph
	/// API answers many other fields.
	/// </summary>
	static readonly string[] profileFields = { "id", "name", "first_name", "last_name", "gender", "link" };

	public static bool IsLoggedIn { get { return FacebookStandIn.session != null; } }
	public static string UserId { get { return FacebookStandIn.session == null ? null : FacebookStandIn.session.userId; } }
	public static string AccessToken { get { return FacebookStandIn.session == null ? null : FacebookStandIn.session.accessToken; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		// The callback runs at once and onHideUnity is never called here. The real SDK calls back
		// when its setup finishes and calls onHideUnity when Facebook's interface covers the game.
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// This has an empty body here, while the real SDK logs an app activation event with Facebook.
	/// </summary>
	public static void ActivateApp()
	{
	}

	// The login dialog: the person in FacebookStandIn.Account answers it, at once or after "dialogSeconds".
	public static void Login(string scope, FacebookDelegate callback)
	{
		Dictionary<string, object> account = Json.Deserialize(FacebookStandIn.Account) as Dictionary<string, object>;
		Action answer = delegate
		{
			FBResult result = LoginAnswer(account, scope);
			if (callback != null) callback(result);
		};
		float seconds = 0f;
		if (account != null && account.ContainsKey("dialogSeconds")) seconds = System.Convert.ToSingle(account["dialogSeconds"]);
		if (seconds > 0f) StandIn.After(seconds, answer);
		else answer();
	}

	static FBResult LoginAnswer(Dictionary<string, object> account, string scope)
	{
		bool cancel = account == null || !(account.ContainsKey("id") && account["id"] is string)
			|| (account.ContainsKey("cancel") && account["cancel"] is bool && (bool)account["cancel"]);
		if (cancel)
		{
			Dictionary<string, object> cancelled = SessionText();
			cancelled["cancelled"] = true;
			return new FBResult(null, Json.Serialize(cancelled));
		}
		FacebookStandIn.Session session = FacebookStandIn.session;
		if (session == null || session.userId != (string)account["id"])
		{
			session = new FacebookStandIn.Session(account);
			FacebookStandIn.session = session;
		}
		List<object> holds = account.ContainsKey("permissions") ? account["permissions"] as List<object> : null;
		foreach (string part in (scope ?? "").Split(','))
		{
			string permission = part.Trim();
			if (permission.Length == 0) continue;
			if (!session.asked.Contains(permission)) session.asked.Add(permission);
			if (holds != null && holds.Contains(permission)) session.granted.Add(permission);
			else session.granted.Remove(permission);
		}
		return new FBResult(null, Json.Serialize(SessionText()));
	}

	static Dictionary<string, object> SessionText()
	{
		Dictionary<string, object> text = new Dictionary<string, object>();
		text["is_logged_in"] = IsLoggedIn;
		text["user_id"] = UserId ?? "";
		text["access_token"] = AccessToken ?? "";
		return text;
	}

	public static void Logout()
	{
		FacebookStandIn.session = null;
	}

	// The Graph API, answered from the session before this returns.
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
	{
		string error;
		string text = Answer(query ?? "", method, formData, out error);
		if (callback != null) callback(new FBResult(error, error == null ? text : null));
	}

	/// <summary>
	/// Only five path and method pairs are answered here, and any other gets an error, while the
	/// real Graph API serves many more.
	/// </summary>
	static string Answer(string query, HttpMethod method, WWWForm form, out string error)
	{
		error = null;
		FacebookStandIn.Session session = FacebookStandIn.session;
		if (session == null)
		{
			error = "(#2500) An active access token must be used to query information about the current user.";
			return null;
		}
		string path = query.TrimStart('/');
		List<string> fields = null;
		int mark = path.IndexOf('?');
		if (mark >= 0)
		{
			foreach (string pair in path.Substring(mark + 1).Split('&'))
			{
				if (pair.StartsWith("fields=")) fields = new List<string>(Uri.UnescapeDataString(pair.Substring(7)).Split(','));
			}
			path = path.Substring(0, mark);
		}
		path = path.TrimEnd('/');

		if (path == "me" && method == HttpMethod.GET)
		{
			return Json.Serialize(Profile(session.account, fields ?? new List<string> { "name" }));
		}
		if (path == "me/friends" && method == HttpMethod.GET)
		{
			if (!session.granted.Contains("user_friends"))
			{
				error = "(#200) Requires extended permission: user_friends";
				return null;
			}
			List<string> friendFields = new List<string>(fields ?? new List<string> { "name" });
			friendFields.Add("link");
			List<object> friends = new List<object>();
			List<object> listed = session.account.ContainsKey("friends") ? session.account["friends"] as List<object> : null;
			if (listed != null)
			{
				foreach (object friend in listed)
				{
					Dictionary<string, object> person = friend as Dictionary<string, object>;
					if (person != null) friends.Add(Profile(person, friendFields));
				}
			}
			return Json.Serialize(new Dictionary<string, object> { { "data", friends } });
		}
		if (path == "me/permissions" && method == HttpMethod.GET)
		{
			List<object> list = new List<object>();
			foreach (string permission in session.asked)
			{
				list.Add(new Dictionary<string, object>
				{
					{ "permission", permission },
					{ "status", session.granted.Contains(permission) ? "granted" : "declined" }
				});
			}
			return Json.Serialize(new Dictionary<string, object> { { "data", list } });
		}
		if (path == "me/permissions" && method == HttpMethod.DELETE)
		{
			session.asked.Clear();
			session.granted.Clear();
			return "{\"success\":true}";
		}
		if (path == "me/photos" && method == HttpMethod.POST)
		{
			if (!session.granted.Contains("publish_actions"))
			{
				error = "(#200) Requires extended permission: publish_actions";
				return null;
			}
			byte[] image;
			if (form == null || !form.data.TryGetValue("image", out image) || image == null || image.Length == 0)
			{
				error = "(#324) Requires upload file";
				return null;
			}
			string message;
			if (!form.fields.TryGetValue("message", out message)) message = "";
			FacebookStandIn.PostedPhoto photo = new FacebookStandIn.PostedPhoto(FacebookStandIn.NewId(), image, message);
			FacebookStandIn.Photos.Add(photo);
			if (!string.IsNullOrEmpty(FacebookStandIn.PhotosFolder))
			{
				Directory.CreateDirectory(FacebookStandIn.PhotosFolder);
				File.WriteAllBytes(Path.Combine(FacebookStandIn.PhotosFolder, photo.Id + ".png"), image);
			}
			return Json.Serialize(new Dictionary<string, object> { { "id", photo.Id } });
		}
		error = "(#803) Unknown path or method: " + method + " /" + path;
		return null;
	}

	// The person's id and each asked-for profile field that the person has.
	static Dictionary<string, object> Profile(Dictionary<string, object> person, List<string> fields)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		foreach (string field in profileFields)
		{
			if ((field == "id" || fields.Contains(field)) && person.ContainsKey(field)) result[field] = person[field];
		}
		return result;
	}
}
