using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
	/// <summary>
	/// Interface for an Item in a LoggerFilter menu.
	/// </summary>
	public interface IFilterItemViewModel
	{
		/// <summary>
		/// Gets the icon key of this filter item.
		/// </summary>
		string IconKey { get; }

		/// <summary>
		/// Command that toggles the activation of this filter item.
		/// </summary>
		ICommand ToggleActivationCommand { get; }

		/// <summary>
		/// Returns if this filter item is currently active.
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// Gets the description of this filter item.
		/// </summary>
		string Description { get; }
	}
}
