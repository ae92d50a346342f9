// Stand-in for the Parse SDK and its server, not the real product: logging in with a Facebook token
// the Facebook stand-in vouches for finds, or creates, the _User linked to that Facebook id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseFacebookUtils
	{
		public static Task<ParseUser> LogInAsync(string userId, string accessToken, DateTime expiration)
		{
			if (string.IsNullOrEmpty(userId) || !Facebook.FacebookStandIn.IsCurrentToken(userId, accessToken))
				return Task.FromException<ParseUser>(new ParseException(ParseException.InvalidLinkedSession,
					"The Facebook session of user " + userId + " is not valid."));

			ParseUser user = ParseObject.GetQuery(ParseUser.UserClass).Limit(int.MaxValue).FindAsync().Result
				.OfType<ParseUser>().FirstOrDefault(u => LinkedId(u) == userId);
			if (user == null)
			{
				user = new ParseUser();
				user.Username = ParseServer.NewId(25);
			}
			Dictionary<string, object> link = new Dictionary<string, object>();
			link["id"] = userId;
			link["access_token"] = accessToken;
			link["expiration_date"] = expiration.ToUniversalTime().ToString("o");
			Dictionary<string, object> authData = new Dictionary<string, object>();
			authData["facebook"] = link;
			user["authData"] = authData;

			Task save = user.SaveAsync();
			if (save.IsFaulted) return Task.FromException<ParseUser>(save.Exception.InnerException);
			ParseUser.CurrentUser = user;
			return Task.FromResult(user);
		}

		static string LinkedId(ParseUser user)
		{
			if (!user.ContainsKey("authData")) return null;
			IDictionary<string, object> authData = user["authData"] as IDictionary<string, object>;
			object link;
			if (authData == null || !authData.TryGetValue("facebook", out link)) return null;
			IDictionary<string, object> facebook = link as IDictionary<string, object>;
			object id;
			return facebook != null && facebook.TryGetValue("id", out id) ? id as string : null;
		}
	}
}
