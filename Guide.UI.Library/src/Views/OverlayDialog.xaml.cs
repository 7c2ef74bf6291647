/*
 * Code-behind for a borderless overlay window whose markup holds a single named ContentPresenter.
 * Once loaded, and on each size change, it is placed by the strategy for its content's
 * OverlayMode (Dialog by default), next to the view model's DialogAnchor.
 */
using System.Windows;
using System.Windows.Media;
using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Ui.Controls.Overlay;
using Jaldanex.Guide.Ui.Mvvm;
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
            Loaded += (sender, args) => UpdateBounds();
            SizeChanged += (sender, args) => UpdateBounds();
        }

        private void UpdateBounds()
        {
            var content = VisualTreeHelper.GetChildrenCount(OverlayContentPresenter) > 0
                ? VisualTreeHelper.GetChild(OverlayContentPresenter, 0) as FrameworkElement ?? OverlayContentPresenter
                : OverlayContentPresenter;
            var strategy = OverlayDialogStrategyFactory.CreateStrategy(Overlay.GetOverlayMode(content));
            strategy.UpdateBounds(this, content, (DataContext as IDialogViewModel)?.DialogAnchor);
        }
    }
}
