using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.Controls
{
	/// <summary>
	/// Provides a consistent solution for showing and hiding menu items for closable UI components.
	/// </summary>
	public interface IClosableComponent
	{
		/// <summary>
		/// Gets or sets the close command.
		/// </summary>
		/// <remarks>The command should always execute an asynchronous task.</remarks>
		IAsyncCommand CloseCommand { get; set; }
	}
}
