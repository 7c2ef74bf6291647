using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Model.Event;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
	/// <summary>
	/// Factory interface for creating a <see cref="IDisplayedEventViewModel"/> object
	/// </summary>
	public interface IDisplayedEventViewModelFactory
	{
		/// <summary>
		/// Factory method creating a <see cref="IDisplayedEventViewModel"/> object from the 
		/// <paramref name="eventInfo"/>, expanding parameters view if desired.
		/// </summary>
		/// <param name="eventInfo"><see cref="EventParameter"/> associated with the event info.</param>
		/// <returns><see cref="IDisplayedEventViewModel"/> object associated with the event.</returns>
		IDisplayedEventViewModel Create(Event eventInfo);

		/// <summary>
		/// Factory method creating a <see cref="IDisplayedEventViewModel"/> object from the 
		/// <paramref name="eventInfo"/>, expanding parameters view if desired.
		/// </summary>
		/// <param name="eventInfo"><see cref="EventParameter"/> associated with the event info.</param>
		/// <param name="parameterValues">Parameters values matching the event</param>
		/// <param name="openParameterView">Determines, if the parameter view shall be open or closed on display.</param>
		/// <returns><see cref="IDisplayedEventViewModel"/> object associated with the event.</returns>
		IDisplayedEventViewModel Create(Event eventInfo, IEnumerable<object> parameterValues, bool openParameterView);
    }
}
