/*
 * Links a visual widget found by search, one that is not itself a view, to the view that contains
 * it, and answers the result list's questions about that link. GetVirtualReferences builds the
 * reference part from the widget and its view. The other members take such a reference part and
 * read its two sides back through SearchUtils. They check that the referencing side is a visual
 * view and the referenced side is a visual widget that is not a view. Only CanHandleResult copes
 * with parts that fail these checks, so it must return true before the name and type methods are
 * called.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Reference factory which determines the original widget which is placed in the search result (view) for search results of widgets located the a view.
    /// The reference is used in the search result list to select the original result.
    /// </summary>
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class ParentViewReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        /// <inheritdoc cref="IReferenceSearchResultFactory"/>
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // The cast yields null for any part that is not a widget, and IsVisualWidgetInView
            // rejects null, so such parts produce an empty sequence.
            IWidget widget = modelPart as IWidget;
            if (!IsVisualWidgetInView(widget))
            {
                yield break;
            }

            // Because this method is an iterator, these checks run only when the caller enumerates
            // the result, and it yields at most one reference.
            IWidget parentView = widget.GetView();
            if (parentView == null)
            {
                yield break;
            }

            // The containing view is passed first and the found widget second.
            yield return SearchUtils.CreateReferencePart(parentView, widget);
        }

        /// <inheritdoc cref="IReferenceSearchResultFactory"/>
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            IWidget referencingWidget = GetReferencingVisualView(modelPart);
            IWidget referencedWidget = GetReferencedVisualWidget(modelPart);

            // Both sides must pass their checks. A reference from a view to another view fails
            // because its referenced side is a view, and one whose referencing side is a plain
            // widget fails IsVisualView.
            return referencedWidget != null && referencingWidget != null;
        }

        /// <inheritdoc cref="IReferenceSearchResultFactory"/>
        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingVisualView(modelPart);
        }

        /// <inheritdoc cref="IReferenceSearchResultFactory"/>
        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencingView = GetReferencingVisualView(modelPart);
            // There is no null check here. If the referencing side is not a visual view,
            // referencingView is null and this line throws, so it relies on CanHandleResult having
            // returned true.
            return referencingView.Name;
        }

        /// <inheritdoc cref="IReferenceSearchResultFactory"/>
        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencingView = GetReferencingVisualView(modelPart);
            // The same precondition applies: the result type comes from the containing view's
            // resolved type, not from the found widget.
            var type = referencingView.ResolveType(projectContext);
            return type.DefaultName;
        }

        /// <inheritdoc cref="IReferenceSearchResultFactory"/>
        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedWidget = GetReferencedVisualWidget(modelPart);
            // The found widget's name fills the placeholder in the resource format string, which
            // also needs a referenced side that passed the checks.
            return string.Format(Resources.SearchResults_Widget_ReferenceType_ParentView, referencedWidget.Name);
        }

        private IWidget GetReferencingVisualView(IModelPart modelPart)
        {
            var widget = SearchUtils.GetReferencingPart<IWidget>(modelPart);
            if (widget == null)
            {
                return null;
            }

            if (!IsVisualView(widget))
            {
                return null;
            }

            return widget;
        }

        private IWidget GetReferencedVisualWidget(IModelPart modelPart)
        {
            var widget = SearchUtils.GetReferencedPart<IWidget>(modelPart);
            if (widget == null)
            {
                return null;
            }

            if (!IsVisualWidgetInView(widget))
            {
                return null;
            }

            return widget;
        }

        /// <summary>
        /// This differs from IsVisualWidgetInView only in the IsView test, so no widget satisfies
        /// both.
        /// </summary>
        private bool IsVisualView(IWidget widget)
        {
            return widget != null && widget.IsVisualWidget() && widget.IsView();
        }

        private bool IsVisualWidgetInView(IWidget widget)
        {
            return widget != null && widget.IsVisualWidget() && !widget.IsView();
        }
    }
}
