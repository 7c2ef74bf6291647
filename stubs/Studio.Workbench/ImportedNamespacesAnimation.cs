// Stand-in for the Studio editor (host program, not in this repository): namespaces of the Studio that the
// animation plug-in's files import, where those files use no type of theirs. Each namespace is declared here
// with one marker type so that the imports resolve.
namespace Jaldanex.Guide.Studio.UiFramework
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.UiFramework.Views
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.UiFramework.Services
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.UiFramework.ViewModels
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Workbench.Contract.Windows.Types
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Workbench.Contract.Mvvm.Interfaces.ViewModels
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Property.Editor
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.PropertiesPanel.Service.FocusScope
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.ModelUtils
{
    internal static class AnimationNamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Editor.Property.FactoryStrategies
{
    internal static class AnimationNamespaceMarker
    {
    }
}
