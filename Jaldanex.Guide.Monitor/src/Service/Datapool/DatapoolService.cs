/*
 * Links datapool items to the connection. It keeps one observable per internal item id and
 * subscribes items on the remote side with ObserveItems messages. Each incoming ValueResponse goes
 * to the pooled observable with that id. Scalar reads reuse a pooled observable's value or send a
 * request and await the response. Every write sends its change, awaits a StatusResponse, and sends
 * a Commit only on success. On each connect the pooled observables restart observing and request
 * their values again. Failed value reads give an unsupported model value and are logged; failed
 * writes are reported to the exception handler.
 */
using Jaldanex.Guide.ExceptionHandler;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Monitor.Utilities;
using Jaldanex.Guide.Utilities;

using log4net;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    #region Usings
    #endregion

    [Export(typeof(IDatapoolService))]
    internal class DatapoolService : IDatapoolService
    {
        #region Fields

        private readonly IConnectionService _connectionService;

        private readonly IDatapoolModel _datapoolModel;

        private readonly IModelValueConverter _modelValueConverter;

        private readonly IDatapoolItemObservableFactory _datapoolItemObservableFactory;

        private readonly ILoggerService _loggerService;

        /// <summary>
        /// Live observables keyed by InternalItemId. Incoming values reach only the items found
        /// here, and OnConnected resubscribes every entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, IInternalDatapoolItemObservable> _observablePool;

        private readonly IExceptionHandler _exceptionHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// MEF builds the service through this constructor. The pool is created before the event
        /// handlers are attached, since both handlers read it.
        /// </summary>
        [ImportingConstructor]
        internal DatapoolService(IConnectionService connectionService,
            IDatapoolModel datapoolModel,
            IModelValueConverter modelValueConverter,
            IDatapoolItemObservableFactory datapoolItemObservableFactory,
            ILoggerService loggerService,
            IExceptionHandler exceptionHandler)
        {
            _observablePool = new ConcurrentDictionary<string, IInternalDatapoolItemObservable>();

            _datapoolItemObservableFactory = datapoolItemObservableFactory;
            _loggerService = loggerService;
            _modelValueConverter = modelValueConverter;
            _datapoolModel = datapoolModel;
            _exceptionHandler = exceptionHandler;
            _connectionService = connectionService;
            _connectionService.Connected += OnConnected;
            _connectionService.MessageReceived += OnMessageReceived;
        }

        #endregion

        /// <summary>
        /// Returns the pooled observable for the item, or creates one through the factory, passing
        /// this service, and pools it. Creating an observable does not subscribe it;
        /// ObserveItemAsync does that.
        /// </summary>
        public IDatapoolItemObservable GetObservable(DatapoolItem item)
        {
            IInternalDatapoolItemObservable observable;
            if (_observablePool.TryGetValue(item.InternalItemId, out observable))
            {
                return observable;
            }

            observable = _datapoolItemObservableFactory.Create(item, this);

            _observablePool.TryAdd(item.InternalItemId, observable);

            return observable;
        }

        public async Task ObserveItemAsync(IDatapoolItemObservable observable)
        {
            await SendObserveItemMessageAsync(observable.Item, true);
        }

        public async Task StopObservingAsync(IDatapoolItemObservable observable)
        {
            // The item leaves the pool before it is unsubscribed, so a ValueResponse that still
            // arrives for it is dropped by RaiseDatapoolValueChanged.
            _observablePool.TryRemove(observable.Item.InternalItemId, out _);

            await SendObserveItemMessageAsync(observable.Item, false);
        }

        /// <summary>
        /// This only sends the request. The value comes back later as a ValueResponse, which
        /// OnMessageReceived hands to the pooled observable.
        /// </summary>
        public async Task ReadScalarValue(IDatapoolItemObservable observable)
        {
            await SendScalarValueRequestFor(observable.Item);
        }

        #region Respond to events

        /// <summary>
        /// This is async void because it is an event handler. Each observable's failure is caught
        /// and reported, so the remaining observables are still resubscribed and no exception
        /// escapes the handler.
        /// </summary>
        private async void OnConnected(object sender, EventArgs e)
        {
            foreach (var observable in _observablePool.Values)
            {
                try
                {
                    await observable.StartObservingAsync();
                    await observable.RequestValue();
                }
                catch (Exception exception)
                {
                    _exceptionHandler.Report(exception);
                }
            }
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Only ValueResponse messages concern this service; every other message is ignored
            // here.
            if (e.Message is Messages.Datapool.ValueResponse message)
            {
                RaiseDatapoolValueChanged(message);
            }
        }

        /// <summary>
        /// Applies one ValueResponse to its pooled observable: first the referenced item, then the
        /// converted value, then a log entry when the response carries value data.
        /// </summary>
        private void RaiseDatapoolValueChanged(Messages.Datapool.ValueResponse message)
        {
            var datapoolItemId = message.DataPoolItemId;

            // Responses for items that are not pooled, such as ones already stopped, are ignored.
            if (!_observablePool.TryGetValue(datapoolItemId, out var observable))
            {
                return;
            }

            DatapoolItem referencedItem = null;

            // A null or empty LinkTarget means no link; passing null below clears any referenced
            // item the observable had before.
            if (!string.IsNullOrEmpty(message.LinkTarget))
            {
                referencedItem = _datapoolModel.GetItemByInternalItemId(message.LinkTarget);
            }

            observable.UpdateReferencedItem(referencedItem);

            // Here the item id stands in as the name in a failed-read log entry, because the
            // item's name is not looked up.
            var modelValue = GetModelValueFrom(message, datapoolItemId);

            observable.UpdateValueAsync(modelValue);

            // no value data in LogScope means message is sent for tracking the observable state. We don't want to log that, because it is misleading.
            if (message.HasValueData)
            {
                LogDatapoolValueChanged(observable);
            }
        }

        /// <summary>
        /// Writes one info entry per value change, using the DatapoolItem_Updated format with the
        /// item name and a value text.
        /// </summary>
        private void LogDatapoolValueChanged(IDatapoolItemObservable observable)
        {
            var itemName = observable.Item.Name;

            // format list item info string (arrays etc.)
            if (observable is ListDatapoolItemObservable ||
                observable.Value is ModelUnknownValue)
            {
                // Lists and unknown values are logged with an empty value text instead of their
                // content.
                _loggerService.LogInfo(this, string.Format(Properties.Resources.DatapoolItem_Updated,
                    observable.Item.Name,
                    string.Empty));
                return;
            }

            var value = observable.Value.Value;

            string valueString;

            // Floats go through FloatFormatter; every other value type uses its own ToString.
            if (value is float floatValue)
            {
                valueString = FloatFormatter.ConvertToFormattedString(floatValue);
            }
            else
            {
                valueString = value.ToString();
            }

            _loggerService.LogInfo(this, string.Format(Properties.Resources.DatapoolItem_Updated,
                itemName,
                valueString));
        }

        #endregion

        #region List operations

        /// <summary>
        /// Reads one list element from the remote side with a request and awaited response; the
        /// pool is not consulted.
        /// </summary>
        public async Task<ModelValue> ReadListItemValue(IDatapoolItemObservable observable, uint index)
        {
            var datapoolItem = observable.Item;

            // TypeId carries the list's BaseType, whereas a scalar request sends the item's own
            // ValueType.Id.
            var request = new Messages.Datapool.ListItemRequest()
            {
                Index = index,
                ItemId = datapoolItem.InternalItemId,
                TypeId = (uint)datapoolItem.ValueType.BaseType
            };

            var valueResponse = await _connectionService.GetResponseAsync<Messages.Datapool.ValueResponse>(request);

            // The log name marks the element: if the read fails for item Speed at index 3, it is
            // logged as Speed[3].
            return GetModelValueFrom(valueResponse, $"{datapoolItem.Name}[{index}]");
        }

        public async Task<uint> ReadListLength(IDatapoolItemObservable observable)
        {
            var item = observable.Item;
            var request = new Messages.Datapool.ListLengthRequest()
            {
                ItemId = item.InternalItemId
            };

            var response = await _connectionService.GetResponseAsync<Messages.Datapool.ListLengthResponse>(request);

            // On a non-Ok code this returns 0 after logging only to log4net, so callers cannot
            // tell an empty list from a failed read.
            if (response.ErrorCode() == GtfDatapoolErrorCode.Ok)
            {
                return response.Length;
            }

            Logger.Error($"Could not read list length of item: '{item.Name}' id: {item.InternalItemId}");

            return 0;
        }
        #endregion

        #region Send messages

        private Task SendObserveItemMessageAsync(DatapoolItem item, bool observe)
        {
            // ObserveItems carries a list, but each call here subscribes or unsubscribes exactly
            // one item.
            var itemIdList = new List<string>
            {
                item.InternalItemId
            };

            var message = new Messages.Datapool.ObserveItems
            {
                Observe = observe,
                Items = itemIdList
            };

            return _connectionService.SendAsync(message);
        }

        private Task SendScalarValueRequestFor(DatapoolItem item)
        {
            var message = CreateScalarValueRequestFor(item);

            return _connectionService.SendAsync(message);
        }

        private Messages.Datapool.ScalarValueRequest CreateScalarValueRequestFor(DatapoolItem item)
        {
            return new Messages.Datapool.ScalarValueRequest
            {
                DatapoolItemId = item.InternalItemId,
                TypeId = (uint)item.ValueType.Id
            };
        }

        /// <summary>
        /// The commit is sent only when the write's StatusResponse is Ok. A rejected write returns
        /// false after being reported, while a rejected commit throws
        /// DatapoolValueWriteFailedException instead.
        /// </summary>
        public async Task<bool> WriteScalarValueAsync(DatapoolItem item, ModelValue value)
        {
            var sendScalarValueMessageSucceed = await SendWriteScalarValueMessageAsync(item, value);

            if (sendScalarValueMessageSucceed)
            {
                await SendCommitMessageFor(item);
            }

            return sendScalarValueMessageSucceed;
        }

        /// <summary>
        /// Sends WriteScalarValue and awaits its StatusResponse; true means the remote side
        /// answered Ok.
        /// </summary>
        private async Task<bool> SendWriteScalarValueMessageAsync(DatapoolItem item, ModelValue value)
        {
            var message = CreateWriteScalarValueFor(item, value);

            var valueResponse =
                await _connectionService.GetResponseAsync<Messages.Datapool.StatusResponse>(message);

            if (valueResponse.ErrorCode() != GtfDatapoolErrorCode.Ok)
            {
                // Unlike the list operations, a rejected scalar write is reported as a plain
                // Exception built from the GtfDataPoolError text.
                var errorMessage = string.Format(Properties.Resources.GtfDataPoolError, item.Name, valueResponse.ErrorCode());
                var exception = new Exception(errorMessage);
                _exceptionHandler.Report(exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same write-then-commit sequence as WriteScalarValueAsync, for the element at
        /// index.
        /// </summary>
        public async Task<bool> WriteListValueItemAsync(DatapoolItem item,
            uint index,
            ModelValue value)
        {
            var writeListItemSuccess = await SendWriteListItemValueMessageAsync(item, index, value);

            if (writeListItemSuccess)
            {
                await SendCommitMessageFor(item);
            }

            return writeListItemSuccess;
        }

        /// <summary>
        /// Inserts value at index, then commits; a rejected insert returns false and sends no
        /// commit.
        /// </summary>
        public async Task<bool> WriteInsertListItemAsync(DatapoolItem item,
            uint index,
            ModelValue value)
        {
            var insertItemSuccess = await SendInsertListItemMessageAsync(index, item, value);

            if (insertItemSuccess)
            {
                await SendCommitMessageFor(item);
            }

            return insertItemSuccess;
        }

        /// <summary>
        /// Removes the single element at index, then commits only if the removal was accepted.
        /// </summary>
        public async Task<bool> WriteRemoveListItemAsync(DatapoolItem item, uint index)
        {
            var removeItemSuccess = await SendRemoveItemMessageAsync(item, index);

            if (removeItemSuccess)
            {
                await SendCommitMessageFor(item);
            }

            return removeItemSuccess;
        }

        private async Task<bool> SendInsertListItemMessageAsync(uint index, DatapoolItem item, ModelValue value)
        {
            var message = CreateInsertListItemFor(index, item, value);

            var valueResponse =
                await _connectionService.GetResponseAsync<Messages.Datapool.StatusResponse>(message);

            if (valueResponse.ErrorCode() != GtfDatapoolErrorCode.Ok)
            {
                // The error is reported rather than thrown, and false tells the caller to skip the
                // commit.
                var exception = new DatapoolValueWriteFailedException(valueResponse.ErrorCode(), item.Name);
                _exceptionHandler.Report(exception);
                return false;
            }

            return true;
        }

        private async Task<bool> SendRemoveItemMessageAsync(DatapoolItem item, uint index)
        {
            var message = CreateRemoveListItemFor(index, item);

            var valueResponse =
                await _connectionService.GetResponseAsync<Messages.Datapool.StatusResponse>(message);

            if (valueResponse.ErrorCode() != GtfDatapoolErrorCode.Ok)
            {
                var exception = new DatapoolValueWriteFailedException(valueResponse.ErrorCode(), item.Name);
                _exceptionHandler.Report(exception);
                return false;
            }

            return true;
        }

        private async Task<bool> SendWriteListItemValueMessageAsync(DatapoolItem item, uint index, ModelValue value)
        {
            var message = CreateWriteListItemFor(item, index, value);

            var valueResponse =
                await _connectionService.GetResponseAsync<Messages.Datapool.StatusResponse>(message);

            if (valueResponse.ErrorCode() != GtfDatapoolErrorCode.Ok)
            {
                var exception = new DatapoolValueWriteFailedException(valueResponse.ErrorCode(), item.Name);
                _exceptionHandler.Report(exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Commit carries no item id; the item only names the failed write in the exception. That
        /// exception reaches the caller of the Write method.
        /// </summary>
        private async Task SendCommitMessageFor(DatapoolItem item)
        {
            var commitMessage = new Messages.Datapool.Commit();

            var valueResponse = await _connectionService.GetResponseAsync<Messages.Datapool.StatusResponse>(commitMessage);

            if (valueResponse.ErrorCode() != GtfDatapoolErrorCode.Ok)
            {
                throw new DatapoolValueWriteFailedException(valueResponse.ErrorCode(), item.Name);
            }
        }

        #endregion

        #region Create messages

        private Messages.Datapool.WriteScalarValue CreateWriteScalarValueFor(DatapoolItem item, ModelValue value)
        {
            return new Messages.Datapool.WriteScalarValue
            {
                DatapoolItemId = item.InternalItemId,
                Value = _modelValueConverter.ToGtfValue(value)
            };
        }

        private Messages.Datapool.WriteListItem CreateWriteListItemFor(DatapoolItem listItem, uint index, ModelValue value)
        {
            return new Messages.Datapool.WriteListItem
            {
                Index = index,
                Value = _modelValueConverter.ToGtfValue(value),
                ItemId = listItem.InternalItemId
            };
        }

        private Messages.Datapool.InsertListItem CreateInsertListItemFor(uint index, DatapoolItem item, ModelValue value)
        {
            return new Messages.Datapool.InsertListItem
            {
                Index = index,
                Value = _modelValueConverter.ToGtfValue(value),
                ItemId = item.InternalItemId
            };
        }

        private Messages.Datapool.RemoveListItem CreateRemoveListItemFor(uint index, DatapoolItem item)
        {
            // Removes exactly one element, the one at Index.
            return new Messages.Datapool.RemoveListItem
            {
                Count = 1,
                Index = index,
                ItemId = item.InternalItemId
            };
        }

        #endregion

        #region Requests
        public async Task<ModelValue> ReadScalarValue(DatapoolItem item)
        {
            // A pooled item answers from its observable's current Value without a round trip, so
            // the result is only as fresh as the last ValueResponse.
            if (_observablePool.TryGetValue(item.InternalItemId, out var observable))
            {
                return observable.Value;
            }

            // Unpooled items are read with a one-off request and its awaited response.
            var message = CreateScalarValueRequestFor(item);
            var valueResponse =
                await _connectionService.GetResponseAsync<Messages.Datapool.ValueResponse>(message);

            return GetModelValueFrom(valueResponse, item.Name);
        }

        #endregion

        private ModelValue GetModelValueFrom(Messages.Datapool.ValueResponse response, string itemName)
        {
            // Any non-Ok code yields the converter's unsupported value instead of throwing, after
            // the error is logged under the given name.
            if (response.ErrorCode() == GtfDatapoolErrorCode.Ok)
            {
                return _modelValueConverter.ToModelValue(response.Value);
            }

            LogErrorMessage(response, itemName);

            return _modelValueConverter.CreateUnsupportedModelValue();
        }

        private void LogErrorMessage(Messages.Datapool.ValueResponse valueResponseMessage, string itemName)
        {
            var errorCode = valueResponseMessage.ErrorCode();
            var errorMessage = string.Format(Properties.Resources.DatapoolItemValue_FailedReadException, itemName, errorCode);
            // The same error is logged twice: to log4net and through the logger service.
            Logger.Error(errorMessage);
            _loggerService.LogError(this, errorMessage);
        }

        /// <summary>
        /// Static log4net logger shared by all instances; ReadListLength logs through it alone.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DatapoolService));
    }
}
