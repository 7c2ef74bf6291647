using System.Collections.ObjectModel;
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
	/// <summary>
	/// ViewModel for a menu and its items.
	/// </summary>
	public class MenuViewModel : IMenuViewModel
	{
		/// <summary>
		/// Items contained in this menu.
		/// </summary>
		public ReadOnlyObservableCollection<IMenuItemViewModel> Items { get; set; }

		/// <summary>
		/// Name of this menu.
		/// </summary>
		public string Name { get; set; }


		#region Ctors

		public MenuViewModel(string name, ReadOnlyObservableCollection<IMenuItemViewModel> menuItems)
		{
			Name = name;
			Items = menuItems;
		}

		#endregion

	}
}
