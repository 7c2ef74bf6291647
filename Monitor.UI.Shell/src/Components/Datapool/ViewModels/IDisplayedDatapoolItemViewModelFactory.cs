/*
 * Contract for a factory that builds the displayed view model for one datapool item.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    public interface IDisplayedDatapoolItemViewModelFactory
    {
        IDisplayedDatapoolItemViewModel Create(DatapoolItem item);
    }
}
