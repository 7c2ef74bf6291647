using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels;
using Jaldanex.Guide.Monitor.Ui.Docking;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
	/// <summary>
	/// ViewModel for the <see cref="IDatapoolComponentView"/>
	/// </summary>
	public interface IDatapoolComponentViewModel : IDockableComponentViewModel, IDisposable
	{
		/// <summary>
		/// Gets a read only list of all the displayed datapool items wrapped in <see cref="DatapoolItemViewModel"/>.
		/// </summary>
		ReadOnlyObservableCollection<IDisplayedDatapoolItemViewModel> DisplayedDatapoolItems { get; }

		/// <summary>
		/// Gets a list of all the available <see cref="DatapoolItem"/>s.
		/// </summary>
		IEnumerable<DatapoolItem> AvailableDatapoolItems { get; }

		/// <summary>
		/// Command to add the currently selected <see cref="SelectedDatapoolItem"/>.
		/// </summary>
		ICommand AddSelectedDatapoolItemCommand { get; }

		/// <summary>
		/// Command to remove the selected item from the ListView.
		/// </summary>
		ICommand RemoveDisplayedDatapoolItemCommand { get; }

		/// <summary>
		/// Command to remove all items from the ListView.
		/// </summary>
		ICommand RemoveAllDisplayedDatapoolItemsCommand { get; }

		/// <summary>
		/// Currently selected available <see cref="DatapoolItem"/>.
		/// </summary>
		DatapoolItem SelectedDatapoolItem { set; }
	}
}
