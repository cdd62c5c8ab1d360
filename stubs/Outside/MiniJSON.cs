// Stand-in for the MiniJSON parser (not its code): encoding and decoding are handed on to
// System.Text.Json. Objects decode to Hashtable, arrays to ArrayList, numbers to double; a text
// that is no JSON decodes to null.
using System;
using System.Collections;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class MiniJSON
{
    public static string jsonEncode(object json)
    {
        return ToNode(json)?.ToJsonString() ?? "null";
    }

    public static object jsonDecode(string json)
    {
        if (json == null) return null;
        try { return FromNode(JsonNode.Parse(json)); }
        catch (JsonException) { return null; }
    }

    static JsonNode ToNode(object value)
    {
        switch (value)
        {
            case null: return null;
            case string s: return JsonValue.Create(s);
            case bool b: return JsonValue.Create(b);
            case char c: return JsonValue.Create(c.ToString());
            case IDictionary dict:
                var obj = new JsonObject();
                foreach (DictionaryEntry e in dict) obj[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = ToNode(e.Value);
                return obj;
            case IEnumerable list:
                var arr = new JsonArray();
                foreach (object item in list) arr.Add(ToNode(item));
                return arr;
            case IConvertible number when !(value is Enum) && !(value is DateTime):
                return JsonValue.Create(Convert.ToDouble(number, CultureInfo.InvariantCulture));
            default: return JsonValue.Create(value.ToString());
        }
    }

    static object FromNode(JsonNode node)
    {
        switch (node)
        {
            case null: return null;
            case JsonObject obj:
                var table = new Hashtable();
                foreach (var pair in obj) table[pair.Key] = FromNode(pair.Value);
                return table;
            case JsonArray arr:
                var list = new ArrayList();
                foreach (JsonNode item in arr) list.Add(FromNode(item));
                return list;
            default:
                // Parsed scalars come back as JsonElement values, so the element's kind picks the
                // result type. A JSON null is already a null node and is caught by the null case
                // above.
                JsonElement el = node.GetValue<JsonElement>();
                switch (el.ValueKind)
                {
                    case JsonValueKind.String: return el.GetString();
                    case JsonValueKind.Number: return el.GetDouble();
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    default: return null;
                }
        }
    }
}
