using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Launcher
{
    /// <summary>
    /// Binds views to view models by name: the view "XyzView" gets the view model exported under the
    /// interface "IXyzViewModel" (an interface with InheritedExport), created by the container.
    /// </summary>
    internal static class ViewModelLocator
    {
        /// <summary>
        /// Finds in the catalog the exported interface named after the view, or null if no part exports one.
        /// </summary>
        public static Type ResolveViewTypeToViewModelInterfaceType(Type viewType, AggregateCatalog catalog)
        {
            var interfaceName = "I" + viewType.Name + "Model";
            return catalog.Parts
                .SelectMany(part => ReflectionModelServices.GetPartType(part).Value.GetInterfaces()
                    .Where(type => type.Name == interfaceName && part.ExportDefinitions.Any(
                        export => export.ContractName == AttributedModelServices.GetContractName(type))))
                .FirstOrDefault();
        }

        /// <summary>
        /// Creates the view model exported under the given interface.
        /// </summary>
        public static object ResolveViewModelInterfaceTypeToViewModelImplementation(Type type, CompositionContainer container)
        {
            return container.GetExportedValue<object>(AttributedModelServices.GetContractName(type));
        }
    }
}
