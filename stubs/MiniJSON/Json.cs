// Stand-in for the MiniJSON library: Json.Deserialize and Json.Serialize handed on to System.Text.Json,
// with MiniJSON's shapes: objects as Dictionary<string,object>, arrays as List<object>, whole
// numbers as long, other numbers as double; text that is not JSON gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		private static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) l.Add(Convert(item));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static void Write(Utf8JsonWriter w, object value)
		{
			if (value == null) { w.WriteNullValue(); return; }
			if (value is string) { w.WriteStringValue((string)value); return; }
			if (value is bool) { w.WriteBooleanValue((bool)value); return; }
			if (value is char) { w.WriteStringValue(value.ToString()); return; }
			if (value is float) { w.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (value is double || value is decimal) { w.WriteRawValue(System.Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (value is IConvertible && value.GetType().IsPrimitive || value is Enum) { w.WriteRawValue(System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture)); return; }
			IDictionary dict = value as IDictionary;
			if (dict != null)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in dict) { w.WritePropertyName(entry.Key.ToString()); Write(w, entry.Value); }
				w.WriteEndObject();
				return;
			}
			// Any other enumerable, such as a HashSet or a Queue, is written as a JSON array here;
			// MiniJSON makes arrays only from an IList and writes other such values as the string
			// of their ToString.
			IEnumerable list = value as IEnumerable;
			if (list != null)
			{
				w.WriteStartArray();
				foreach (object item in list) Write(w, item);
				w.WriteEndArray();
				return;
			}
			w.WriteStringValue(value.ToString());
		}
	}
}
