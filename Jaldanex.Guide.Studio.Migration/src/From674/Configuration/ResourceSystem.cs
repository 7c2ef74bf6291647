/*
 * Typed view exposing the "defaultdecoding" and "residentformats" arrays; each getter returns null
 * when its key is missing or holds no array.
 */
using Newtonsoft.Json.Linq;

namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class ResourceSystem : JsonObject
    {
        public JArray DefaultDecoding
        {
            get { return GetJTokenValue("defaultdecoding") as JArray; }
            set { JsonData["defaultdecoding"] = value; }
        }

        public JArray ResidentFormats
        {
            get { return GetJTokenValue("residentformats") as JArray; }
            set { JsonData["residentformats"] = value; }
        }
    }
}
