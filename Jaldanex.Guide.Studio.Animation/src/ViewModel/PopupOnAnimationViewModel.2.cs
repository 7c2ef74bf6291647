/*
 * Presents one popup-on animation in the animation list. All editing behavior comes from
 * `AbstractViewTransitionAnimationViewModel`. This class only binds ordering, sibling counting and
 * sibling collection to the parent config's `PopupOnAnimations` list, as the change-animation
 * model does with its own list.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Jaldanex.Guide.Studio.Animation;
    using Jaldanex.Guide.Studio.Controller;
    using Jaldanex.Guide.Studio.Editor.Property.Editor;
    using Jaldanex.Guide.Studio.Model.Actions;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.Widget;
    using Jaldanex.Guide.Ui.ViewModels;
    using Jaldanex.Guide.Utilities;
    internal class PopupOnAnimationViewModel : AbstractViewTransitionAnimationViewModel, IPopupOnAnimationViewModel
    {
        public PopupOnAnimationViewModel(
            IPopupOnAnimation popupOnAnimation,
            IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IMenuFactory menuFactory,
            IRenameController renameController,
            IValueEditorProvider valueEditorProvider,
            IModelElementService modelElementService,
            IDispatcher dispatcher)
            : base(popupOnAnimation, menuFactory, projectContext, renameController, changeOrderAction, valueEditorProvider, modelElementService, dispatcher)
        {
        }

        public override void UpdateOrder()
        {
            var vtaConfig = this.GetParentAsVtaConfig();
            // The position is the index of this animation in `PopupOnAnimations`. `OldOrder` is
            // set to the same value, so both agree after the refresh.
            this.Order = vtaConfig.PopupOnAnimations.IndexOf(this.ViewTransitionAnimation as IPopupOnAnimation);
            this.OldOrder = this.Order;
        }

        protected override int GetNumberOfSiblings()
        {
            // Reads the same list as `UpdateOrder` so that order and sibling count stay
            // consistent.
            return this.GetParentAsVtaConfig().PopupOnAnimations.Count;
        }

        protected override IEnumerable<INamedElement> CollectVtaAnimations()
        {
            // Returns each sibling's `Animation`, taken from the same `PopupOnAnimations` list.
            return this.GetParentAsVtaConfig().PopupOnAnimations.Select(x => x.Animation);
        }
    }
}
