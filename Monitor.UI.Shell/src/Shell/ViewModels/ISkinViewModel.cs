using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    /// <summary>
    /// The view model interface for skin dialog.
    /// </summary>
    /// <remarks>
    /// Manages the skin-state of application
    /// </remarks>
    public interface ISkinViewModel
    {
        /// <summary>
        /// Gets or sets the command to set the Skin.
        /// </summary>
        /// <value>
        /// The select Skin command.
        /// </value>
        ICommand SkinSelectedCommand { get; }

        /// <summary>
        /// Gets the Skins.
        /// </summary>
        /// <value>
        /// The Skins.
        /// </value>
        ObservableCollection<Skin> Skins { get; }

        /// <summary>
        /// Gets or sets the selected Skin.
        /// </summary>
        /// <value>
        /// The selected Skin.
        /// </value>
        Skin SelectedSkin { get; set; }
    }
}
