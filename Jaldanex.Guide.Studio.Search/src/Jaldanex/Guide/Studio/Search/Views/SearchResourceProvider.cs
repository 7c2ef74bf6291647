using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Search.Views
{
    /// <summary>
    /// Provides the views of the search box, the search overlay and the previews.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class SearchResourceProvider : IResourceProvider
    {
        public IEnumerable<Uri> GetResourceUris()
        {
            return new[] { new Uri("Jaldanex.Guide.Studio.Search;component/src/Jaldanex/Guide/Studio/Search/Views/SearchViews.xaml", UriKind.Relative) };
        }
    }
}
