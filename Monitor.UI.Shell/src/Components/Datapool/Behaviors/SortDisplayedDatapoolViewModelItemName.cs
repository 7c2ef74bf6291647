/*
 * Orders displayed datapool items by their DatapoolItemName text by handing that selector to the
 * shared default string comparer base, which does the comparing.
 */
using System;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels;
using Jaldanex.Guide.Ui;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.Behaviors
{
    internal class SortDisplayedDatapoolViewModelItemName : DefaultStringComparer<IDisplayedDatapoolItemViewModel>
    {
        public SortDisplayedDatapoolViewModelItemName() : base(new Func<IDisplayedDatapoolItemViewModel, string>(vm => vm.DatapoolItemName))
        {
        }
    }
}
