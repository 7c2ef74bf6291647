/*
 * Typed view over the "gtf" section, exposing its "core", "servicemapper", "model" and
 * "resourcesystem" sub-objects as wrappers around the same JObject instances, so edits made
 * through them change this document.
 */
namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class Gtf : JsonObject
    {
        public Core Core
        {
            get { return GetJsonObjectValue<Core>("core"); }
            // Assigning null throws because the setter reads value.JsonData; getters return null
            // when the key is missing or does not hold a JSON object.
            set { JsonData["core"] = value.JsonData; }
        }

        public ServiceMapper ServiceMapper
        {
            get { return GetJsonObjectValue<ServiceMapper>("servicemapper"); }
            set { JsonData["servicemapper"] = value.JsonData; }
        }

        public GtfModel Model
        {
            get { return GetJsonObjectValue<GtfModel>("model"); }
            set { JsonData["model"] = value.JsonData; }
        }

        public ResourceSystem ResourceSystem
        {
            get { return GetJsonObjectValue<ResourceSystem>("resourcesystem"); }
            set { JsonData["resourcesystem"] = value.JsonData; }
        }
    }
}
