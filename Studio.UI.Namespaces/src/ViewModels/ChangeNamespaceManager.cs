/*
 * Moves model parts into another namespace. CanRun checks the input. Run resets the result list,
 * lets the user pick a destination in a modal overlay when none is set, and moves each part that
 * can go there inside one ModelAction session. It then records the moved parts and shows one
 * toast. Destination keeps the overlay's choice, so a later Run on the same instance reuses it.
 * With the NonShared policy MEF gives each import its own instance, so these settable inputs are
 * not shared between callers.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

using Jaldanex.Guide.Studio.Core.UseCases;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Controller;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// Moves namespaces, events and datapool items into another namespace. Without a destination the user picks one
    /// in the <see cref="NamespaceSelectionOverlayViewModel"/>. A part that meets a namespace's part of the same name
    /// gets a free name; a notification tells of it.
    /// </summary>
    [Export(typeof(IUseCaseManager))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class ChangeNamespaceManager : IChangeNamespaceManager
    {
        private readonly INamespaceService _namespaceService;
        private readonly IWindowManager _windowManager;
        private readonly IDispatcher _dispatcher;
        private readonly IToastNotifier _toastNotifier;
        /// <summary>
        /// Replaced, never cleared in place, at the start of each Run. It stays empty when Run
        /// stops early, so MovedModelParts reports nothing after a cancelled or refused run.
        /// </summary>
        private List<IModelPart> _movedModelParts = new List<IModelPart>();

        [ImportingConstructor]
        public ChangeNamespaceManager(INamespaceService namespaceService, IWindowManager windowManager, IDispatcher dispatcher,
            IToastNotifier toastNotifier)
        {
            _namespaceService = namespaceService;
            _windowManager = windowManager;
            _dispatcher = dispatcher;
            _toastNotifier = toastNotifier;
        }

        public IViewModel Owner { get; set; }

        public IProjectContext ProjectContext { get; set; }

        public INamespace Destination { get; set; }

        public IEnumerable<IModelPart> ModelParts { get; set; }

        public IControlAnchor DialogAnchor { get; set; }

        public IEnumerable<IModelPart> MovedModelParts => _movedModelParts;

        public bool CanRun()
        {
            var parts = ModelParts?.ToList() ?? new List<IModelPart>();
            // The root namespace lies in no namespace and stays where it is.
            if (!parts.Any() || !parts.All(part => part.IsValid() && part.GetNamespace() != null))
            {
                return false;
            }

            // With no destination yet the check passes, because the overlay offers only targets
            // that every part can move to. With a destination set, a single part that cannot move
            // there blocks the whole run.
            return Destination == null || parts.All(part => _namespaceService.CanMoveToNamespace(part, Destination));
        }

        public async Task Run()
        {
            _movedModelParts = new List<IModelPart>();
            if (!CanRun())
            {
                return;
            }

            var parts = ModelParts.ToList();
            if (Destination == null && !SelectDestination(parts))
            {
                return;
            }

            // Filters again against the final destination, so only parts accepted for it are
            // moved; Notify compares this count with the count of all parts.
            var movable = parts.Where(part => _namespaceService.CanMoveToNamespace(part, Destination)).ToList();
            int renamedCount = 0;
            await ModelAction.Execute(ProjectContext, session =>
            {
                foreach (IModelPart part in movable)
                {
                    // A true result is counted as a part that had to take a free name because its
                    // name clashed in the destination.
                    if (_namespaceService.MoveToNamespace(session, ProjectContext, part, Destination))
                    {
                        renamedCount++;
                    }
                }
            });

            _movedModelParts = movable;
            Notify(parts.Count, movable.Count, renamedCount);
        }

        private bool SelectDestination(IList<IModelPart> parts)
        {
            // The distinct source namespaces decide the overlay setup. With one source, that
            // namespace is preselected and the tooltip depends on whether every part is a
            // namespace. Several sources use the multi-namespace initializer.
            var sourceNamespaces = parts.Select(part => part.GetNamespace()).Distinct().ToList();
            INamespaceSelectionOverlayInitializer initializer = sourceNamespaces.Count == 1
                ? new NamespaceSelectionOverlayInitializer(sourceNamespaces[0], parts.All(part => part is INamespace))
                : (INamespaceSelectionOverlayInitializer)new MultiNamespaceSelectionOverlayInitializer(sourceNamespaces);
            var overlay = new NamespaceSelectionOverlayViewModel(initializer,
                target => parts.All(part => _namespaceService.CanMoveToNamespace(part, target)), ProjectContext, _windowManager, _dispatcher)
            {
                DialogAnchor = DialogAnchor
            };

            // Shown as a modal dialog under the workbench view model found from Owner. Only an
            // explicit true counts as accepted; a null or false result leaves no destination.
            bool? accepted = _windowManager.ShowDialog(overlay, Owner.FindTypedViewModel<IWorkbenchViewModel>());
            Destination = accepted == true ? overlay.SelectedNamespace : null;
            // The overlay's tree is disposed only after its selection has been read, which
            // detaches its nodes' event handlers from the namespaces.
            overlay.Tree.Dispose();
            return Destination != null;
        }

        private void Notify(int partCount, int movedCount, int renamedCount)
        {
            // Example: 3 parts, 3 moved and 0 renamed give the success toast. 3 moved with 1
            // renamed give the all-moved info toast. 2 of 3 moved give the partial info toast,
            // whatever the renamed count.
            if (renamedCount == 0 && movedCount == partCount)
            {
                Show(ToastNotificationPriority.Success, Resources.ChangeNamespaceManager_Success_Title, Resources.ChangeNamespaceManager_Success_Description);
            }
            else if (movedCount == partCount)
            {
                Show(ToastNotificationPriority.Info, Resources.ChangeNamespaceManager_AllDuplicateNames_Title, Resources.ChangeNamespaceManager_AllDuplicateNames_Description);
            }
            else
            {
                Show(ToastNotificationPriority.Info, Resources.ChangeNamespaceManager_SomeDuplicateNames_Title, Resources.ChangeNamespaceManager_SomeDuplicateNames_Description);
            }
        }

        private void Show(ToastNotificationPriority priority, string header, string content)
        {
            _toastNotifier.Show(new ToastNotification { Priority = priority, Header = header, Content = content });
        }
    }
}
