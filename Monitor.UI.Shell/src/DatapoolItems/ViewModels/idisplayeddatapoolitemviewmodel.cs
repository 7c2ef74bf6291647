using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
	/// <summary>
	/// Interface of a ViewModel representing a displayed <see cref="DatapoolItem"/>
	/// in <see cref="IDatapoolComponentView"/>.
	/// </summary>
	public interface IDisplayedDatapoolItemViewModel
	{
		/// <summary>
		/// The name of the underlying <see cref="DatapoolItem"/>.
		/// </summary>
		string DatapoolItemName { get; }

		/// <summary>
		/// ViewModel displaying the value of the underlying <see cref="DatapoolItem"/>.
		/// </summary>
		IValueViewModel ValueViewModel { get; }

		/// <summary>
		/// Checks if the underlying <see cref="DatapoolItem"/> is linked to an application.
		/// </summary>
		bool IsLinked { get; }

		/// <summary>
		/// Mode of the underlying <see cref="DatapoolItem"/>, e.g. Read or ReadWrite.
		/// </summary>
		DpItemMode ItemMode { get; }

		/// <summary>
		/// Handler for starting to observe the displayed <see cref="DatapoolItem"/>.
		/// </summary>
		Task ObserveAsync();

		/// <summary>
		/// Handler for stopping observing the displayed <see cref="DatapoolItem"/>.
		/// </summary>
		Task StopObservingAsync();
	}
}
