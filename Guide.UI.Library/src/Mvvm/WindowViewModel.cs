/*
 * Window view model that re-raises the window's closing and closed calls as events and holds
 * overlay state as notifying properties whose private setters change only through ActivateOverlay
 * and DeactivateOverlay. Dispose guards against repeats and defers cleanup to the virtual
 * Dispose(bool).
 */
namespace Jaldanex.Guide.Ui.Mvvm
{
    using System;
    using System.ComponentModel;

    public class WindowViewModel : ViewModel, IWindowViewModel
    {
        #region Fields
        private bool _isModalOverlayActive;
        private object _overlay;
        private object _overlayAnchor;
        private bool _isOverlayActive;
        private bool _isDisposed;
        #endregion

        #region Events
        public event EventHandler WindowClosed;

        public event EventHandler<CancelEventArgs> WindowClosing;
        #endregion

        #region Properties

        public object Overlay
        {
            get
            {
                return _overlay;
            }
            private set
            {
                SetProperty(ref _overlay, value);
            }
        }

        public object OverlayAnchor
        {
            get { return _overlayAnchor; }
            private set
            {
                SetProperty(ref _overlayAnchor, value);
            }
        }

        public bool IsOverlayActive
        {
            get
            {
                return _isOverlayActive;
            }
            private set
            {
                SetProperty(ref _isOverlayActive, value);
            }
        }

        public bool IsModalOverlayActive
        {
            get { return _isModalOverlayActive; }
            private set
            {
                // SetProperty returns true only on an actual change, so the hook fires once per
                // change with the old value as the negation, e.g. false to true calls (false,
                // true).
                if (SetProperty(ref _isModalOverlayActive, value))
                {
                    OnIsModalOverlayActiveChanged(!value, value);
                }
            }
        }

        #endregion

        #region IWindowViewModel Members

        /// <summary> 
        /// Called when the Window has been closed.
        /// </summary>
        public virtual void OnWindowClosed()
        {
            if (WindowClosed != null)
            {
                WindowClosed(this, new EventArgs());
            }
        }

        public virtual void OnWindowClosing(CancelEventArgs eventArgs)
        {
            if (WindowClosing != null)
            {
                // WindowManager passes the window's own CancelEventArgs, so a handler setting
                // Cancel keeps the window open.
                WindowClosing(this, eventArgs);
            }
        }

        public virtual void ActivateOverlay(object overlay, object anchor, bool modal)
        {
            // Anchor and content are set before the flags, so code reacting to IsOverlayActive or
            // the modal hook already sees them; null arguments give an active but empty overlay.
            OverlayAnchor = anchor;
            Overlay = overlay;
            IsOverlayActive = true;
            IsModalOverlayActive = modal;
        }

        public virtual void DeactivateOverlay()
        {
            // Clears in the reverse order: flags first, then content and anchor.
            IsModalOverlayActive = false;
            IsOverlayActive = false;
            Overlay = null;
            OverlayAnchor = null;
        }
        #endregion

        #region Protected Methods

        protected virtual void OnIsModalOverlayActiveChanged(bool oldValue, bool newValue)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Repeated calls return here, so Dispose(bool) runs at most once, always with true.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
