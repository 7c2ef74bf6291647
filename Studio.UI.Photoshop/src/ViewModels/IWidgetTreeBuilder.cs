/*
 * Builds a widget hierarchy from a parsed PSD document, given the asset's folder relative to the
 * project resource directory.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    internal interface IWidgetTreeBuilder
    {
        IWidget CreateWidgets(IProjectContext projectContext, PsdDocument document, string assetSubfolder);
    }
}
