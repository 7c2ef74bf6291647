/*
 * Turns namespace models into the name-and-path view models the panels show. The string overload
 * resolves the namespace through the namespace service and delegates to the model overload.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Service.Namespace;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace
{
    [Export(typeof(INamespaceViewModelFactory))]
    internal class NamespaceViewModelFactory : INamespaceViewModelFactory
    {
        private readonly INamespaceService _namespaceService;

        [ImportingConstructor]
        public NamespaceViewModelFactory(INamespaceService namespaceService)
        {
            _namespaceService = namespaceService;
        }

        public INamespaceViewModel Create(Model.Namespace @namespace)
        {
            if (@namespace == null)
            {
                // A null namespace yields a view model with an empty name and path instead of
                // throwing.
                return new NamespaceViewModel(string.Empty, string.Empty);
            }
            // The path comes from the namespace service and is joined into one string by
            // NamespaceUtility.
            var path = NamespaceUtility.GetNamespacePathString(_namespaceService.GetNamespacePath(@namespace));
            return new NamespaceViewModel(@namespace.Name, path);
        }

        public INamespaceViewModel Create(string namespaceId)
        {
            return Create(_namespaceService.GetNamespace(namespaceId));
        }
    }
}
