// Stand-in for the Studio editor (host program, not in this repository): namespaces of the Studio that
// the plug-ins' files import, where those files use no type of theirs. Each namespace is declared here
// with one marker type so that the imports resolve.
namespace Jaldanex.Guide.Studio.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Model.Elements.States
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Controller.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.PluginController
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Msg.Consumer
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Assets.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.PluginController.Plugins
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.TaskManager.Tasks
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.UserNotifications
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Workbench.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Controller.ListFilter
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Reactive.PropertyChanged
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Schema.Guidex
{
    internal static class NamespaceMarker
    {
    }
}
