/*
 * Exports a resource provider through MEF that supplies one relative URI to the plug-in's XAML
 * resource dictionary, returned as a new one-element array on every call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Photoshop.Views
{
    [Export(typeof(Ui.Tools.IResourceProvider))]
    internal class PhotoshopResourceProvider : Ui.Tools.IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[]
            {
                new Uri("Studio.UI.Photoshop;Component/src/Photoshop/Views/Resources.xaml",
                        UriKind.Relative),
            };
        }
    }
}
