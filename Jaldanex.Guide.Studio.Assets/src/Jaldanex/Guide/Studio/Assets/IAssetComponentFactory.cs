/*
 * Contract for building an asset library view model for a project from the asset descriptions it
 * should show.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Assets.ViewModels;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Assets
{
    public interface IAssetComponentFactory
    {
        IAssetComponentViewModel CreateAssetComponent(IProjectContext projectContext, IEnumerable<IAssetDescription> description);
    }
}
