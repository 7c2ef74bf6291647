/*
 * Wraps a list-typed data item and forwards list operations to the datapool service. The length is
 * read and cached, and entries are read, written, inserted or removed by index, with each change
 * returning the service's success flag. Incoming updates are filtered so that only unknown values
 * replace the stored value and reach subscribers.
 */
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Service.Datapool.Observables {

    public class ListDatapoolItemObservable : DatapoolItemObservable {

        #region public members

        /// <summary>
        /// Holds the result of the last GetListLength call and stays 0 until then; inserts and
        /// removes made here do not update it.
        /// </summary>
        private uint _listLength;
        public uint ListLength {
            get => _listLength;
            private set => _listLength = value;
        }

        public ListDatapoolItemObservable(IDatapoolService datapoolService, DatapoolItem item, ModelValue listValue, Model.Namespace @namespace) : base(datapoolService, item, listValue, @namespace) {
        }

        public async Task<uint> GetListLength() {
            ListLength = await DatapoolService.ReadListLength(this);

            return _listLength;
        }

        public override Task UpdateValueAsync(ModelValue value) {
            // Any other value returns here without changing Value or notifying anyone.
            if (!(value is ModelUnknownValue)) {
                return TaskUtilities.CompletedTask;
            }

            // Not filtered out
            Value = value;

            NotifySubscribers(Value);

            return TaskUtilities.CompletedTask;
        }

        public Task<ModelValue> ReadValue(uint index) {
            return DatapoolService.ReadListItemValue(this, index);
        }

        public async Task<bool> WriteValueTo(uint index, ModelValue value) {
            // The wrapped Item is passed rather than this observable, and the service's bool is
            // returned unchanged.
            var result = await DatapoolService.WriteListValueItemAsync(Item, index, value);
            return result;
        }

        public async Task<bool> AddItemTo(uint index, ModelValue value) {
            var result = await DatapoolService.WriteInsertListItemAsync(Item, index, value);
            return result;
        }

        public async Task<bool> RemoveItemFrom(uint index) {
            var result = await DatapoolService.WriteRemoveListItemAsync(Item, index);
            return result;
        }

        /// <summary>
        /// Whole-list writes are ignored; changes go through the index-based methods.
        /// </summary>
        public override Task WriteValue(ModelValue value) {
            return Task.FromResult(0);
        }

        public override Task RequestValue() {
            return DatapoolService.ReadScalarValue(this);
        }

        #endregion
    }

}
