/*
 * Hands the Studio the plug-in's resource dictionary, which holds the view of the asset library panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Assets.Views
{
    [Export(typeof(Ui.Tools.IResourceProvider))]
    internal class AssetResourceProvider : Ui.Tools.IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[] { new Uri("Jaldanex.Guide.Studio.Assets;component/src/Views/Resources.xaml", UriKind.Relative) };
        }
    }
}
