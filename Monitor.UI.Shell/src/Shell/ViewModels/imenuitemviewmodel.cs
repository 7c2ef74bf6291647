using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
	/// <summary>
	/// ViewModel interface for an Item of a menu.
	/// </summary>
	public interface IMenuItemViewModel
	{
		/// <summary>
		/// Command that is executed when clicking on this item.
		/// </summary>
		ICommand Command { get; }

		/// <summary>
		/// Gets the name of this menu item.
		/// </summary>
		string Name { get; }
	}
}
