/*
 * Lookup over the datapool's items: by internal item id, as a full enumeration, and from an item
 * to its namespace.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Model.Datapools;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public interface IDatapoolModel
    {
        DatapoolItem GetItemByInternalItemId(string internalItemId);
        IEnumerable<DatapoolItem> GetAllDatapoolItems();
        Model.Namespace GetNamespace(DatapoolItem item); 
    }
}
