/*
 * Builds the view model that displays one datapool item, choosing between a list view model and a
 * single-value one. It gets the item's observable from the datapool service, wraps the
 * observable's namespace, and attaches a source indicator built from the same observable. An item
 * goes to DisplayedDatapoolListViewModel only if its implementation type is List or Table, its
 * value type id is not in UnsupportedListTypes, and its observable is not an
 * UnsupportedDatapoolItemObservable. Any other item falls back to DisplayedDatapoolItemViewModel.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    [Export(typeof(IDisplayedDatapoolItemViewModelFactory))]
    internal class DisplayedDatapoolItemViewModelFactory : IDisplayedDatapoolItemViewModelFactory
    {
        /// <summary>
        /// These are value type ids that are kept out of list display. An item with one of these
        /// ids falls through to the single-value view model even when its implementation type is
        /// List or Table.
        /// </summary>
        internal static readonly ReadOnlyCollection<int> UnsupportedListTypes = new ReadOnlyCollection<int>(new[]
        {
            56,
            48,
            40,
            38
        });
        private readonly IDatapoolService _datapoolService;
        private readonly ISourceIndicatorViewModelFactory _sourceIndicatorViewModelFactory;
        private readonly IValueViewModelFactory _valueViewModelFactory;
        private readonly INamespaceViewModelFactory _namespaceViewModelFactory;
        private readonly IModelValueFactory _modelValueFactory;

        [ImportingConstructor]
        public DisplayedDatapoolItemViewModelFactory(IDatapoolService datapoolService, ISourceIndicatorViewModelFactory sourceIndicatorFactory, IValueViewModelFactory valueViewModelFactory, INamespaceViewModelFactory namespaceViewModelFactory, IModelValueFactory modelValueFactory)
        {
            _datapoolService = datapoolService;
            _sourceIndicatorViewModelFactory = sourceIndicatorFactory;
            _valueViewModelFactory = valueViewModelFactory;
            _namespaceViewModelFactory = namespaceViewModelFactory;
            _modelValueFactory = modelValueFactory;
        }

        public IDisplayedDatapoolItemViewModel Create(DatapoolItem item)
        {
            IDatapoolItemObservable observable = _datapoolService.GetObservable(item);
            var namespaceViewModel = _namespaceViewModelFactory.Create(observable.Namespace);

            // Both checks must pass. For example, a Table item with value type id 56 fails
            // IsSupported and gets the single-value view model.
            if (IsSupportedListType(item) && IsObservableSupported(observable))
            {
                // A supported list item must come with a ListDatapoolItemObservable, and any other
                // observable type throws an ArgumentException that carries no message.
                if (!(observable is ListDatapoolItemObservable listDatapoolItemObservable))
                {
                    throw new ArgumentException();
                }

                ISourceIndicatorViewModel sourceIndicator = _sourceIndicatorViewModelFactory.Create(listDatapoolItemObservable);
                return new DisplayedDatapoolListViewModel(listDatapoolItemObservable, namespaceViewModel, sourceIndicator, _valueViewModelFactory, _modelValueFactory);
            }

            // This fallback also covers list items whose observable is an
            // UnsupportedDatapoolItemObservable.
            ISourceIndicatorViewModel singleSourceIndicator = _sourceIndicatorViewModelFactory.Create(observable);
            return new DisplayedDatapoolItemViewModel(observable, namespaceViewModel, singleSourceIndicator, _valueViewModelFactory);
        }

        private static bool IsSupportedListType(DatapoolItem item)
        {
            return IsListType(item) && IsSupported(item);
        }

        private static bool IsObservableSupported(IDatapoolItemObservable observable)
        {
            return !(observable is UnsupportedDatapoolItemObservable);
        }

        private static bool IsListType(DatapoolItem datapoolItem)
        {
            // List and Table both count as list types, and every other implementation type is
            // shown as a single value.
            return datapoolItem.ImplementationType == ImplementationType.List ||
                   datapoolItem.ImplementationType == ImplementationType.Table;
        }

        private static bool IsSupported(DatapoolItem datapoolItem)
        {
            return !UnsupportedListTypes.Contains(datapoolItem.ValueType.Id);
        }
    }
}
