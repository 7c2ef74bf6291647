using System.Windows.Controls;
using Jaldanex.Guide.Monitor.Ui.Logger.Views;

namespace Jaldanex.Guide.Monitor.Ui.Logger.Views
{
	/// <summary>
	/// Data view for <see cref="ILoggerComponentView"/>
	/// </summary>
	public partial class LoggerComponentView : UserControl
	{
		#region Ctors

		public LoggerComponentView()
		{
			InitializeComponent();
		}

		#endregion
	}
}
