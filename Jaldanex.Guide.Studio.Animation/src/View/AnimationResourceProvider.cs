/*
 * Hands the Studio the plug-in's resource dictionary: the views of the animation editor, the view
 * transition animation panel and the change animation destination overlay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Animation.View
{
    [Export(typeof(Ui.Tools.IResourceProvider))]
    internal class AnimationResourceProvider : Ui.Tools.IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[] { new Uri("Jaldanex.Guide.Studio.Animation;component/src/View/Resources.xaml", UriKind.Relative) };
        }
    }
}
