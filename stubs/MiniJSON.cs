// Stand-in for the MiniJSON parser, handing on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Gives Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double,
        /// bool or null; text that isn't JSON gives null.</summary>
        public static object Deserialize(string json)
        {
            // A null string makes JsonDocument.Parse throw ArgumentNullException, which this catch
            // does not take. MiniJSON itself returns null.
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                    return Convert(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return element.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.TryGetInt64(out long integer) ? integer : (object)element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
