/*
 * Wraps a data item whose type has no dedicated handling. Incoming updates are still stored and
 * passed to subscribers, but observing, writing and requesting only return finished tasks and
 * never call the datapool service.
 */
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Service.Datapool {

    public class UnsupportedDatapoolItemObservable : DatapoolItemObservable {

        #region Public API

        public UnsupportedDatapoolItemObservable(IDatapoolService datapoolService, DatapoolItem item, ModelValue value, Model.Namespace @namespace) : base(datapoolService, item, value, @namespace) {
        }

        public override Task UpdateValueAsync(ModelValue value) {
            // Updates are kept so the item still shows its latest value even though it cannot be
            // written.
            Value = value;
            NotifySubscribers(value);

            return TaskUtilities.CompletedTask;
        }

        public override Task StartObservingAsync() {
            return TaskUtilities.CompletedTask;
        }

        public override Task StopObservingAsync() {
            return TaskUtilities.CompletedTask;
        }

        /// <summary>
        /// The value is discarded, and Value changes only through UpdateValueAsync.
        /// </summary>
        public override Task WriteValue(ModelValue value) {
            return TaskUtilities.CompletedTask;
        }

        public override Task RequestValue() {
            return Task.FromResult(0);
        }

        #endregion
    }

}
