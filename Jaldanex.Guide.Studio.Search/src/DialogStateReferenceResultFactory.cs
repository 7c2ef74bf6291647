/*
 * Links a visual view widget to the dialog state that directly contains it. GetVirtualReferences
 * creates a synthetic reference part, with the state as the referencing side and the widget as the
 * referenced side. The other members unpack that same pair: the state's name and resolved type,
 * and a reference type naming the view. Both GetVirtualReferences and CanHandleResult apply the
 * same visual-view test, so a hit is accepted only if both sides resolve.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Represents a DialogStateReferenceResultFactory.
    /// </summary>
    /// <seealso cref="Jaldanex.Guide.Studio.Search.ViewModels.ReferenceSearchResultFactoryBase" />
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class DialogStateReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        /// <inheritdoc />
        public override IEnumerable<IModelPart> GetVirtualReferences(
            IProjectContext projectContext, IModelPart modelPart)
        {
            // Non-widgets and widgets that are not visual views yield an empty sequence.
            if (!(modelPart is IWidget widget) || !IsVisualView(widget))
            {
                yield break;
            }

            // Only the direct parent counts; a view nested deeper under a dialog state gets no
            // reference here.
            if (widget.Parent is IDialogState dialogState)
            {
                // The argument order (state, widget) matches GetDialogState reading the
                // referencing side and GetVisualView reading the referenced side.
                yield return SearchUtils.CreateReferencePart(dialogState, widget);
            }
        }

        /// <inheritdoc />
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            IDialogState dialogState = GetDialogState(modelPart);
            IWidget visualView = GetVisualView(modelPart);

            // Both sides must resolve, which guarantees the non-null state and view that the other
            // members dereference.
            return dialogState != null && visualView != null;
        }

        /// <inheritdoc />
        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            IDialogState dialogState = GetDialogState(modelPart);
            return dialogState.Name;
        }

        /// <inheritdoc />
        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            IDialogState dialogState = GetDialogState(modelPart);

            var dataType = dialogState.ResolveType(projectContext);
            // A state whose type can't be resolved gets an empty type label.
            return dataType != null ? dataType.DefaultName : string.Empty;
        }

        /// <inheritdoc />
        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetDialogState(modelPart);
        }

        /// <inheritdoc />
        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            IWidget visualView = GetVisualView(modelPart);
            return string.Format(Resources.SearchResults_Widget_ReferenceType_ParentState, visualView.Name);
        }

        private IWidget GetVisualView(IModelPart modelPart)
        {
            IWidget widget = SearchUtils.GetReferencedPart<IWidget>(modelPart);

            // A widget that fails the view test is treated as absent, so CanHandleResult rejects
            // the hit.
            if (!IsVisualView(widget))
            {
                return null;
            }
           
            return widget;
        }

        private bool IsVisualView(IWidget widget)
        {
            // The null check comes first, so the extension checks never run on a missing widget.
            return widget != null
                && widget.IsVisualWidget()
                && widget.IsView();
        }

        private IDialogState GetDialogState(IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<IDialogState>(modelPart);
        }
    }
}
