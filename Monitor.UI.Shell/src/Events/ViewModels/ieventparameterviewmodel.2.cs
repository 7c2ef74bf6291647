using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
	/// <summary>
	/// ViewModel associated with a single <see cref="EventParameter"/> including the value and information for the parameter.
	/// </summary>
	public interface IEventParameterViewModel
	{
		/// <summary>
		/// Model wrapped by the event parameter view model.
		/// </summary>
		EventParameter Parameter { get; }

		/// <summary>
		/// Gets/sets the value of the associated event parameter.
		/// </summary>
		ModelValue Value { get; set; }
       
		/// <summary>
		/// ViewModel for displaying the value of the event parameter.
		/// </summary>
		IValueViewModel ValueViewModel { get; }
	}
}
