/*
 * Typed view over the model section, reading and writing core and scene names, the core and scene
 * objects, an identifier and a plugin list directly in the wrapped JObject. Each array or object
 * getter returns null when its key is missing or holds a different JSON kind.
 */
using Newtonsoft.Json.Linq;

namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class GtfModel : JsonObject
    {
        public JArray CoreNames
        {
            get { return GetJTokenValue("coreNames") as JArray; }
            set { JsonData["coreNames"] = value; }
        }

        public JObject Cores
        {
            get { return GetJTokenValue("cores") as JObject; }
            set { JsonData["cores"] = value; }
        }

        /// <summary>
        /// Backed by the "sceneNames" key.
        /// </summary>
        public JArray ScenesNames
        {
            get { return GetJTokenValue("sceneNames") as JArray; }
            set { JsonData["sceneNames"] = value; }
        }

        public JObject Scenes
        {
            get { return GetJTokenValue("scenes") as JObject; }
            set { JsonData["scenes"] = value; }
        }

        public JToken Identifier
        {
            get { return GetJTokenValue("identifier"); }
            set { JsonData["identifier"] = value; }
        }

        public JArray PluginsToLoad
        {
            get { return GetJTokenValue("pluginstoload") as JArray; }
            set { JsonData["pluginstoload"] = value; }
        }
    }
}
