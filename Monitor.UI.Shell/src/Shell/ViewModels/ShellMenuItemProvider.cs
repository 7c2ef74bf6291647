/*
 * Builds the shell's menu bar for a given shell view model as three top-level items in a fixed
 * order. The File items call into the shell view model and the window manager. Language combines
 * fixed user interface languages, which only store a setting and inform the user, with the
 * runtime's languages. Skin lists the runtime's skins. The language and skin lists are live
 * collections that CreateAspectItems rebuilds on the UI thread whenever the runtime's lists or
 * selections change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities;
using Jaldanex.Guide.Monitor.Ui.Dialog;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    /// <summary>
    /// The main window's menu bar: File (open configuration, recent configurations, watchlist
    /// import and export, exit), Language (the user interface language, then the runtime's
    /// languages) and Skin (the runtime's skins).
    /// </summary>
    [Export(typeof(IMenuItemProvider))]
    internal class ShellMenuItemProvider : IMenuItemProvider
    {
        /// <summary>
        /// Returned as MenuId to identify the menu this provider fills.
        /// </summary>
        internal const string SHELL_MENUBAR = "shell-menubar";

        /// <summary>
        /// Built once when the type is initialized, so the headers keep the resource strings of the
        /// culture current at that moment.
        /// </summary>
        private static readonly (string Culture, string Header)[] UiLanguages =
        {
            ("en-US", Resources.LanguageMenuEnglish),
            ("zh-CN", Resources.LanguageMenuChinese),
            ("ja-JP", Resources.LanguageMenuJapan),
            ("ko-KR", Resources.LanguageMenuKorean),
        };

        private readonly IWindowManager _windowManager;
        private readonly ISettingsService _settingsService;
        private readonly IMonitorDialog _monitorDialog;
        private readonly ILanguageViewModel _languageViewModel;
        private readonly ISkinViewModel _skinViewModel;
        private readonly IUiDispatcher _uiDispatcher;

        public string MenuId => SHELL_MENUBAR;

        [ImportingConstructor]
        public ShellMenuItemProvider(IWindowManager windowManager, ISettingsService settingsService,
            IMonitorDialog monitorDialog, ILanguageViewModel languageViewModel, ISkinViewModel skinViewModel,
            IUiDispatcher uiDispatcher)
        {
            _windowManager = windowManager;
            _settingsService = settingsService;
            _monitorDialog = monitorDialog;
            _languageViewModel = languageViewModel;
            _skinViewModel = skinViewModel;
            _uiDispatcher = uiDispatcher;
        }

        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            // Because this method is an iterator, the precondition runs when enumeration starts,
            // not when CreateMenuItems is called.
            Precondition.Requires<ArgumentException>(context is IShellViewModel);
            var shellViewModel = (IShellViewModel)context;

            // The Order values 0, 1 and 2 keep File, Language and Skin in that sequence.
            yield return new MenuItemViewModel { Header = Resources.FileMenuTitle, Order = 0, Items = CreateFileItems(shellViewModel) };
            yield return new MenuItemViewModel { Header = Resources.LanguageMenu, Order = 1, Items = CreateLanguageItems(shellViewModel) };
            yield return new MenuItemViewModel { Header = Resources.SkinComboBoxTag, Order = 2, Items = CreateSkinItems() };
        }

        private IEnumerable<IMenuItemViewModel> CreateFileItems(IShellViewModel shellViewModel)
        {
            // The recent configurations item shares the shell's RecentConfigurations collection,
            // so reloading that list changes the submenu without rebuilding the menu; Exit closes
            // the shell through the window manager.
            return new IMenuItemViewModel[]
            {
                new MenuItemViewModel { Header = Resources.LoadConfigurationMenuItemLabel, Command = new DelegateCommand(shellViewModel.LoadMonitorConfiguration) },
                new MenuItemViewModel { Header = Resources.RecentConfigurations_MenuItemLabel, Items = shellViewModel.RecentConfigurations },
                MenuItemViewModel.Separator,
                new MenuItemViewModel { Header = Resources.ImportWatchlistMenuItem, Command = new DelegateCommand(shellViewModel.ImportWatchList) },
                new MenuItemViewModel { Header = Resources.ExportAllWatchListsMenuItem, Command = shellViewModel.ExportAllWatchLists },
                MenuItemViewModel.Separator,
                new MenuItemViewModel { Header = Resources.ExitMenuItemLabel, Command = new DelegateCommand(() => _windowManager.CloseWindow(shellViewModel)) },
            };
        }

        private IEnumerable<IMenuItemViewModel> CreateLanguageItems(IShellViewModel shellViewModel)
        {
            // IsChecked is computed once, from the culture selected when the menu is built; each
            // rebuild reuses these same items.
            var uiLanguageItems = UiLanguages.Select(language => new MenuItemViewModel
            {
                Header = language.Header,
                IsChecked = language.Culture == shellViewModel.SelectedUiLanguage,
                Command = new DelegateCommand(() => SelectUiLanguage(language.Culture)),
            }).ToList<IMenuItemViewModel>();

            return CreateAspectItems(uiLanguageItems, _languageViewModel.Languages, () => _languageViewModel.SelectedLanguage,
                language => language.Name, language => language.Id, _languageViewModel.LanguageSelectedCommand,
                _languageViewModel as INotifyPropertyChanged);
        }

        private IEnumerable<IMenuItemViewModel> CreateSkinItems()
        {
            // There are no fixed items, so the skin menu never gets a separator.
            return CreateAspectItems(new List<IMenuItemViewModel>(), _skinViewModel.Skins, () => _skinViewModel.SelectedSkin,
                skin => skin.Name, skin => skin.Id, _skinViewModel.SkinSelectedCommand, _skinViewModel as INotifyPropertyChanged);
        }

        /// <summary>
        /// Stores the chosen culture and shows an info dialog; nothing in this method changes the
        /// current culture.
        /// </summary>
        private void SelectUiLanguage(string culture)
        {
            _settingsService.SetSelectedLanguage(culture);
            _monitorDialog.ShowInfo(this, Resources.Dialog_LanguageChanged_Title, Resources.Dialog_LanguageChanged_Message);
        }

        /// <summary>
        /// The fixed items, then one checkable item per language or skin of the runtime, rebuilt on
        /// the UI thread whenever the list or the selection changes.
        /// </summary>
        private IEnumerable<IMenuItemViewModel> CreateAspectItems<T>(IList<IMenuItemViewModel> fixedItems,
            ObservableCollection<T> aspects, Func<T> selected, Func<T, string> name, Func<T, string> id,
            ICommand selectCommand, INotifyPropertyChanged selectionSource)
        {
            // The same collection instance is returned and refilled, so a bound menu sees every
            // rebuild.
            var items = new ObservableCollection<IMenuItemViewModel>();

            void Rebuild()
            {
                items.Clear();
                items.AddRange(fixedItems);
                // The aspects are copied first, so the loop works on a snapshot.
                var current = aspects.ToList();
                // A separator appears only between two non-empty groups. For example, four UI
                // languages and two runtime languages give 4 + 1 + 2 = 7 items, while no runtime
                // languages give just the 4.
                if (fixedItems.Count > 0 && current.Count > 0)
                {
                    items.Add(MenuItemViewModel.Separator);
                }
                foreach (T aspect in current)
                {
                    items.Add(new MenuItemViewModel
                    {
                        Header = name(aspect),
                        RecognizesAccessKey = false,
                        IsChecked = selected() != null && id(selected()) == id(aspect),
                        Command = selectCommand,
                        CommandParameter = aspect,
                    });
                }
            }

            Rebuild();
            // Rebuilds are queued with InvokeAsync so that the items are changed on the UI thread,
            // even when a change is raised on another thread. Any property change on the selection
            // source triggers a rebuild, not only a change of the selection.
            aspects.CollectionChanged += (sender, args) => _uiDispatcher.InvokeAsync(Rebuild);
            // When the view model does not implement INotifyPropertyChanged, the cast yields null
            // and only list changes cause rebuilds.
            if (selectionSource != null)
            {
                selectionSource.PropertyChanged += (sender, args) => _uiDispatcher.InvokeAsync(Rebuild);
            }
            return items;
        }
    }
}
