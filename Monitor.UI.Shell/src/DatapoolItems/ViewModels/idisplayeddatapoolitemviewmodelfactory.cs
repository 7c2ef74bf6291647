using Jaldanex.Guide.Monitor.Model.Datapools;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
	/// <summary>
	/// Factory to create a object of the <see cref="IDisplayedDatapoolItemViewModel"/>.
	/// </summary>
	public interface IDisplayedDatapoolItemViewModelFactory
	{
		/// <summary>
		/// Method to create the <see cref="IDisplayedDatapoolItemViewModel"/> object.
		/// </summary>
		/// <param name="item"><see cref="DatapoolItem"/> to display.</param>
		/// <returns>The desired <see cref="IDisplayedDatapoolItemViewModel"/>.</returns>
		IDisplayedDatapoolItemViewModel Create(DatapoolItem item);
	}
}
