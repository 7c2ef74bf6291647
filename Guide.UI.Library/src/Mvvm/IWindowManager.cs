/*
 * Window service addressed through view models: shows windows modelessly, activates existing ones
 * or shows them modally, opens and closes overlays, closes one or all windows, and raises an event
 * when the last window closes.
 */
using System;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IWindowManager
    {
        IMainWindowViewModel MainWindow { get; set; }
        void Show(IWindowViewModel windowViewModel);
        void ShowOrActivate(IWindowViewModel windowViewModel);
        /// <summary>
        /// Returns a nullable bool, so a modal dialog can end with true, false or no result.
        /// </summary>
        bool? ShowDialog(IDialogViewModel dialogViewModel, IWindowViewModel ownerViewModel);
        void SetDialogResultAndCloseWindow(bool? dialogResult, IWindowViewModel windowViewModel);
        /// <summary>
        /// The anchor is untyped, and modal selects whether the overlay is shown as modal.
        /// </summary>
        void ShowOverlay(object overlay, IWindowViewModel ownerViewModel, object anchor, bool modal);
        void CloseOverlay();
        void CloseWindow(IWindowViewModel windowViewModel);
        void CloseAllWindows();
        /// <summary>
        /// Pairs with LastWindowClosed: the event reports the moment windows run out, this method
        /// reports the current state.
        /// </summary>
        bool IsAnyWindowOpen();
        event EventHandler LastWindowClosed;
    }
}
