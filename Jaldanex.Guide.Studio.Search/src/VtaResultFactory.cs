/*
 * Turns widgets that are direct children of a view transition animation into search results in the
 * Vtas category, named by their element name and shown with the animation's icon.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchResultFactory))]
    internal class VtaResultFactory : SearchResultFactoryBase
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            if (!(modelPart is IWidget widget))
                return false;

            // Only the immediate parent is checked, so a widget nested deeper inside an animation
            // is not accepted.
            return widget.Parent is IViewTransitionAnimation;
        }

        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
        {
            return DefaultSearchCategories.Vtas;
        }

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.ToElementName(projectContext);
        }

        public override IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.GetNearest<IViewTransitionAnimation>();
        }
    }
}
