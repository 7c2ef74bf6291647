/*
 * Wraps one dockable component for the docking view with its title, content ids and commands;
 * disposing it disposes the component when that component is IDisposable.
 */
using System;
using Jaldanex.Guide.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    internal class DockableWindowViewModel : ViewModel, IDockableWindowViewModel
    {
        public string Title { get; set; }
        public string ContentId { get; set; }
        public string BaseContentId { get; set; }
        public object Content { get; set; }
        public IAsyncCommand CloseCommand { get; set; }
        public IAsyncCommand AutoHideCommand { get; set; }

        public void Dispose()
        {
            (Content as IDisposable)?.Dispose();
        }
    }
}
