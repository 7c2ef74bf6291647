/*
 * Keeps the language dialog's list and selection in step with the aspect service. The constructor
 * subscribes to the service's events and then fills Languages from GetAvailableLanguages. Each
 * fill selects the first entry for now and asks the service for the current language, whose answer
 * arrives through LanguageResponse and replaces that selection. A pick through
 * LanguageSelectedCommand changes the selection at once and asks the service to switch, unless the
 * chosen Id is already selected.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.AspectService;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Prism.Mvvm;
using Language = Jaldanex.Guide.Monitor.Model.Language;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    /// <summary>
    /// The view model of the language dialog.
    /// </summary>
    /// <remarks>
    /// Manages the language-state of application.
    /// </remarks>
    [Export(typeof(ILanguageViewModel))]
    internal class LanguageViewModel : BindableBase, ILanguageViewModel
    {
        private readonly IAspectService _aspectService;
        private Language _selectedLanguage;


        /// <summary>
        /// Gets or sets the command to set the language.
        /// </summary>
        /// <value>
        /// The select language command.
        /// </value>
        public ICommand LanguageSelectedCommand { get; private set; }

        /// <summary>
        /// Gets or sets the languages.
        /// </summary>
        /// <value>
        /// The languages.
        /// </value>
        public ObservableCollection<Language> Languages { get; set; }

        /// <summary>
        /// Gets or sets the selected language.
        /// </summary>
        /// <value>
        /// The selected language.
        /// </value>
        public Language SelectedLanguage
        {
            get { return _selectedLanguage; }
            // Prism's SetProperty stores the value and raises PropertyChanged only when it differs
            // from the current one, so a repeated answer with the same instance does not notify
            // the view.
            set { SetProperty(ref _selectedLanguage, value, nameof(SelectedLanguage)); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageViewModel"/> class.
        /// </summary>
        /// <param name="aspectService">The aspect service setting the available languages and informing whenever they have changed.</param>
        [ImportingConstructor]
        public LanguageViewModel(IAspectService aspectService)
        {
            _aspectService = aspectService;
            // These handlers are attached before SetLanguages runs below, so the answer to the
            // current-language request sent from there reaches this instance.
            _aspectService.LanguageResponse += AspectServiceOnLanguageResponse;
            _aspectService.AvailableLanguagesChanged += AspectServiceOnAvailableLanguagesChanged;
            // The collection must exist before SetLanguages, which clears and refills it.
            Languages = new ObservableCollection<Language>();
            LanguageSelectedCommand = new DelegateCommand<Language>(LanguageSelected);
            SetLanguages(_aspectService.GetAvailableLanguages());
        }


        private void AspectServiceOnAvailableLanguagesChanged(object sender, Service.AspectService.AvailableLanguagesEventArgs availableLanguagesEventArgs)
        {
            SetLanguages(availableLanguagesEventArgs.AvailableLanguages);
        }

        private void AspectServiceOnLanguageResponse(object sender, CurrentLanguageEventArgs currentLanguageEventArgs)
        {
            SelectedLanguage = currentLanguageEventArgs.CurrentLanguage;
        }
        private void SetLanguages(System.Collections.Generic.IEnumerable<Language> languages)
        {
            Languages.Clear();
            Languages.AddRange(languages);
            // An empty list leaves SelectedLanguage null; otherwise the first entry is shown until
            // the service reports the active language.
            SelectedLanguage = Languages.FirstOrDefault();
            UpdateCurrentLanguage();
        }

        private async void LanguageSelected(Language selectedLanguage)
        {
            if (selectedLanguage == null)
            {
                return;
            }

            // The check compares Ids, not instances. With Id 2 selected, picking any object with
            // Id 2 does nothing, while Id 3 updates the selection and calls SetLanguageAsync.
            if (SelectedLanguage == null || selectedLanguage.Id != SelectedLanguage.Id)
            {
                // The selection is set before the await, so the view shows the new choice while
                // the request is pending.
                SelectedLanguage = selectedLanguage;
                await _aspectService.SetLanguageAsync(selectedLanguage);
            }
        }

        private async void UpdateCurrentLanguage()
        {
            // The result is not read here; it comes back through the LanguageResponse event.
            await _aspectService.RequestCurrentLanguageAsync();
        }
    }
}
