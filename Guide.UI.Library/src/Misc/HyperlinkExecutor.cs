/*
 * Opens a hyperlink through the operating system shell and reports any failure in an error dialog
 * instead of throwing. MEF exports it as IHyperlinkExecutor with a shared creation policy, so
 * every importer in a container receives the same instance, and the window manager it needs is
 * imported through the constructor.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Jaldanex.Guide.Properties;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Ui.Misc
{
    using Resources = Jaldanex.Guide.Properties.Resources;
    /// <summary>
    ///     Implements an executor that can start hyperlinks
    /// </summary>
    [Export(typeof(IHyperlinkExecutor))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class HyperlinkExecutor : IHyperlinkExecutor
    {
        /// <summary>
        /// Owner of the error dialog; used only when starting the link fails.
        /// </summary>
        private readonly IWindowManager _windowManager;

        /// <summary>
        ///     Initializes a new instance of the <see cref="HyperlinkExecutor"/> class.
        /// </summary>
        /// <param name="windowManager">The window manager.</param>
        [ImportingConstructor]
        public HyperlinkExecutor(IWindowManager windowManager)
        {
            _windowManager = windowManager;
        }

        /// <summary>
        ///     Starts the specified hyperlink.
        /// </summary>
        /// <param name="hyperlink">The hyperlink.</param>
        public void Start(string hyperlink)
        {
            try
            {
                // Process.Start with a single string hands it to the shell, which opens a URL in
                // the browser or a file with its associated program.
                Process.Start(hyperlink);
            }
            catch (Exception)
            {
                // Every exception, such as one for a missing file or an unknown scheme, ends here,
                // so the caller never sees it.
                ShowHyperlinkErrorDialog(hyperlink, _windowManager);
            }
        }

        /// <summary>
        ///     Shows the hyperlink error dialog.
        /// </summary>
        /// <param name="hyperlink">The hyperlink string.</param>
        /// <param name="windowManager">The window manager.</param>
        private static void ShowHyperlinkErrorDialog(string hyperlink, IWindowManager windowManager)
        {
            // The resource text is a format string that receives the hyperlink as its argument.
            var message = string.Format(Resources.ContentViewModel_Error_OpenHyperlink, hyperlink);

            DialogUtils.ShowOkDialog(
                Resources.ContentViewModel_Title_OpenHyperlinkError,
                message,
                string.Empty,
                MessageType.Error,
                windowManager);
        }
    }
}
