using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels;
using Jaldanex.Guide.Monitor.Ui.Docking;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
	/// <summary>
	/// ViewModel for the event component view.
	/// </summary>
	public interface IEventComponentViewModel : IDockableComponentViewModel, IDisposable
	{
		/// <summary>
		/// Gets a read only list of all the displayed events wrapped in <see cref="IDisplayedEventViewModel"/>.
		/// </summary>
		ReadOnlyObservableCollection<IDisplayedEventViewModel> DisplayedEvents { get; }

		/// <summary>
		/// Gets a list of all the available <see cref="Event"/>s.
		/// </summary>
		IEnumerable<Event> AvailableEvents { get; }

		/// <summary>
		/// Currently selected <see cref="AvailableEvents"/>.
		/// </summary>
		Event SelectedEvent { get; set; }

		/// <summary>
		/// Command to add the currently selected <see cref="SelectedEvent"/>.
		/// </summary>
		ICommand AddDisplayedEventCommand { get; }

		/// <summary>
		/// Command to remove the selected item from the ListView.
		/// </summary>
		ICommand RemoveDisplayedEventCommand { get; }

		/// <summary>
		/// Command to remove all items from the ListView.
		/// </summary>
		ICommand RemoveAllDisplayedEventsCommand { get; }
	}
}
