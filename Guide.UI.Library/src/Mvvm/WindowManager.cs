/*
 * Keeps one WPF Window per window view model in a dictionary, creating windows through a
 * WindowFactory, showing them modeless or as dialogs and closing them by view model. Each new
 * window is registered and hooked to Closed and Closing before it is shown; the Closed handler
 * notifies and disposes the view model, drops its entry and raises LastWindowClosed when none
 * remain. Overlays live on the view models: ShowOverlay gives one to the owner and blanks the
 * rest, a dialog puts a modal empty overlay on all others while it runs, and CloseOverlay clears
 * all. Exported to MEF as a single shared IWindowManager.
 */
namespace Jaldanex.Guide.Ui.Mvvm
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using Jaldanex.Guide.Utilities;

    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IWindowManager))]
    public class WindowManager : IWindowManager
    {
        /// <summary>
        /// Lets code in the same assembly replace the factory set by the constructor; only later
        /// window creations use the new one.
        /// </summary>
        internal WindowFactory WindowFactory
        {
            set
            {
                _windowFactory = value;
            }
        }

        public IMainWindowViewModel MainWindow { get; set; }

        #region Events

        /// <summary>
        /// Raised by OnWindowClosed after the closed window's entry is removed and no registered
        /// window remains.
        /// </summary>
        public event EventHandler LastWindowClosed;

        #endregion

        #region Construction
        public WindowManager()
        {
            _currentWindows = new Dictionary<IWindowViewModel, Window>();
            _windowFactory = new WindowFactory();

        }
        #endregion

        #region Public Methods

        public void Show(IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            // A view model may own at most one registered window; ShowOrActivate is the variant
            // that reuses an existing one.
            if (_currentWindows != null && _currentWindows.ContainsKey(windowViewModel))
            {
                throw new NotSupportedException("A Window for this ViewModel already exists and may not be created again.");
            }

            CreateAndShowWindow(windowViewModel);
        }

        public void ShowOrActivate(IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }
            Window existingWindow;
            if (_currentWindows != null && _currentWindows.TryGetValue(windowViewModel, out existingWindow))
            {
                existingWindow.Activate();
            }
            else
            {
                CreateAndShowWindow(windowViewModel);
            }

        }

        /// <summary>
        /// Blocks until the dialog closes and returns WPF's ShowDialog result; a null owner leaves
        /// the dialog unowned, and an owner with no registered window throws ApplicationException.
        /// </summary>
        public bool? ShowDialog(IDialogViewModel dialogViewModel, IWindowViewModel ownerViewModel)
        {
            if (dialogViewModel == null)
            {
                throw new ArgumentNullException("dialogViewModel");
            }

            return ShowDialogBase(dialogViewModel, ownerViewModel);
        }

        public void SetDialogResultAndCloseWindow(bool? dialogResult, IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            var windowForViewModel = GetWindowForWindowViewModel(windowViewModel);
            // WPF accepts DialogResult only on a window shown as a dialog, so this view model must
            // have come through ShowDialog.
            windowForViewModel.DialogResult = dialogResult;
            windowForViewModel.Close();
        }

        public void ShowOverlay(object overlay, IWindowViewModel ownerViewModel, object anchor, bool modal)
        {
            Precondition.IsNotNull(overlay, "overlay");
            Precondition.IsNotNull(ownerViewModel, "ownerViewModel");
            // The owner, matched by reference, gets the overlay; every other registered view model
            // gets an empty non-modal overlay, which for WindowViewModel still marks it active. If
            // the owner has no window, none gets the content.
            foreach (var window in _currentWindows.Keys)
            {
                if (window == ownerViewModel)
                {
                    window.ActivateOverlay(overlay, anchor, modal);
                }
                else
                {
                    window.ActivateOverlay(null, null, false);
                }
            }
        }

        public void CloseOverlay()
        {
            foreach (var window in _currentWindows.Keys)
            {
                window.DeactivateOverlay();
            }
        }

        public void CloseWindow(IWindowViewModel windowViewModel)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            var windowForViewModel = GetWindowForWindowViewModel(windowViewModel);
            windowForViewModel.Close();
        }

        /// <summary>
        /// Counts registered windows, which OnWindowClosed removes as they close.
        /// </summary>
        public bool IsAnyWindowOpen()
        {
            return _currentWindows.Count != 0;
        }

        public void CloseAllWindows()
        {
            // Iterates a copy because closing a window runs OnWindowClosed, which removes its
            // entry from the live dictionary.
            var toClose = _currentWindows.ToDictionary(currentWindow => currentWindow.Key, currentWindow => currentWindow.Value);

            foreach (var window in toClose)
            {
                CloseWindow(window.Key);
            }
        }
        #endregion

        #region Private Methods
        private bool? ShowDialogBase(IDialogViewModel dialogViewModel, IWindowViewModel ownerViewModel)
        {
            var window = CreateNewWindow(dialogViewModel, ownerViewModel);

            // The dialog is already registered by CreateNewWindow, so it is skipped while all
            // other view models get an empty modal overlay that stays until ShowDialog returns.
            foreach (var w in _currentWindows.Keys.Where(x => x != dialogViewModel))
            {
                w.ActivateOverlay(null, null, true);
            }
            var result = window.ShowDialog();
            // Clears overlays on every view model still registered, whatever the dialog result.
            foreach (var w in _currentWindows.Keys)
            {
                w.DeactivateOverlay();
            }
            return result;
        }

        private void CreateAndShowWindow(IWindowViewModel windowViewModel)
        {
            var created = CreateNewWindow(windowViewModel);
            created.Show();
        }

        private Window CreateNewWindow(IWindowViewModel windowViewModel, IWindowViewModel ownerViewModel = null)
        {
            if (windowViewModel == null)
            {
                throw new ArgumentNullException("windowViewModel");
            }

            // The view model is later registered with Dictionary.Add, which throws
            // ArgumentException if it already has a window.
            var createdWindow = _windowFactory.CreateAndBindWindowForViewModel(windowViewModel);
            if (createdWindow == null)
            {
                throw new ApplicationException("No Window could be created for the passed ViewModel.");
            }

            if (ownerViewModel != null)
            {
                // Owner lookup happens before registration, so an unknown owner throws and leaves
                // nothing registered.
                createdWindow.Owner = GetWindowForWindowViewModel(ownerViewModel);
            }

            // Register for Closed and Closing event and handle them internally.
            createdWindow.Closed += OnWindowClosed;
            // Both handlers are removed again in OnWindowClosed, so the manager keeps no
            // subscription on a closed window.
            createdWindow.Closing += OnWindowClosing;

            // Register Window.
            _currentWindows.Add(windowViewModel, createdWindow);

            return createdWindow;
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            var window = sender as Window;

            if (window == null)
            {
                return;
            }

            // Notifies and disposes the view model before removing it; removal must come before
            // the IsAnyWindowOpen check so that closing the last window raises LastWindowClosed.
            var windowViewModel = TryGetWindowViewModelForWindow(window);
            if (windowViewModel != null)
            {
                windowViewModel.OnWindowClosed();
                windowViewModel.Dispose();
                _currentWindows.Remove(windowViewModel);
            }

            // Unregister event handler
            window.Closed -= OnWindowClosed;
            window.Closing -= OnWindowClosing;
            if (!IsAnyWindowOpen())
            {
                RaiseLastWindowClosed();
            }
        }

        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var window = sender as Window;

            if (window == null)
            {
                return;
            }

            var windowViewModel = TryGetWindowViewModelForWindow(window);

            if (windowViewModel != null)
            {
                // Passes WPF's CancelEventArgs through, so setting Cancel in a view model handler
                // keeps the window open.
                windowViewModel.OnWindowClosing(e);
            }
        }

        private Window TryGetWindowForWindowViewModel(IWindowViewModel windowViewModel)
        {
            if (!_currentWindows.TryGetValue(windowViewModel, out var existingWindow))
            {
                return null;
            }
            return existingWindow;
        }

        private Window GetWindowForWindowViewModel(IWindowViewModel windowViewModel)
        {
            var result = TryGetWindowForWindowViewModel(windowViewModel);

            // Callers that need the window treat an unregistered view model as an error instead of
            // getting null.
            if (result == null)
            {
                throw new ApplicationException("The Window for the passed ViewModel could not be found.");
            }

            return result;
        }

        private void RaiseLastWindowClosed()
        {
            LastWindowClosed?.Invoke(this, EventArgs.Empty);
        }

        private IWindowViewModel TryGetWindowViewModelForWindow(Window window)
        {
            // Linear search over the values; with no match FirstOrDefault yields a default pair
            // whose Key is null, which callers test for.
            var keyValue = _currentWindows.FirstOrDefault(x => Equals(x.Value, window));
            return keyValue.Key;
        }
        #endregion

        #region Fields
        private readonly IDictionary<IWindowViewModel, Window> _currentWindows;
        private WindowFactory _windowFactory;
        #endregion
    }
}
