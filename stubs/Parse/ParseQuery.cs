// Stand-in for the Parse SDK and its server, not the real product: a query is a list of conditions,
// an order and a limit, run by ParseServer over the stored rows of one class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly Func<Dictionary<string, object>, bool>[] conditions;
		readonly string orderKey;
		readonly int limit;

		internal ParseQuery(string className) : this(className, new Func<Dictionary<string, object>, bool>[0], null, -1) { }

		ParseQuery(string className, Func<Dictionary<string, object>, bool>[] conditions, string orderKey, int limit)
		{
			this.className = className;
			this.conditions = conditions;
			this.orderKey = orderKey;
			this.limit = limit;
		}

		ParseQuery<T> With(Func<Dictionary<string, object>, bool> condition)
		{
			return new ParseQuery<T>(className, conditions.Concat(new[] { condition }).ToArray(), orderKey, limit);
		}

		static object ValueOf(Dictionary<string, object> row, string key)
		{
			object value;
			return row.TryGetValue(key, out value) ? value : null;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return With(row => ParseServer.Same(ValueOf(row, key), value));
		}

		// Also matches rows without the key.
		public ParseQuery<T> WhereNotEqualTo(string key, object value)
		{
			return With(row => !ParseServer.Same(ValueOf(row, key), value));
		}

		public ParseQuery<T> WhereExists(string key)
		{
			return With(row => row.ContainsKey(key));
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			object[] wanted = values.Select(v => (object)v).ToArray();
			return With(row => wanted.Any(v => ParseServer.Same(ValueOf(row, key), v)));
		}

		// Replaces any earlier order; rows without the key come last.
		public ParseQuery<T> OrderByDescending(string key)
		{
			return new ParseQuery<T>(className, conditions, key, limit);
		}

		public ParseQuery<T> Limit(int count)
		{
			return new ParseQuery<T>(className, conditions, orderKey, count);
		}

		/// <summary>
		/// Unlike the SDK's query, which goes to the server, this filters, sorts and copies the
		/// stored rows in place and returns a task that has already finished.
		/// </summary>
		public Task<IEnumerable<T>> FindAsync()
		{
			IEnumerable<KeyValuePair<string, Dictionary<string, object>>> rows =
				ParseServer.Rows(className).Where(row => conditions.All(c => c(row.Value)));
			if (orderKey != null)
				rows = rows.OrderByDescending(row => ValueOf(row.Value, orderKey), ParseServer.Order);
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Dictionary<string, object>> row in rows.Take(limit < 0 ? ParseServer.DefaultLimit : limit))
			{
				ParseObject obj = ParseObject.Create(className);
				obj.ObjectId = row.Key;
				obj.fields = ParseServer.Copy(row.Value);
				found.Add((T)obj);
			}
			return Task.FromResult<IEnumerable<T>>(found);
		}
	}
}
