/*
 * Supplies a sequence of resource URIs for callers to enumerate.
 */
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.Tools
{
    public interface IResourceProvider
    {
        IEnumerable<Uri> GetResourceUris();
    }
}
