// Stand-in for the Procurios JSON parser: parsing is handed to System.Text.Json.
using System.Collections;
using System.Text.Json;

namespace Procurios.Public
{
	public static class JSON
	{
		// Objects as Hashtable, arrays as ArrayList, numbers as double; null for text that is not JSON.
		public static object JsonDecode(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return Convert(doc.RootElement);
				}
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						table[p.Name] = Convert(p.Value);
					}
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(Convert(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.GetDouble();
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
