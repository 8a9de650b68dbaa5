// Stand-in for the MiniJSONYT JSON parser: parsing and writing are handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSONYT
{
    /// <summary>
    /// Deserialize gives Dictionary&lt;string, object&gt; for objects, List&lt;object&gt; for arrays, string,
    /// int for whole numbers that fit an int (the game unboxes them with (int)), long for larger whole
    /// numbers, double for the rest, bool and null. Text that is not JSON gives null.
    /// </summary>
    public static class Json
    {
        static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly JsonWriterOptions writeOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true };

        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, readOptions)) return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
                    {
                        int i; long l;
                        if (e.TryGetInt32(out i)) return i;
                        if (e.TryGetInt64(out l)) return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>
        /// Writes dictionaries (keys as text), lists and other sequences, strings, chars, numbers, bools
        /// and null as JSON; any other value is written as the string of its ToString().
        /// </summary>
        public static string Serialize(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, writeOptions)) Write(w, obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) { w.WriteNullValue(); return; }
            if (v is string) { w.WriteStringValue((string)v); return; }
            if (v is bool) { w.WriteBooleanValue((bool)v); return; }
            if (v is char) { w.WriteStringValue(v.ToString()); return; }
            if (v is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry de in (IDictionary)v)
                {
                    w.WritePropertyName(System.Convert.ToString(de.Key, CultureInfo.InvariantCulture));
                    Write(w, de.Value);
                }
                w.WriteEndObject();
                return;
            }
            if (v is IEnumerable)
            {
                w.WriteStartArray();
                foreach (object item in (IEnumerable)v) Write(w, item);
                w.WriteEndArray();
                return;
            }
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.SByte: case TypeCode.Int16: case TypeCode.Int32: case TypeCode.Int64:
                    if (v.GetType().IsEnum) break;
                    w.WriteNumberValue(System.Convert.ToInt64(v)); return;
                case TypeCode.Byte: case TypeCode.UInt16: case TypeCode.UInt32: case TypeCode.UInt64:
                    if (v.GetType().IsEnum) break;
                    w.WriteNumberValue(System.Convert.ToUInt64(v)); return;
                case TypeCode.Single:
                    float f = (float)v;
                    if (float.IsNaN(f) || float.IsInfinity(f)) break;
                    w.WriteNumberValue(f); return;
                case TypeCode.Double:
                    double d = (double)v;
                    if (double.IsNaN(d) || double.IsInfinity(d)) break;
                    w.WriteNumberValue(d); return;
                case TypeCode.Decimal:
                    w.WriteNumberValue((decimal)v); return;
            }
            w.WriteStringValue(System.Convert.ToString(v, CultureInfo.InvariantCulture));
        }
    }
}
