// Stand-in for the Facebook SDK for Unity (Facebook.MiniJSON): JSON text to and from plain objects,
// handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double;
		/// text that is not JSON gives null.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (var i in e.EnumerateArray()) l.Add(Convert(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms)) Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		/// <summary>
		/// Only int and long are written as numbers; float, double and other numeric types become
		/// quoted ToString text, where MiniJSON writes them all as numbers.
		/// </summary>
		static void Write(Utf8JsonWriter w, object o)
		{
			if (o == null) w.WriteNullValue();
			else if (o is string) w.WriteStringValue((string)o);
			else if (o is bool) w.WriteBooleanValue((bool)o);
			else if (o is IDictionary) {
				w.WriteStartObject();
				foreach (DictionaryEntry kv in (IDictionary)o) { w.WritePropertyName(kv.Key.ToString()); Write(w, kv.Value); }
				w.WriteEndObject();
			} else if (o is IEnumerable) {
				w.WriteStartArray();
				foreach (var i in (IEnumerable)o) Write(w, i);
				w.WriteEndArray();
			} else if (o is int || o is long) w.WriteNumberValue(System.Convert.ToInt64(o));
			else w.WriteStringValue(o.ToString());
		}
	}
}
