using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    /// <summary>
    /// The view model interface for language dialog.
    /// </summary>
    public interface ILanguageViewModel
    {
        /// <summary>
        /// Gets the languages.
        /// </summary>
        /// <value>
        /// The languages.
        /// </value>
        ObservableCollection<Language> Languages { get; }

        /// <summary>
        /// Gets or sets the command to set the language.
        /// </summary>
        /// <value>
        /// The select language command.
        /// </value>
        ICommand LanguageSelectedCommand{ get;}

        /// <summary>
        /// Gets or sets the selected language.
        /// </summary>
        /// <value>
        /// The selected language.
        /// </value>
        Language SelectedLanguage { get; set; }
    }
}
