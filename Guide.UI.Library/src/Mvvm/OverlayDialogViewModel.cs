/*
 * Keeps an overlay dialog window from closing until the subclass allows it.
 */
using System.ComponentModel;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public abstract class OverlayDialogViewModel : DialogViewModel
    {
        private bool _closingOverlay;

        public override void OnWindowClosing(CancelEventArgs eventArgs)
        {
            if (!_closingOverlay)
            {
                // Every close request is cancelled until SetClosingOverlay is called, and the flag
                // is never reset. The base handler still runs and sees the cancellation.
                eventArgs.Cancel = true;
            }

            base.OnWindowClosing(eventArgs);
        }

        protected void SetClosingOverlay()
        {
            _closingOverlay = true;
        }
    }
}
