/*
 * View model for one popup-on animation. Its position, sibling count and the animations it can
 * pick from all come from the parent configuration's PopupOnAnimations list. Everything else comes
 * from the base class.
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
    class PopupOnAnimationViewModel : AbstractViewTransitionAnimationViewModel, IPopupOnAnimationViewModel
    {
        #region Constructor(s)

        public PopupOnAnimationViewModel(IPopupOnAnimation popupOnAnimation, IProjectContext projectContext, Action<IViewTransitionAnimation, int> changeVtaOrderAction, IMenuFactory menuFactory, IRenameController renameController, IValueEditorProvider editorProvider, IModelElementService modelElementService, IDispatcher dispatcher)
            : base(popupOnAnimation, menuFactory, projectContext, renameController, changeVtaOrderAction, editorProvider, modelElementService, dispatcher)
        {
        }

        #endregion

        #region Methods

        public override void UpdateOrder()
        {
            var configuration = GetParentAsVtaConfig();
            // Order is the index of this animation within its parent configuration's popup-on
            // list.
            Order = configuration.PopupOnAnimations.IndexOf(ViewTransitionAnimation as IPopupOnAnimation);
            // OldOrder is reset to the same value, so both start out equal after a refresh.
            OldOrder = Order;
        }

        protected override int GetNumberOfSiblings()
        {
            // The count of popup-on animations in the same configuration, including this one.
            return GetParentAsVtaConfig().PopupOnAnimations.Count;
        }

        protected override IEnumerable<INamedElement> CollectVtaAnimations()
        {
            // Yields the animation referenced by each popup-on entry in the configuration, in list
            // order.
            return GetParentAsVtaConfig().PopupOnAnimations.Select(x => x.Animation);
        }

        #endregion
    }
}
