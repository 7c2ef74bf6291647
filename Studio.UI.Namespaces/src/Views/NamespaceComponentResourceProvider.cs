using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Namespaces.Views
{
    /// <summary>
    /// This class provides the resource file of the namespace views.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class NamespaceComponentResourceProvider : IResourceProvider
    {
        /// <inheritdoc />
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[]
            {
                new Uri("Studio.UI.Namespaces;Component/src/Namespaces/Views/Resources.xaml", UriKind.Relative)
            };
        }
    }
}
