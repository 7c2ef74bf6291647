/*
 * Declares two operations on change animations: adding one for a source element, and changing the
 * target of an existing one together with its view model, each given an untyped anchor object.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Animation.View;
using Jaldanex.Guide.Studio.Animation.View.FocusScopes;
using Jaldanex.Guide.Studio.Animation.ViewModel;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Workbench.Contract.Windows.Types;

namespace Jaldanex.Guide.Studio.Animation.Controller {
    internal interface IChangeAnimationOverlayController {
        /// <summary>
        /// The caller supplies the creation step as a callback that takes a WidgetOrTemplate and
        /// returns a Task.
        /// </summary>
        void AddChangeAnimation(IProjectContext projectContext, WidgetOrTemplate source, Func<WidgetOrTemplate, Task> createChangeAnimation, IWorkbenchViewModel workbenchViewModel, object anchor);

        void ChangeAnimationTarget(IChangeAnimation changeAnimation, IProjectContext projectContext, WidgetOrTemplate source, ChangeAnimationViewModel changeAnimationViewModel, object anchor);
    }
}
