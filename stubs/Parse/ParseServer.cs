// Stand-in for the Parse SDK and its server, not the real product: the store of every class's rows,
// in memory, written whole to DataFile after each save while one is set, so players sharing the file
// share the world leaderboard. File: { "Class": { "objectId": { "field": value, ... }, ... }, ... }.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Parse
{
	public static class ParseServer
	{
		internal const int DefaultLimit = 100;

		static Dictionary<string, Dictionary<string, Dictionary<string, object>>> store =
			new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
		static string dataFile;
		static readonly Random random = new Random();

		// Setting it replaces the store with the file's rows (none when missing or null) and logs out.
		public static string DataFile
		{
			get { return dataFile; }
			set
			{
				Dictionary<string, Dictionary<string, Dictionary<string, object>>> loaded =
					new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
				Dictionary<string, object> classes = value != null && File.Exists(value)
					? (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(File.ReadAllText(value)) : new Dictionary<string, object>();
				foreach (KeyValuePair<string, object> cls in classes)
				{
					loaded[cls.Key] = ((Dictionary<string, object>)cls.Value).ToDictionary(row => row.Key, row => (Dictionary<string, object>)row.Value);
				}
				store = loaded;
				dataFile = value;
				ParseUser.CurrentUser = null;
			}
		}

		internal static IEnumerable<KeyValuePair<string, Dictionary<string, object>>> Rows(string className)
		{
			Dictionary<string, Dictionary<string, object>> rows;
			return store.TryGetValue(className, out rows)
				? rows.ToList()
				: new List<KeyValuePair<string, Dictionary<string, object>>>();
		}

		// Stores a copy of the fields and returns the row's id (a new one when objectId is null).
		internal static string Save(string className, string objectId, Dictionary<string, object> fields)
		{
			Dictionary<string, Dictionary<string, object>> rows;
			if (!store.TryGetValue(className, out rows))
			{
				rows = new Dictionary<string, Dictionary<string, object>>();
				store[className] = rows;
			}
			string id = objectId;
			while (id == null || (objectId == null && rows.ContainsKey(id))) id = NewId(10);
			rows[id] = Copy(fields);
			if (dataFile != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dataFile)));
				File.WriteAllText(dataFile, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
			}
			return id;
		}

		internal static string NewId(int length)
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			StringBuilder id = new StringBuilder();
			for (int i = 0; i < length; i++) id.Append(chars[random.Next(chars.Length)]);
			return id.ToString();
		}

		// Deep copy, so that stored rows and the objects handed out never share lists or dictionaries.
		internal static Dictionary<string, object> Copy(IDictionary<string, object> fields)
		{
			Dictionary<string, object> copy = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> field in fields) copy[field.Key] = CopyValue(field.Value);
			return copy;
		}

		static object CopyValue(object value)
		{
			IDictionary<string, object> dict = value as IDictionary<string, object>;
			if (dict != null) return Copy(dict);
			if (value is IList && !(value is string)) return ((IList)value).Cast<object>().Select(CopyValue).ToList();
			return value;
		}

		internal static bool IsNumber(object value)
		{
			return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong || value is float || value is double || value is decimal;
		}

		// Numbers by numeric value whatever their type; everything else by value.
		internal static bool Same(object a, object b)
		{
			return IsNumber(a) && IsNumber(b) ? CompareNumbers(a, b) == 0 : Equals(a, b);
		}

		static int CompareNumbers(object a, object b)
		{
			bool whole = !(a is float || a is double || a is decimal || b is float || b is double || b is decimal);
			return whole ? Convert.ToInt64(a).CompareTo(Convert.ToInt64(b)) : Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
		}

		internal static readonly IComparer<object> Order = Comparer<object>.Create(Compare);

		// Missing/null lowest, then bools, numbers, strings; alike values by value.
		static int Compare(object a, object b)
		{
			int rank = Rank(a).CompareTo(Rank(b));
			if (rank != 0) return rank;
			if (IsNumber(a)) return CompareNumbers(a, b);
			if (a is string) return string.CompareOrdinal((string)a, (string)b);
			return a is bool ? ((bool)a).CompareTo((bool)b) : 0;
		}

		static int Rank(object value)
		{
			if (value == null) return 0;
			if (value is bool) return 1;
			if (IsNumber(value)) return 2;
			if (value is string) return 3;
			return 4;
		}
	}
}
