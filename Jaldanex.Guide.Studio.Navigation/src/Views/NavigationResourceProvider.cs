/*
 * Exported through MEF as an IResourceProvider. It returns one relative pack URI pointing to the
 * navigation views' XAML in this assembly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Navigation.Views
{
    /// <summary>
    /// Provides the views of the navigation panels.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class NavigationResourceProvider : IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            // The ";component" part names the assembly holding the XAML; the rest is its path in
            // that assembly.
            return new[] { new Uri("Jaldanex.Guide.Studio.Navigation;component/src/Views/Resources.xaml", UriKind.Relative) };
        }
    }
}
