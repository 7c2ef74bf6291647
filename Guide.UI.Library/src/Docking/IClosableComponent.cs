/*
 * Gives a docking component a settable asynchronous command that closes it.
 */
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.Docking
{
    public interface IClosableComponent
    {
        IAsyncCommand CloseCommand { get; set; }
    }
}
