using System.Collections.ObjectModel;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
	/// <summary>
	/// ViewModel interface for a menu and its items.
	/// </summary>
	public interface IMenuViewModel
	{
		/// <summary>
		/// Gets the items in this menu.
		/// </summary>
		ReadOnlyObservableCollection<IMenuItemViewModel> Items { get; }

		/// <summary>
		/// Gets the name of this menu.
		/// </summary>
		string Name { get; }
	}
}
