/*
 * Root wrapper exposing the top-level "gtf" section.
 */
namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class ModelJson : JsonObject
    {
        public Gtf Gtf
        {
            get { return GetJsonObjectValue<Gtf>("gtf"); }
            set { JsonData["gtf"] = value.JsonData; }
        }
    }
}
