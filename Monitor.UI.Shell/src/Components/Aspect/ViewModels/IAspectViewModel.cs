/*
 * Contracts for choosing a skin and a language; each offers an observable list of options, a
 * selection command and a read-write selected item.
 */
using Jaldanex.Guide.Monitor.Model;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Components.Aspect.ViewModels
{
    public interface ISkinViewModel
    {
        ObservableCollection<Skin> Skins { get; }
        ICommand SkinSelectedCommand { get; }
        Skin SelectedSkin { get; set; }
    }

    public interface ILanguageViewModel
    {
        ObservableCollection<Language> Languages { get; }
        ICommand LanguageSelectedCommand { get; }
        Language SelectedLanguage { get; set; }
    }

    /// <summary>
    /// Groups the language and skin selectors so a view can bind both through one object.
    /// </summary>
    public interface IAspectViewModel
    {
        ILanguageViewModel LanguageViewModel { get; }
        ISkinViewModel SkinViewModel { get; }
    }
}
