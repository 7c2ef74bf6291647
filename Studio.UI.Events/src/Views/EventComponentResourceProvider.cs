/*
 * Exported through MEF as an IResourceProvider, it yields one relative URI in WPF's
 * assembly;Component/path form, pointing at the Resources.xaml of the events views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Events.Views
{
    /// <summary>
    /// Provides the resource file of the events views.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class EventComponentResourceProvider : IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[]
            {
                new Uri("Studio.UI.Events;Component/src/Views/Resources.xaml", UriKind.Relative)
            };
        }
    }
}
