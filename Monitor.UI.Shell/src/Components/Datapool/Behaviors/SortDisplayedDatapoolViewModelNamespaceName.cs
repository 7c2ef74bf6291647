/*
 * Orders displayed datapool items by the Name of their Namespace view model by handing that
 * selector to the shared default string comparer base.
 */
using System;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels;
using Jaldanex.Guide.Ui;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.Behaviors
{
    internal class SortDisplayedDatapoolViewModelNamespaceName : DefaultStringComparer<IDisplayedDatapoolItemViewModel>
    {
        public SortDisplayedDatapoolViewModelNamespaceName() : base(new Func<IDisplayedDatapoolItemViewModel, string>(vm => vm.Namespace.Name))
        {
        }
    }
}
