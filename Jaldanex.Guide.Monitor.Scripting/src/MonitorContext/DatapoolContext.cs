/*
 * Resolves script-supplied qualified names to datapool items in the first module of the loaded
 * model, then forwards scalar reads and writes and list reads, writes, inserts and removals to the
 * datapool service. Lookup failures and false success flags become ScriptExecutionException.
 * Waiting for a value goes through the shared task result handler. WaitForDatapool subscribes this
 * object as an observer and creates a completion source keyed by the item's internal id.
 * OnValueChanged then sets a result keyed by the observable's Id. Cancelling the token source
 * cancels every task pending in the handler.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Scripting.Exceptions;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Monitor.Service.Namespace;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    internal class DatapoolContext : IDatapoolItemObserver, IDatapoolContext
    {
        private readonly IScriptLogger _scriptLogger;
        private readonly ITaskResultHandler<string, ModelValue> _taskResultHandler;
        private readonly IDatapoolService _datapoolService;
        private readonly IModelService _modelService;
        private readonly INamespaceService _namespaceService;
        private readonly CancellationTokenSource _cancellationTokenSource;

        public DatapoolContext(IDatapoolService datapoolService, IModelService modelService,
            IScriptLogger scriptLogger, INamespaceService namespaceService, ITaskResultHandler<string, ModelValue> taskResultHandler,
            CancellationTokenSource tokenSource)
        {
            _taskResultHandler = taskResultHandler;
            _cancellationTokenSource = tokenSource;
            // Cancellation of the shared source runs SetCanceled, which cancels all tasks created
            // through the handler; that is how a pending WaitForDatapool ends early. If the token
            // is already cancelled, Register runs the callback immediately.
            _cancellationTokenSource.Token.Register(SetCanceled);

            _scriptLogger = scriptLogger;
            _datapoolService = datapoolService;
            _modelService = modelService;
            _namespaceService = namespaceService;
        }

        private void SetCanceled()
        {
            _taskResultHandler.CancelTasks();
        }

        private IDatapoolItemObservable GetObservable(QualifiedIdentifier identifier)
        {
            var item = GetDatapoolItem(identifier);
            return _datapoolService.GetObservable(item);
        }

        /// <summary>
        /// List operations require the item's observable to be a ListDatapoolItemObservable. A
        /// scalar item fails here, before any read or write reaches the service.
        /// </summary>
        private ListDatapoolItemObservable GetListObservable(QualifiedIdentifier identifier)
        {
            if (!(GetObservable(identifier) is ListDatapoolItemObservable listObservable))
            {
                throw new ScriptExecutionException("Datapool item '" + identifier.ItemName +
                                                   "' is not a supported list type");
            }

            return listObservable;
        }

        public async Task<uint> ReadDatapoolListLength(QualifiedIdentifier name)
        {
            var listObservable = GetListObservable(name);
            var length = await listObservable.GetListLength();
            return length;
        }

        public async Task<ModelValue> ReadDatapoolListItemValue(QualifiedIdentifier name, uint index)
        {
            var listObservable = GetListObservable(name);
            var value = await listObservable.ReadValue(index);
            return value;
        }

        public async Task WriteDatapoolList(QualifiedIdentifier name, uint index, ModelValue value)
        {
            var listObservable = GetListObservable(name);
            // The observable reports failure as a false flag rather than an exception, so the flag
            // is turned into a ScriptExecutionException that names the index and list.
            var success = await listObservable.WriteValueTo(index, value);
            if (!success)
            {
                throw new ScriptExecutionException(
                    $"Failed to write item at index {index} into datapool list '{name.ItemName}'");
            }
        }

        public async Task InsertDatapoolListItem(QualifiedIdentifier name, uint index, ModelValue value)
        {
            var listObservable = GetListObservable(name);
            var success = await listObservable.AddItemTo(index, value);
            if (!success)
            {
                throw new ScriptExecutionException(
                    $"Failed to insert item at index {index} into datapool list '{name.ItemName}'");
            }
        }

        public async Task RemoveDatapoolListItem(QualifiedIdentifier name, uint index)
        {
            var listObservable = GetListObservable(name);
            var success = await listObservable.RemoveItemFrom(index);
            if (!success)
            {
                throw new ScriptExecutionException(
                    $"Failed to remove item at index {index} from datapool list '{name.ItemName}'");
            }
        }

        /// <summary>
        /// The lookup runs in three steps: first datapool module, then namespace, then the item
        /// matching both name and namespace id. Each failure throws its own
        /// ScriptExecutionException, so a non-null result is guaranteed.
        /// </summary>
        public DatapoolItem GetDatapoolItem(QualifiedIdentifier identifier)
        {
            DatapoolItem result = null;
            // Only the first module is searched; a model with no datapool modules fails every
            // lookup.
            var module = _modelService.Model.Datapool.Modules.FirstOrDefault();
            if (module == null)
            {
                throw new ScriptExecutionException("Datapool Module not found");
            }

            var nmspace = _namespaceService.FindNamespace(identifier.NamespacePath);
            if (nmspace == null)
            {
                throw new ScriptExecutionException("Namespace '" + string.Join(":", identifier.NamespacePath) +
                                                   "' not found.");
            }

            try
            {
                // SingleOrDefault returns null for zero matches, which is reported as not found
                // below. Two items with the same name in the same namespace make it throw
                // InvalidOperationException, which is reported as a duplicate.
                result = module.Items.SingleOrDefault(item =>
                    item.Name.Equals(identifier.ItemName) && item.NamespaceId.Equals(nmspace.Id));
            }
            catch (System.InvalidOperationException ex)
            {
                throw new ScriptExecutionException(
                    $"Datapool item '{identifier.ItemName}' found more than once.", ex);
            }

            if (result == null)
            {
                throw new ScriptExecutionException($"Datapool item '{identifier.ItemName}' not found.");
            }

            return result;
        }

        public async Task WriteDatapool(QualifiedIdentifier name, ModelValue value)
        {
            var item = GetDatapoolItem(name);
            var success = await _datapoolService.WriteScalarValueAsync(item, value);
            if (!success)
            {
                throw new ScriptExecutionException($"Fail to write datapool item '{name.ItemName}'");
            }
        }

        /// <summary>
        /// Because this method is not async, a lookup exception is thrown to the caller directly
        /// instead of being stored on the returned task. The service's task is returned without a
        /// success check.
        /// </summary>
        public Task<ModelValue> ReadDatapool(QualifiedIdentifier name)
        {
            var item = GetDatapoolItem(name);
            return _datapoolService.ReadScalarValue(item);
        }

        public async Task<ModelValue> WaitForDatapool(QualifiedIdentifier name)
        {
            ModelValue result = null;
            var isCanceled = false;
            var datapoolItem = GetDatapoolItem(name);

            _scriptLogger.LogInfo($"Wait for datapool '{name.ItemName}'");
            // Throws before subscribing when cancellation was already requested, so no
            // subscription is left behind.
            _cancellationTokenSource.Token.ThrowIfCancellationRequested();
            // Cancellation can arrive while the subscription is awaited. In that case no
            // completion source is created, the method unsubscribes, and it returns null rather
            // than throwing.
            var observable = await ObserveDataPoolItem(datapoolItem);
            if (!_cancellationTokenSource.Token.IsCancellationRequested)
            {
                // The key is the item's internal id; the wait only completes when OnValueChanged
                // reports the same id as source.Id.
                var taskCompletionSource = _taskResultHandler.CreateTaskCompletionSource(datapoolItem.InternalItemId);
                try
                {
                    result = await taskCompletionSource.Task;
                }
                catch (TaskCanceledException)
                {
                    // The cancellation is caught instead of propagated so that the unsubscribe
                    // below still runs.
                    isCanceled = true;
                }
            }

            await observable.Unsubscribe(this);

            if (isCanceled)
            {
                // The cancellation is re-raised only after the observer has been removed.
                throw new TaskCanceledException();
            }

            return result;
        }

        private async Task<IDatapoolItemObservable> ObserveDataPoolItem(DatapoolItem datapoolItem)
        {
            var observable = _datapoolService.GetObservable(datapoolItem);
            await observable.Subscribe(this);
            return observable;
        }

        /// <summary>
        /// Called by the observable on each change. It completes whichever pending wait was
        /// registered under the observable's Id.
        /// </summary>
        public void OnValueChanged(IDatapoolItemObservable source, ModelValue value)
        {
            _taskResultHandler.SetResult(source.Id, value);
        }
    }
}
