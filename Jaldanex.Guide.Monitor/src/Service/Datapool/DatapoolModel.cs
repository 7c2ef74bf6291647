/*
 * Reads datapool items from the model held by the model service. It flattens every module's items
 * into one sequence and resolves an item's namespace through the namespace service.
 */
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Service.Namespace;

using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    [Export(typeof(IDatapoolModel))]
    internal class DatapoolModel : IDatapoolModel
    {
        private readonly IModelService _modelService;

        private readonly INamespaceService _namespaceService;

        [ImportingConstructor]
        public DatapoolModel(IModelService modelService, INamespaceService namespaceService)
        {
            _modelService = modelService;
            _namespaceService = namespaceService;
        }

        /// <summary>
        /// Single throws when no item or more than one item has this id. This path reads the model
        /// directly, without the loaded check.
        /// </summary>
        public DatapoolItem GetItemByInternalItemId(string internalItemId)
        {
            return GetAllDatapoolItemsImpl().Single(item => item.InternalItemId == internalItemId);
        }

        /// <summary>
        /// Returns an empty sequence when no model is loaded, so callers can enumerate without
        /// checking first.
        /// </summary>
        public IEnumerable<DatapoolItem> GetAllDatapoolItems()
        {
            if (_modelService.ModelIsLoaded)
            {
                return GetAllDatapoolItemsImpl();
            }

            return Enumerable.Empty<DatapoolItem>();
        }

        public Model.Namespace GetNamespace(DatapoolItem item)
        {
            return _namespaceService.GetNamespace(item.NamespaceId);
        }

        /// <summary>
        /// Modules is read when this is called. SelectMany gathers the items only when the result
        /// is enumerated, and again on each enumeration.
        /// </summary>
        private IEnumerable<DatapoolItem> GetAllDatapoolItemsImpl()
        {
            return _modelService.Model.Datapool.Modules.SelectMany(module => module.Items);
        }
    }
}
