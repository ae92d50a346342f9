// Stand-in for Facebook's service (the sign-in and the Graph API), not the real product: the host's and
// tests' handles on it: who the login dialog signs in as, the photos posted, and the open session.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace Facebook
{
	public static class FacebookStandIn
	{
		public class PostedPhoto
		{
			public string Id { get; private set; }
			public byte[] Image { get; private set; }
			public string Message { get; private set; }

			internal PostedPhoto(string id, byte[] image, string message)
			{
				Id = id;
				Image = image;
				Message = message;
			}
		}

		internal class Session
		{
			internal readonly Dictionary<string, object> account;
			internal readonly string userId;
			internal readonly string accessToken;
			internal readonly List<string> asked = new List<string>();
			internal readonly HashSet<string> granted = new HashSet<string>();

			internal Session(Dictionary<string, object> account)
			{
				this.account = account;
				userId = (string)account["id"];
				accessToken = "EAA" + Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
			}
		}

		internal static Session session;
		static string account;

		// The JSON text of the person the login dialog signs in as; null: nobody. A new person closes the session.
		public static string Account
		{
			get { return account; }
			set
			{
				account = value;
				session = null;
			}
		}

		// Where posted photos are written as <id>.png; null: kept in Photos only.
		public static string PhotosFolder { get; set; }

		public static readonly List<PostedPhoto> Photos = new List<PostedPhoto>();

		internal static bool IsCurrentToken(string userId, string accessToken)
		{
			return session != null && userId != null && session.userId == userId && session.accessToken == accessToken;
		}

		internal static string NewId()
		{
			return (100000000000000L + RandomNumberGenerator.GetInt32(int.MaxValue) * 1000L + RandomNumberGenerator.GetInt32(1000)).ToString();
		}

		// A graph picture url gives a blank 200 x 150 placeholder in one colour (from the id); others null.
		internal static Texture2D Picture(string url)
		{
			Uri uri;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri)) return null;
			if ((uri.Scheme != "http" && uri.Scheme != "https") || uri.Host != "graph.facebook.com") return null;
			string[] parts = uri.AbsolutePath.Trim('/').Split('/');
			if (parts.Length != 2 || parts[0].Length == 0 || parts[1] != "picture") return null;
			int hash = 0;
			foreach (char c in parts[0]) hash = hash * 31 + c;
			hash &= 0xffffff;
			Color colour = new Color(0.3f + (hash & 0xff) / 512f, 0.3f + ((hash >> 8) & 0xff) / 512f, 0.3f + ((hash >> 16) & 0xff) / 512f);
			Texture2D texture = new Texture2D(200, 150);
			for (int i = 0; i < texture.pixels.Length; i++) texture.pixels[i] = colour;
			return texture;
		}
	}
}
