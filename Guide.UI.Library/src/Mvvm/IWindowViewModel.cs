/*
 * Window view model lifecycle plus one overlay slot with an anchor and active and modal flags,
 * changed through ActivateOverlay and DeactivateOverlay.
 */
using System;
using System.ComponentModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IWindowViewModel : IViewModel, IDisposable
    {
        event EventHandler WindowClosed;

        /// <summary>
        /// Carries CancelEventArgs, so a handler can set Cancel to ask that closing not proceed;
        /// WindowClosed carries no such option.
        /// </summary>
        event EventHandler<CancelEventArgs> WindowClosing;

        void OnWindowClosed();

        void OnWindowClosing(CancelEventArgs eventArgs);

        object Overlay { get; }

        object OverlayAnchor { get; }

        bool IsOverlayActive { get; }

        /// <summary>
        /// Separate from IsOverlayActive because ActivateOverlay takes a modal flag, so an overlay
        /// can be active without being modal.
        /// </summary>
        bool IsModalOverlayActive { get; }

        void ActivateOverlay(object overlay, object anchor, bool modal);

        void DeactivateOverlay();
    }
}
