/*
 * Mirrors the skin dialog's list and selection from the aspect service, in the same way as the
 * language view model. SetSkins runs at construction and whenever AvailableSkinsChanged fires. It
 * replaces Skins, selects the first entry for now, and requests the current skin, which the
 * SkinResponse handler applies when it arrives. SkinSelectedCommand changes the selection and asks
 * the service to switch only when the chosen Id differs.
 */
using System.Collections.Generic;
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

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    /// <summary>
    /// The view model of the Skin dialog.
    /// </summary>
    /// <remarks>
    /// Manages the skin-state of application
    /// </remarks>
    [Export(typeof(ISkinViewModel))]
    internal class SkinViewModel : BindableBase, ISkinViewModel
    {
        private readonly IAspectService _aspectService;
        private Skin _selectedSkin;

        /// <summary>
        /// Gets or sets the command to set the Skin.
        /// </summary>
        /// <value>
        /// The select Skin command.
        /// </value>
        public ICommand SkinSelectedCommand { get; private set; }


        /// <summary>
        /// Gets or sets the Skins.
        /// </summary>
        /// <value>
        /// The Skins.
        /// </value>
        public ObservableCollection<Skin> Skins { get; private set; }

        /// <summary>
        /// Gets or sets the selected Skin.
        /// </summary>
        /// <value>
        /// The selected Skin.
        /// </value>
        public Skin SelectedSkin
        {
            get { return _selectedSkin; }
            set { SetProperty(ref _selectedSkin, value, nameof(SelectedSkin)); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkinViewModel"/> class.
        /// </summary>
        /// <param name="aspectService">The _aspectService setting the available Skins and informing whenever they have changed.</param>
        [ImportingConstructor]
        public SkinViewModel(IAspectService aspectService)
        {
            _aspectService = aspectService;
            // These handlers are subscribed before SetSkins so the reply to its current-skin
            // request is handled.
            _aspectService.SkinResponse += AspectServiceOnSkinResponse;
            _aspectService.AvailableSkinsChanged += AspectServiceOnAvailableSkinsChanged;
            SkinSelectedCommand = new DelegateCommand<Skin>(SkinSelected);
            // Skins must be created before SetSkins, which clears and refills it; the command
            // above does not depend on it.
            Skins = new ObservableCollection<Skin>();
            SetSkins(_aspectService.GetAvailableSkins());
        }

        private void AspectServiceOnAvailableSkinsChanged(object sender, Service.AspectService.AvailableSkinsEventArgs availableSkinsEventArgs)
        {
            SetSkins(availableSkinsEventArgs.AvailableSkins);
        }

        private void AspectServiceOnSkinResponse(object sender, Service.Datapool.CurrentSkinEventArgs currentSkinEventArgs)
        {
            // Overwrites the entry that SetSkins picked for now with the skin the service reports.
            SelectedSkin = currentSkinEventArgs.CurrentSkin;
        }

        private async void SkinSelected(Skin newSkin)
        {
            if (newSkin == null)
            {
                return;
            }

            // A null selection, as after an empty list, always lets the pick through. Otherwise
            // equal Ids mean the skin is already selected, and no request is sent.
            if (SelectedSkin == null || newSkin.Id != SelectedSkin.Id)
            {
                SelectedSkin = newSkin;
                await _aspectService.SetSkinAsync(newSkin);
            }
        }

        private async void UpdateCurrentSkin()
        {
            // SetSkins does not wait for this call; the answer arrives through the SkinResponse
            // event.
            await _aspectService.RequestCurrentSkinAsync();
        }

        private void SetSkins(IEnumerable<Skin> skins)
        {
            Skins.Clear();
            Skins.AddRange(skins);
            // SelectedSkin is null when the list is empty.
            SelectedSkin = Skins.FirstOrDefault();
            UpdateCurrentSkin();
        }
    }
}
