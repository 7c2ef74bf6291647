/*
 * Typed view exposing the "port" token of a service mapper section.
 */
using Newtonsoft.Json.Linq;

namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class ServiceMapper : JsonObject
    {
        public JToken Port
        {
            get { return GetJTokenValue("port"); }
            set { JsonData["port"] = value; }
        }
    }
}
