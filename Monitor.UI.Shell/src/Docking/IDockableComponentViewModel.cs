using System;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    /// <summary>
    /// The view model shown inside a dockable window; its parent is the shell, and it is disposed
    /// with its window.
    /// </summary>
    public interface IDockableComponentViewModel : IViewModel, IDisposable
    {
    }
}
