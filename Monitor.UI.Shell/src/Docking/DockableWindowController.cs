/*
 * Creates dockable windows from component factories and keeps the shell's list of open windows in
 * step. A window is created either from a saved layout entry or from a menu choice. For a saved
 * entry, the factory is found by content id prefix and the saved id is kept. For a menu choice, a
 * new id is made from the factory's base, and the new window becomes the active one. Every window
 * gets a close command that removes it from the shell and disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;
using Jaldanex.Guide.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using log4net;
using MonitorTexts = Jaldanex.Guide.Monitor.Properties.Resources;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    [Export(typeof(IDockableWindowController))]
    internal class DockableWindowController : IDockableWindowController
    {
        private readonly IEnumerable<IDockableComponentFactory> _dockComponentFactories;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(DockableWindowController));

        [ImportingConstructor]
        public DockableWindowController(
            [ImportMany] IEnumerable<IDockableComponentFactory> dockComponentFactories)
        {
            _dockComponentFactories = dockComponentFactories;
        }

        public IDockableWindowViewModel CreateDockableComponent(IShellViewModel shellViewModel,
            DockableWindowProperties properties)
        {
            try
            {
                // The first factory whose ContentIdBase prefixes the saved id wins: with bases
                // "map" and "map3d", an id "map3d_x" goes to whichever of the two comes first in
                // the imported sequence.
                IDockableComponentFactory factory = _dockComponentFactories
                    .First(x => properties.ContentId.StartsWith(x.ContentIdBase));
                string contentId = properties.ContentId;
                IDockableWindowViewModel dockableWindow = CreateDockableWindow(factory, contentId, shellViewModel);

                shellViewModel.DockableWindowViewModels.Add(dockableWindow);
                properties.Content = dockableWindow;
                return dockableWindow;
            }
            catch (InvalidOperationException)
            {
                // First throws InvalidOperationException when no base matches; the entry is then
                // logged, null is returned, and properties.Content stays null.
                Logger.ErrorFormat("Could not find factory for dockable component: [{0}] -> {1}", properties.Title,
                    properties.ContentId);
                return null;
            }
        }

        public void CreateDockableComponent(IShellViewModel shellViewModel, IDockableComponentFactory factory)
        {
            // The id is the base, an underscore and a new GUID, so a later restore finds this
            // factory by prefix and each window gets its own id.
            string contentId = $"{factory.ContentIdBase}_{Guid.NewGuid()}";
            IDockableWindowViewModel dockableWindow = CreateDockableWindow(factory, contentId, shellViewModel);

            shellViewModel.DockableWindowViewModels.Add(dockableWindow);
            shellViewModel.ActiveDockableComponent = dockableWindow;
        }

        private IDockableWindowViewModel CreateDockableWindow(IDockableComponentFactory factory, string contentId,
            IShellViewModel shellViewModel)
        {
            IDockableComponentViewModel component = factory.CreateComponent();
            component.Parent = shellViewModel;
            var dockableWindow = new DockableWindowViewModel
            {
                Title = factory.Title,
                ContentId = contentId,
                BaseContentId = factory.ContentIdBase,
                Content = component
            };

            dockableWindow.CloseCommand = new DelegateCommandAsync(() =>
            {
                OnCloseComponent(shellViewModel, dockableWindow);
            });

            return dockableWindow;
        }

        private static void OnCloseComponent(IShellViewModel shellViewModel, IDockableWindowViewModel dockableWindow)
        {
            shellViewModel.DockableWindowViewModels.Remove(dockableWindow);
            // The active window is cleared only once the list is empty; otherwise it is left as it
            // was.
            if (shellViewModel.DockableWindowViewModels.IsEmpty())
            {
                shellViewModel.ActiveDockableComponent = null;
            }

            dockableWindow.Dispose();
        }
    }
}
