/*
 * A model value with no typed storage; Value starts null.
 */
namespace Jaldanex.Guide.Monitor.Model.Value
{
    public sealed class ModelUnknownValue : ModelValue
    {
        public ModelUnknownValue()
        {
        }
    }
}
