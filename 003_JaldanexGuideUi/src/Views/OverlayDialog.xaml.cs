/*
 * Code-behind for a borderless overlay window whose markup holds a single named ContentPresenter;
 * it only loads that markup.
 */
using System.Windows;
using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Ui.Views
{
    /// <summary>
    /// Interaction logic for OverlayDialog.xaml
    /// </summary>
    public partial class OverlayDialog : BorderlessWindow
    {
        public OverlayDialog()
        {
            InitializeComponent();
        }
    }
}
