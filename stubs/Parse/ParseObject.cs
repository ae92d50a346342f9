// Stand-in for the Parse SDK and its server, not the real product: objects of a class, kept by
// ParseServer in memory (and in its data file when one is set). Saving completes at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		readonly string className;
		internal Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			this.className = className;
		}

		public string ObjectId { get; internal set; }

		public object this[string key]
		{
			get
			{
				object value;
				if (!fields.TryGetValue(key, out value)) throw new KeyNotFoundException("No field \"" + key + "\" in this " + className + ".");
				return value;
			}
			set { fields[key] = value; }
		}

		public bool ContainsKey(string key) { return fields.ContainsKey(key); }

		// Numbers come back in the asked type whatever type they were stored or read back as.
		public T Get<T>(string key)
		{
			object value = this[key];
			if (value is T) return (T)value;
			if (value == null) return default(T);
			Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (ParseServer.IsNumber(value) && target != typeof(bool) && (target.IsPrimitive || target == typeof(decimal)))
				return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			return (T)value;
		}

		public Task SaveAsync()
		{
			try
			{
				ObjectId = ParseServer.Save(className, ObjectId, fields);
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e as ParseException ?? new ParseException(ParseException.OtherCause, "Save failed: " + e.Message));
			}
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		internal static ParseObject Create(string className)
		{
			return className == ParseUser.UserClass ? new ParseUser() : new ParseObject(className);
		}
	}

	public class ParseUser : ParseObject
	{
		internal const string UserClass = "_User";

		internal ParseUser() : base(UserClass) { }

		public static ParseUser CurrentUser { get; internal set; }

		public string Username
		{
			get { return ContainsKey("username") ? this["username"] as string : null; }
			set { this["username"] = value; }
		}
	}

	public class ParseException : Exception
	{
		internal const int OtherCause = -1;
		internal const int InvalidLinkedSession = 251;

		internal ParseException(int code, string message) : base(message)
		{
			Code = code;
		}

		public int Code { get; private set; }
	}
}
