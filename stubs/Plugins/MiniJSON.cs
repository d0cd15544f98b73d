// Stand-in for the MiniJSON plugin: JSON text to and from Hashtable (objects), ArrayList (arrays), string, double, bool and null; reading hands on to System.Text.Json.
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		// A null string throws ArgumentNullException here; the plugin's jsonDecode gives null.
		try { using (JsonDocument d = JsonDocument.Parse(json)) return dec(d.RootElement); }
		catch (JsonException) { return null; }
	}

	static object dec(JsonElement e)
	{
		switch (e.ValueKind) {
			case JsonValueKind.Object: Hashtable h = new Hashtable(); foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = dec(p.Value); return h;
			case JsonValueKind.Array: ArrayList l = new ArrayList(); foreach (JsonElement i in e.EnumerateArray()) l.Add(dec(i)); return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string jsonEncode(object o) { StringBuilder sb = new StringBuilder(); enc(o, sb); return sb.ToString(); }

	static void enc(object o, StringBuilder sb)
	{
		if (o == null) sb.Append("null");
		else if (o is string || o is char) sb.Append(JsonSerializer.Serialize(o.ToString()));
		else if (o is bool b) sb.Append(b ? "true" : "false");
		else if (o is IDictionary d) {
			sb.Append('{'); bool f = true;
			foreach (DictionaryEntry e in d) { if (!f) sb.Append(','); f = false; enc(e.Key.ToString(), sb); sb.Append(':'); enc(e.Value, sb); }
			sb.Append('}');
		}
		else if (o is IEnumerable l) {
			sb.Append('['); bool f = true;
			foreach (object i in l) { if (!f) sb.Append(','); f = false; enc(i, sb); }
			sb.Append(']');
		}
		else if (o is System.IConvertible c) sb.Append(c.ToString(CultureInfo.InvariantCulture));
		else enc(o.ToString(), sb);
	}
}
