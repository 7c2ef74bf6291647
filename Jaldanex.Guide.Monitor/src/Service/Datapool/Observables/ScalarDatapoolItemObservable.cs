/*
 * Wraps a single-value data item. Every update from the service replaces the stored value and goes
 * to subscribers unfiltered, and a request asks the datapool service to read the value again.
 */
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Service.Datapool.Observables {

    internal class ScalarDatapoolItemObservable : DatapoolItemObservable {

        #region public members

        public ScalarDatapoolItemObservable(IDatapoolService datapoolService, DatapoolItem item, ModelValue value, Model.Namespace @namespace) : base(datapoolService, item, value, @namespace) {
        }

        /// <summary>
        /// Unlike the list item, every value is accepted, including unknown ones.
        /// </summary>
        public override Task UpdateValueAsync(ModelValue value) {
            Value = value;

            NotifySubscribers(value);

            return TaskUtilities.CompletedTask;
        }

        public override Task RequestValue() {
            return DatapoolService.ReadScalarValue(this);
        }

        #endregion
    }

}
