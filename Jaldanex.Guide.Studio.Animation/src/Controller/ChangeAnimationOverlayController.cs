/*
 * Shows the destination overlay of change animations: to add a change animation (the chosen destination
 * goes to the caller's create function) and to re-target one (the chosen destination becomes its target).
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Animation.ViewModel;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.Controller
{
    /// <summary>
    /// The class is exported through MEF, and its window manager and service are imported through
    /// the constructor.
    /// </summary>
    [Export(typeof(IChangeAnimationOverlayController))]
    internal class ChangeAnimationOverlayController : IChangeAnimationOverlayController
    {
        private readonly IWindowManager _windowManager;
        private readonly IVtaService _vtaService;

        [ImportingConstructor]
        public ChangeAnimationOverlayController(IWindowManager windowManager, IVtaService vtaService)
        {
            _windowManager = windowManager;
            _vtaService = vtaService;
        }

        public void AddChangeAnimation(IProjectContext projectContext, WidgetOrTemplate source, Func<WidgetOrTemplate, Task> createChangeAnimation,
            IWorkbenchViewModel workbenchViewModel, object anchor)
        {
            // The chosen destination goes unchanged to the caller's function, and the task that
            // function returns is not awaited.
            ShowOverlay(projectContext, source, workbenchViewModel, anchor, destination => createChangeAnimation(destination));
        }

        public void ChangeAnimationTarget(IChangeAnimation changeAnimation, IProjectContext projectContext, WidgetOrTemplate source,
            ChangeAnimationViewModel changeAnimationViewModel, object anchor)
        {
            // The workbench that owns the overlay is found from the change animation's view model.
            // The re-target runs as a model action, which hands SetChangeAnimationTarget the
            // session it works in.
            ShowOverlay(projectContext, source, changeAnimationViewModel.FindTypedViewModel<IWorkbenchViewModel>(), anchor,
                destination => ModelAction.Execute(projectContext,
                    session => _vtaService.SetChangeAnimationTarget(session, projectContext, changeAnimation, destination)));
        }

        private void ShowOverlay(IProjectContext projectContext, WidgetOrTemplate source, IWorkbenchViewModel workbench, object anchor,
            Func<WidgetOrTemplate, Task> accept)
        {
            // The overlay lists destinations for the given project and source widget or template.
            var overlay = new ChangeAnimationOverlayViewModel(projectContext, source)
            {
                DialogAnchor = anchor,
                AcceptCallback = viewModel =>
                {
                    // The dialog closes before accept runs. The returned task is fired and
                    // forgotten, so the callback returns without waiting for the model change.
                    _windowManager.SetDialogResultAndCloseWindow(true, viewModel);
                    accept(viewModel.SelectedNode.Data).FireAndForget();
                },
                DiscardCallback = viewModel => _windowManager.SetDialogResultAndCloseWindow(false, viewModel)
            };
            // The workbench is passed as the owner of the dialog. Discarding closes it with a
            // false result and calls nothing.
            _windowManager.ShowDialog(overlay, workbench);
        }
    }
}
