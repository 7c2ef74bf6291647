/*
 * Links a visual widget to the root template it belongs to. GetVirtualReferences pairs each visual
 * widget with its root template, with the template as the referencing side and the widget as the
 * referenced side. CanHandleResult accepts a pair only when the template has a visual root and the
 * widget's own root template equals that template. Name and result type come from the template,
 * and the reference type names the widget.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The reference result factory for a parent template
    /// </summary>
    /// <seealso cref="Jaldanex.Guide.Studio.Search.ViewModels.ReferenceSearchResultFactoryBase" />
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class ParentTemplateReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        /// <inheritdoc />
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // Non-widgets and non-visual widgets produce no reference.
            if (!(modelPart is IWidget widget) || !widget.IsVisualWidget())
            {
                yield break;
            }
            
            IWidgetTemplate rootTemplate = widget.GetRootTemplate();
            // A widget that belongs to no template yields nothing.
            if (rootTemplate == null)
            {
                yield break;
            }

            yield return SearchUtils.CreateReferencePart(rootTemplate, widget);
        }

        /// <inheritdoc />
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            IWidgetTemplate parent = GetReferencingTemplate(modelPart);
            IWidget child = GetReferencedWidget(modelPart);

            // Re-checks that the pair is consistent, so a reference whose widget now has a
            // different root template is rejected.
            return ChildIsInTheTemplate(parent, child);
        }

        private bool ChildIsInTheTemplate(IWidgetTemplate parent, IWidget child)
        {
            // Equals is used instead of a reference comparison, so any equality the template type
            // defines applies.
            return parent != null
                && child != null
                && Equals(child.GetRootTemplate(), parent);
        }

        /// <inheritdoc />
        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            IWidgetTemplate parent = GetReferencingTemplate(modelPart);
            // Not null here, because CanHandleResult has already required the template.
            return parent.Name;
        }

        /// <inheritdoc />
        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            IWidgetTemplate parent = GetReferencingTemplate(modelPart);
            // The template's own TemplateType supplies the label, so no project context is needed.
            return parent.TemplateType.DefaultName;
        }

        /// <inheritdoc />
        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingTemplate(modelPart);
        }

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            IWidget widget = GetReferencedWidget(modelPart);
            // The widget is known to be non-null, since CanHandleResult required it.
            return string.Format(Resources.SearchResults_Widget_ReferenceType_ParentView, widget.Name);
        }

        private IWidget GetReferencedWidget(IModelPart modelPart)
        {
            return SearchUtils.GetReferencedPart<IWidget>(modelPart);
        }

        private IWidgetTemplate GetReferencingTemplate(IModelPart modelPart)
        {
            IWidgetTemplate parent = SearchUtils.GetReferencingPart<IWidgetTemplate>(modelPart);
            // Templates without a root, or whose root is not a visual widget, are treated as
            // absent.
            if (parent?.Root == null || !parent.Root.IsVisualWidget())
            {
                return null;
            }

            return parent;
        }
    }
}
