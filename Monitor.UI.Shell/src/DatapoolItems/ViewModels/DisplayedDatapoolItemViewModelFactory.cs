/*
 * Builds the view model that displays one datapool item, getting the item's observable from the
 * datapool service. List and DatapoolList items get a list view model and need a list observable.
 * Every other type gets the plain item view model. The factory is exported through MEF, and its
 * dependencies arrive through the importing constructor.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Monitor.Utilities;
using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
	/// <summary>
	/// Factory for <see cref="IDisplayedDatapoolItemViewModel"/>s.
	/// </summary>
	[Export(typeof(IDisplayedDatapoolItemViewModelFactory))]
	public class DisplayedDatapoolItemViewModelFactory : IDisplayedDatapoolItemViewModelFactory
	{
		private readonly IDatapoolService _datapoolService;
		private readonly IValueViewModelFactory _valueViewModelFactory;
		private readonly IModelValueFactory _modelValueFactory;

		[ImportingConstructor]
		public DisplayedDatapoolItemViewModelFactory(IDatapoolService datapoolService, IValueViewModelFactory valueViewModelFactory, IModelValueFactory modelValueFactory)
		{
			_datapoolService = datapoolService;
			_valueViewModelFactory = valueViewModelFactory;
			_modelValueFactory = modelValueFactory;
		}

		public IDisplayedDatapoolItemViewModel Create(DatapoolItem item)
		{
			var observable = _datapoolService.GetObservable(item);

			if (item.ImplementationType == ImplementationType.List ||
				item.ImplementationType == ImplementationType.DatapoolList)
			{
				var listObservable = observable as ListDatapoolItemObservable;
				// A list-typed item whose observable is not a ListDatapoolItemObservable, or is
				// null, is rejected with an ArgumentException.
				if (listObservable == null)
					throw new ArgumentException();

				return new DisplayedDatapoolListViewModel(listObservable, _valueViewModelFactory, _modelValueFactory);
			}

			// Other types, including ListElement and ListRange, use the general observable as it
			// is.
			return new DisplayedDatapoolItemViewModel(observable, _valueViewModelFactory);
		}
	}
}
