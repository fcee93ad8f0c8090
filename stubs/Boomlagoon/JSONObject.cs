// Stand-in for the Boomlagoon JSON library: JSONObject.Parse / GetString / GetNumber handed on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		readonly JsonElement root;

		JSONObject(JsonElement root)
		{
			this.root = root;
		}

		public static JSONObject Parse(string text)
		{
			// Malformed text throws here; Boomlagoon's Parse returns null instead.
			using (JsonDocument doc = JsonDocument.Parse(text)) {
				return new JSONObject(doc.RootElement.Clone());
			}
		}

		public string GetString(string key)
		{
			JsonElement value;
			return root.TryGetProperty(key, out value) ? value.GetString() : null;
		}

		public double GetNumber(string key)
		{
			JsonElement value;
			return root.TryGetProperty(key, out value) ? value.GetDouble() : 0;
		}
	}
}
