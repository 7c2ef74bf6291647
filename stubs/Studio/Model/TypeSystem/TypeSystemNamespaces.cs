// Stand-in for the Studio editor (host program, not in this repository): namespaces of the Studio's model
// API that plug-in files import but whose members they do not call; each holds only this marker.
namespace Jaldanex.Guide.Studio.Model.TypeSystem
{
    /// <summary>The model's type system API (no member is called by the plug-ins).</summary>
    public static class ModelTypeSystem
    {
    }
}

namespace Jaldanex.Guide.Studio.Model.TypeSystem.Data
{
    /// <summary>The data types of the model's type system (no member is called by the plug-ins).</summary>
    public static class DataTypes
    {
    }
}

namespace Jaldanex.Guide.Studio.Model.Elements.Widget.Static
{
    /// <summary>The static (non-template) widgets' API (no member is called by the plug-ins).</summary>
    public static class StaticWidgets
    {
    }
}
