/*
 * Combines component view model, parent link, disposal and close command with a settable
 * asynchronous auto-hide command.
 */
using System;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.Docking
{
    public interface IToolComponentViewModel : IComponentViewModel, IViewModel, IDisposable, IClosableComponent
    {
        IAsyncCommand AutoHideCommand { get; set; }
    }
}
