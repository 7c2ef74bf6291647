/*
 * Contract for importing a Photoshop asset into a project, either into a widget placed at x, y or
 * as extracted images only.
 */
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    internal interface IPsdImportController
    {
        IWidget Import(IProjectContext projectContext, IAsset asset, int x, int y);

        bool GenerateImages(IProjectContext projectContext, IAsset asset);
    }
}
