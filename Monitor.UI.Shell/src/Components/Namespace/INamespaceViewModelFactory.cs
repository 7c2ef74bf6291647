/*
 * Contract for building namespace view models either from a model namespace or from a namespace id
 * string.
 */
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace
{
    public interface INamespaceViewModelFactory
    {
        INamespaceViewModel Create(Model.Namespace @namespace);
        INamespaceViewModel Create(string namespaceId);
    }
}
