/*
 * Exported through MEF as a resource provider. It returns a single relative URI for Resources.xaml
 * in the Studio.UI.Datapool component, in a new array on each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Datapool.Views
{
    /// <summary>
    /// Provides the resource file of the datapool views.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class DatapoolComponentResourceProvider : IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[]
            {
                new Uri("Studio.UI.Datapool;Component/src/Views/Resources.xaml", UriKind.Relative)
            };
        }
    }
}
