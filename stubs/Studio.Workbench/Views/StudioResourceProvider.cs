// Stand-in for the Studio editor (host program, not in this repository): hands the Studio's shared view
// resources and the views of the widget property link overlays to the Studio, which merges every exported
// resource provider's dictionaries.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Views
{
    [Export(typeof(IResourceProvider))]
    public class StudioResourceProvider : IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[]
            {
                new Uri("Studio.Workbench;component/Views/StudioResources.xaml", UriKind.Relative),
                new Uri("Studio.Workbench;component/Views/AnimationLinkResources.xaml", UriKind.Relative)
            };
        }
    }
}
