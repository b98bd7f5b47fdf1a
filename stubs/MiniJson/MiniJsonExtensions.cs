// Stand-in for MiniJSON's MiniJsonExtensions (a third-party helper): the parsing is handed on to
// Newtonsoft.Json, and the result is given in MiniJSON's shapes: objects as
// Dictionary<string, object>, arrays as List<object>, whole numbers as long, other numbers as
// double, and strings, bools and null as they are.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJsonExtensions
{
    public static Dictionary<string, object> dictionaryFromJson(this string json)
    {
        JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
        return (Dictionary<string, object>)ToObject(JToken.ReadFrom(reader));
    }

    private static object ToObject(JToken token)
    {
        if (token.Type == JTokenType.Object)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            foreach (JProperty property in ((JObject)token).Properties())
            {
                dictionary[property.Name] = ToObject(property.Value);
            }
            return dictionary;
        }
        if (token.Type == JTokenType.Array)
        {
            List<object> list = new List<object>();
            foreach (JToken item in token)
            {
                list.Add(ToObject(item));
            }
            return list;
        }
        return ((JValue)token).Value;
    }
}
