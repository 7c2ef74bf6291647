/*
 * Holds an input and an output format name under the JSON keys "inputformat" and "outputformat".
 */
using Newtonsoft.Json;

namespace Jaldanex.Guide.Studio.Migration.From674.Configuration
{
    public class DefaultDecodingFormats : JsonObject
    {
        /// <summary>
        /// These auto-properties are not stored in JsonData, so Serialize does not write them.
        /// </summary>
        [JsonProperty(PropertyName = "inputformat")]
        public string InputFormat { get; set; }

        [JsonProperty(PropertyName = "outputformat")]
        public string OutputFormat { get; set; }
    }
}
