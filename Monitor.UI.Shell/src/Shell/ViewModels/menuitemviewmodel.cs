using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
	/// <summary>
	/// ViewModel to display an item of a menu.
	/// </summary>
	public class MenuItemViewModel : IMenuItemViewModel
	{
		/// <summary>
		/// Command that is executed when clicking on this item.
		/// </summary>
		public ICommand Command { get; set; }

		/// <summary>
		/// The name of this menu item.
		/// </summary>
		public string Name { get; set; }

		#region Ctor

		public MenuItemViewModel(string name)
		{
			Name = name;
		}

		#endregion
	}
}
