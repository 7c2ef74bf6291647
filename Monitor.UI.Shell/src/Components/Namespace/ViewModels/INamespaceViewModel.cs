/*
 * Contract for a namespace as shown in the UI: its name and path.
 */
namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels
{
    public interface INamespaceViewModel
    {
        string Name { get; }
        string Path { get; }
    }
}
