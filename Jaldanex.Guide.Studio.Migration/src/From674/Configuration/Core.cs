/*
 * Typed view over a core section of a configuration JSON, reading and writing the "id",
 * "ownThread" and "pluginstoload" keys directly in the wrapped JObject.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class Core : JsonObject
    {
        public JToken Id
        {
            get { return GetJTokenValue("id"); }
            set { JsonData["id"] = value; }
        }

        public JToken OwnThread
        {
            get { return GetJTokenValue("ownThread"); }
            set { JsonData["ownThread"] = value; }
        }

        public JArray PluginsToLoad
        {
            // Null when the key is missing or its value is not an array.
            get { return GetJTokenValue("pluginstoload") as JArray; }
            set { JsonData["pluginstoload"] = value; }
        }
    }
}
