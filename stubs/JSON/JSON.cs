// Stand-in for the Unity community's JSON helper class: a JSON object as a field dictionary, read and written with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSON {
	// Values: string, bool, int or double, JSON (objects), object[] (arrays), null.
	public Dictionary<string, object> fields = new Dictionary<string, object>();

	public string serialized {
		get {
			using (MemoryStream stream = new MemoryStream()) {
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream)) {
					write(writer, this);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
		set {
			using (JsonDocument doc = JsonDocument.Parse(value)) {
				fields = ((JSON) read(doc.RootElement)).fields;
			}
		}
	}

	// An empty JSON where the key is missing or holds no object.
	public JSON ToJSON(string key) {
		object value;
		fields.TryGetValue(key, out value);
		return value as JSON ?? new JSON();
	}

	// "" where the key is missing or null; numbers and bools as their text.
	public string ToString(string key) {
		object value;
		if (!fields.TryGetValue(key, out value) || value == null) {
			return "";
		}
		if (value is bool) {
			return (bool) value ? "true" : "false";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	// false where the key is missing or holds no bool.
	public bool ToBoolean(string key) {
		object value;
		return fields.TryGetValue(key, out value) && value is bool && (bool) value;
	}

	public override string ToString() {
		return serialized;
	}

	static object read(JsonElement e) {
		switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSON json = new JSON();
				foreach (JsonProperty p in e.EnumerateObject()) {
					json.fields[p.Name] = read(p.Value);
				}
				return json;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) {
					list.Add(read(item));
				}
				return list.ToArray();
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				int i;
				if (e.TryGetInt32(out i)) {
					return i;
				}
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
		}
		return null;
	}

	static void write(Utf8JsonWriter writer, object value) {
		if (value == null) {
			writer.WriteNullValue();
		} else if (value is JSON) {
			writer.WriteStartObject();
			foreach (KeyValuePair<string, object> pair in ((JSON) value).fields) {
				writer.WritePropertyName(pair.Key);
				write(writer, pair.Value);
			}
			writer.WriteEndObject();
		} else if (value is string) {
			writer.WriteStringValue((string) value);
		} else if (value is bool) {
			writer.WriteBooleanValue((bool) value);
		} else if (value is IEnumerable) {
			writer.WriteStartArray();
			foreach (object item in (IEnumerable) value) {
				write(writer, item);
			}
			writer.WriteEndArray();
		} else {
			writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
		}
	}
}
