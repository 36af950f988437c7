/*
 * Turns JSON text into plain values and back with System.Text.Json: Deserialize parses the text
 * and Read walks the parsed elements recursively, passing object members to JsonObject and array
 * items to JsonArray and turning scalars into string, long, double or bool. JsonFormatter
 * re-indents JSON text, and JsonExtensions read the resulting values with a fallback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Mimenia.SDK
{
    /// <summary>
    /// Reads JSON into JsonObject, JsonArray, string, long, double, bool and null, and writes them back.
    /// </summary>
    public static class MiniJson
    {
        /// <summary>
        /// Returns null for text that is not JSON.
        /// </summary>
        public static object Deserialize(string _json)
        {
            try
            {
                using (var document = JsonDocument.Parse(_json))
                {
                    return Read(document.RootElement);
                }
            }
            catch (JsonException)
            {
                // Text that is not JSON makes JsonDocument.Parse throw JsonException, so it comes
                // back as null.
                return null;
            }
        }

        static object Read(JsonElement _element)
        {
            switch (_element.ValueKind)
            {
                case JsonValueKind.Object:
                    return new JsonObject(_element.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value)));
                case JsonValueKind.Array:
                    return new JsonArray(_element.EnumerateArray().Select(Read));
                case JsonValueKind.String:
                    return _element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    // The cast to object stops the conditional from widening the long to double:
                    // 12 gives a long 12, while 1.5, 1.0 and numbers beyond the long range give a
                    // double.
                    return _element.TryGetInt64(out whole) ? (object)whole : _element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return _element.GetBoolean();
                default:
                    // JSON null ends up here and gives null.
                    return null;
            }
        }

        public static string Serialize(object _object)
        {
            return JsonSerializer.Serialize(_object);
        }
    }

    public static class JsonFormatter
    {
        public static string prettyPrint(string _json)
        {
            using (var document = JsonDocument.Parse(_json))
            {
                // Unlike Deserialize, text that is not JSON throws JsonException here.
                return JsonSerializer.Serialize(document.RootElement, new JsonSerializerOptions { WriteIndented = true });
            }
        }
    }

    public static class JsonExtensions
    {
        /// <summary>
        /// Adds the key or overwrites its value.
        /// </summary>
        public static void Replace(this Dictionary<string, object> _dictionary, string _key, object _value)
        {
            _dictionary[_key] = _value;
        }

        /// <summary>
        /// The value as T; numbers convert between numeric types, and anything else gives _default.
        /// </summary>
        public static T Cast<T>(this object _value, T _default)
        {
            if (_value is T)
            {
                return (T)_value;
            }
            try
            {
                // ChangeType converts IConvertible values: a long 3 as int gives 3 and a double
                // 2.7 as int gives 3, while a long too big for int overflows and "abc" as int is a
                // FormatException, both giving _default; null gives _default for a value type but
                // null for string.
                return (T)System.Convert.ChangeType(_value, typeof(T));
            }
            catch (System.Exception)
            {
                return _default;
            }
        }

        public static T CastNew<T>(this object _value) where T : new()
        {
            // Null, or a value of any other type, gives a new empty T.
            return _value is T ? (T)_value : new T();
        }
    }
}
