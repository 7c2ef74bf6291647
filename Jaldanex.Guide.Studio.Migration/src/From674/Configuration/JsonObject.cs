/*
 * Base wrapper that keeps a configuration section as a JObject and lets subclasses expose its keys
 * as typed properties. Nested sections come back as new wrappers around the same JObject instance,
 * so edits made through a child wrapper land in the parent's data. Deserialize swaps in a new
 * JObject, and wrappers taken earlier still point at the old one.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class JsonObject
    {
        [JsonIgnore]
        public JObject JsonData { get; private set; }

        public JsonObject()
            : this(new JObject())
        { }

        public JsonObject(JObject jsonData)
        {
            JsonData = jsonData;
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(JsonData, Formatting.Indented,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        public void Deserialize(string json)
        {
            // When deserialization yields null, the wrapper falls back to an empty object, so
            // JsonData is not left null.
            JsonData = JsonConvert.DeserializeObject<JObject>(json,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }) ?? new JObject();
        }

        public T GetJsonObjectValue<T>(string key) where T : JsonObject, new()
        {
            JToken jsonObject;
            if (!JsonData.TryGetValue(key, out jsonObject))
            {
                return null;
            }
            JObject jObject = jsonObject as JObject;
            if (jObject == null)
            {
                return null;
            }
            // The object initializer can use the private setter because it runs inside JsonObject.
            T result = new T { JsonData = jObject };
            return result;
        }

        public JToken GetJTokenValue(string key)
        {
            JToken token;
            JsonData.TryGetValue(key, out token);
            return token;
        }

        public IEnumerable<JToken> EnumerateFlat()
        {
            return JsonData
                       .Descendants()
                       .Where(IsValidDescendant);
        }

        /// <summary>
        /// &amp;&amp; binds before ||, so a token is kept if it is a JValue, or if it has children
        /// and none of them is childless. For {"b":1} the property b is dropped because its only
        /// child is the childless value 1, while that value itself is kept; an empty array is
        /// dropped.
        /// </summary>
        private bool IsValidDescendant(JToken token)
        {
            return token.Any() && !token.Children().Any(child => !child.Any())
                   || token is JValue;
        }
    }
}
