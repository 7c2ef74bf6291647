/*
 * Contract for creating dockable components in a shell view model, either from a component factory
 * or from stored window properties, the latter returning the new window.
 */
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    internal interface IDockableWindowController
    {
        void CreateDockableComponent(IShellViewModel shellViewModel, IDockableComponentFactory factory);
        IDockableWindowViewModel CreateDockableComponent(IShellViewModel shellViewModel, DockableWindowProperties properties);
    }
}
