/*
 * Contracts for a dockable datapool view. The component lists the displayed items, the items that
 * may be added and the current selection, and has commands to remove one or all displayed items.
 * Each displayed item carries its name, namespace, datapool id, a value view model and a source
 * indicator, and can start and stop observing asynchronously. The enum names the sources an
 * indicator can show.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    public interface IDatapoolComponentViewModel : IDockableComponentViewModel
    {
        /// <summary>
        /// Read-only to binders, so the displayed list can change only through the implementing
        /// view model.
        /// </summary>
        ReadOnlyObservableCollection<IDisplayedDatapoolItemViewModel> DisplayedDatapoolItems { get; }
        IEnumerable<DatapoolItem> AvailableDatapoolItems { get; }
        IList<IDisplayedDatapoolItemViewModel> SelectionSet { get; }

        ICommand RemoveDisplayedDatapoolItemCommand { get; }
        ICommand RemoveAllDisplayedDatapoolItemsCommand { get; }
    }

    public interface IDisplayedDatapoolItemViewModel
    {
        string DatapoolItemName { get; }
        Namespace.ViewModels.INamespaceViewModel Namespace { get; }
        string DatapoolId { get; }

        IValueViewModel ValueViewModel { get; }
        ISourceIndicatorViewModel SourceIndicatorViewModel { get; }

        Task ObserveAsync();
        Task StopObservingAsync();
    }

    public enum SourceIndicator
    {
        Default,
        Link,
        Language,
        Skin
    }
}
