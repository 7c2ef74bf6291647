/*
 * One entry animation in the entry animation list of a view or template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Entry-animation form of the VTA item view model. Each override reads the EntryAnimations
    /// list of the parent configuration.
    /// </summary>
    class EntryAnimationViewModel : AbstractViewTransitionAnimationViewModel, IEntryAnimationViewModel
    {
        public EntryAnimationViewModel(IEntryAnimation entryAnimation, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeVtaOrderAction, IMenuFactory menuFactory, IRenameController renameController, IValueEditorProvider editorProvider, IModelElementService modelElementService, IDispatcher dispatcher)
            : base(entryAnimation, menuFactory, projectContext, renameController, changeVtaOrderAction, editorProvider, modelElementService, dispatcher)
        {
        }

        public override void UpdateOrder()
        {
            var configuration = GetParentAsVtaConfig();
            // Order is the zero-based index of this animation in the parent's EntryAnimations, so
            // the third entry gets 2.
            Order = configuration.EntryAnimations.IndexOf(ViewTransitionAnimation as IEntryAnimation);
            // OldOrder is given the same index, so the two agree after every refresh.
            OldOrder = Order;
        }

        protected override int GetNumberOfSiblings()
        {
            // The count covers the whole EntryAnimations list, including this animation itself.
            return GetParentAsVtaConfig().EntryAnimations.Count;
        }

        protected override IEnumerable<INamedElement> CollectVtaAnimations()
        {
            // Maps each entry animation of the parent configuration to its Animation element, in
            // list order.
            return GetParentAsVtaConfig().EntryAnimations.Select(x => x.Animation);
        }
    }
}
