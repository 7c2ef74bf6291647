
/*
 * Two kinds of property container, Feature and Widget, for the conversion code in this namespace.
 */
namespace Jaldanex.Guide.Studio.Migration.From674.ConvertScriptTrigger
{
    public enum PropertyContainerType
    {
        Feature,
        Widget
    }
}
