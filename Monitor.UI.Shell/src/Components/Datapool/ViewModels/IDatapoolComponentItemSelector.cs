/*
 * Contract for a picker shown next to an anchor object that returns the datapool items chosen from
 * those offered.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    interface IDatapoolComponentItemSelector
    {
        IEnumerable<DatapoolItem> ShowAndSelect(IEnumerable<DatapoolItem> availableItems, object anchor);
    }
}
