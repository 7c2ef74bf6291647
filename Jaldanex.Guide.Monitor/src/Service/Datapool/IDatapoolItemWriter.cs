/*
 * Writes a model value to the given datapool item asynchronously, completing when done.
 */
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public interface IDatapoolItemWriter
    {
        Task WriteAsync(DatapoolItem item, ModelValue value);
    }
}
