/*
 * Builds the observable wrapper for one datapool item and picks its kind from the item's
 * implementation type. The datapool model supplies the item's namespace. The model value factory
 * creates a value keyed by the item's value type id. The service, the item, that value and the
 * namespace are then passed unchanged into a scalar, list or unsupported observable.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Monitor.Utilities;

using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    #region Usings
    #endregion

    /// <summary>
    /// With the shared creation policy, the container gives the same factory instance to every
    /// importer.
    /// </summary>
    [Export(typeof(IDatapoolItemObservableFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class DatapoolItemObservableFactory : IDatapoolItemObservableFactory
    {
        private readonly IModelValueFactory _modelValueFactory;

        private readonly IDatapoolModel _datapoolModel;

        [ImportingConstructor]
        public DatapoolItemObservableFactory(IModelValueFactory modelValueFactory, IDatapoolModel datapoolModel)
        {
            _modelValueFactory = modelValueFactory;
            _datapoolModel = datapoolModel;
        }

        public IInternalDatapoolItemObservable Create(DatapoolItem item, IDatapoolService datapoolService)
        {
            var @namespace = _datapoolModel.GetNamespace(item);

            // The value is created before the kind is chosen, so every observable, including the
            // unsupported one, gets a value built from the item's value type id.
            var value = _modelValueFactory.CreateByTypeId(item.ValueType.Id);

            // Scalar kinds are tested first, then List and Table. Any other implementation type
            // falls through to the unsupported observable instead of throwing.
            if (IsScalarItem(item))
            {
                return new ScalarDatapoolItemObservable(datapoolService, item, value, @namespace);
            }

            if (IsListItem(item))
            {
                return new ListDatapoolItemObservable(datapoolService, item, value, @namespace);
            }

            return new UnsupportedDatapoolItemObservable(datapoolService, item, value, @namespace);
        }

        /// <summary>
        /// Five implementation types count as scalar. Every other type, including List and Table,
        /// returns false.
        /// </summary>
        private static bool IsScalarItem(DatapoolItem item)
        {
            switch (item.ImplementationType)
            {
                case ImplementationType.ConfigItem:
                case ImplementationType.Signal:
                case ImplementationType.AggregationDataPoolItem:
                case ImplementationType.MediumSimItem:
                case ImplementationType.Indirection:
                    return true;
            }

            return false;
        }

        private static bool IsListItem(DatapoolItem item)
        {
            return item.ImplementationType == ImplementationType.List ||
                   item.ImplementationType == ImplementationType.Table;
        }
    }
}
