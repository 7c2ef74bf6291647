// Stand-in for the Studio editor (host program, not in this repository): hands the Studio the views of the
// widget property link overlays.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Views
{
    [Export(typeof(IResourceProvider))]
    public class AnimationLinkResourceProvider : IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[] { new Uri("Studio.Workbench;component/Views/AnimationLinkResources.xaml", UriKind.Relative) };
        }
    }
}
