/*
 * Exports, through MEF, a provider listing the XAML resource dictionaries that style and skin the
 * main window.
 */
using Jaldanex.Guide.Ui.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui
{
    /// <summary>
    /// Resource provider for the shell.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class ShellResourceProvider : IResourceProvider
    {
        /// <inheritdoc/>
        public IEnumerable<Uri> GetResourceUris()
        {
            // Each call builds a new array; the first URI is relative, while the other two are
            // absolute pack URIs into the library assembly.
            return new Uri[] {
                new Uri("Monitor.UI.Shell;Component/Ui/Resources.xaml", UriKind.Relative),
                new Uri("pack://application:,,,/Monitor.UI.Library;component/Ui/Resources/Resources.xaml"),
                new Uri("pack://application:,,,/Monitor.UI.Library;component/Ui/Resources/SkinResources.xaml"),
            };
        }
    }
}
