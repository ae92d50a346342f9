// Stand-in for the Facebook SDK's JSON helper (Facebook.MiniJSON), not the real product: it hands the
// work on to System.Text.Json and gives back plain dictionaries, lists, strings, numbers and bools.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string, object>, arrays List<object>, whole numbers long, other
		// numbers double. Null text or text that is not JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return Convert(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						obj[property.Name] = Convert(property.Value);
					}
					return obj;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(Convert(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					if (element.TryGetInt64(out whole)) return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
