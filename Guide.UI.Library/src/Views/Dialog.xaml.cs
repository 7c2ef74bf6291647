/*
 * Code-behind for an empty borderless dialog window; the constructor only loads its XAML markup.
 */
using System.Windows;
using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Ui.Views
{
    /// <summary>
    /// Interaction logic for Dialog.xaml
    /// </summary>
    public partial class Dialog : BorderlessWindow
    {
        public Dialog()
        {
            InitializeComponent();
        }
    }
}
