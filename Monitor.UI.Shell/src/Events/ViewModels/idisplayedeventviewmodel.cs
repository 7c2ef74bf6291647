using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Event;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
	/// <summary>
	/// ViewModel for displaying <see cref="Event"/> in <see cref="IEventComponentViewModel"/>.
	/// </summary>
	public interface IDisplayedEventViewModel
	{
        /// <summary>
		/// The visible Event
		/// </summary>
		Event Event { get; }

		/// <summary>
		/// Command to fire the event
		/// </summary>
		ICommand FireEventCommand { get; }

		/// <summary>
		/// ViewModel for the <see cref="EventParameter"/>s of the event.
		/// </summary>
		ReadOnlyObservableCollection<IEventParameterViewModel> Parameters { get; }

		/// <summary>
		/// Determines if the parameters section is expanded or collapsed
		/// The settings are stored individually for each Event
		/// </summary>
		bool IsParameterViewExpanded { get; set; }
	}
}
