/*
 * Keeps one TCP session to the monitoring service and runs two background loops over the client's
 * stream. OpenAsync connects and writes the service announcement first, then starts a composer
 * that drains a blocking queue of outgoing messages and a receiver that deserializes incoming
 * messages and raises MessageReceived. GetResponseAsync tags a request with a byte id, listens for
 * a response with the same id and gives up after five seconds. Both loops share a cancellation
 * token that Close cancels, and either loop ending closes the connection.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Jaldanex.Guide.ExceptionHandler;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Utilities;

using JetBrains.Annotations;

using log4net;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
	/// <summary>
	/// Implementation of a TCP connection.
	/// Manages connection start up and does the sending and receiving of messages.
	/// </summary>
	[Export(typeof(IConnection))]
	internal class TcpConnection : IConnection
	{
		#region Internal Constants

		/// <summary>
		/// Sent once per connection as a length-prefixed UTF-8 string with a trailing null
		/// character, before any message.
		/// </summary>
		internal const string MONITOR_SERVICE_ID = "gtf::monitor";

		#endregion // Internal Constants

		#region Private Constants

		/// <summary>
		/// Upper bound on how long GetResponseAsync waits after the request has been written to the
		/// stream.
		/// </summary>
		private const int WAITING_FOR_RESPONSE_TIMEOUT = 5000; // ms

		#endregion // Private Constants

		#region Private Fields

		private readonly IClient _client;
		private readonly ISerializer _serializer;
		private readonly IBinaryFormatProvider _binaryFormatProvider;

		/// <summary>
		/// SendAsync adds to this queue and the composer takes from it; Close fails the messages
		/// still pending, and OpenAsync replaces it with a fresh empty queue and fails the messages
		/// still pending in the old one.
		/// </summary>
		private BlockingCollection<MessageInfo> _outgoingMessages;
		/// <summary>
		/// Cancelled by Close to stop both loops; a cancelled source cannot be reset, so OpenAsync
		/// creates a new one.
		/// </summary>
		private CancellationTokenSource _closingTokenSource;

		private Task _composingTask;
		private Task _receivingTask;

		private readonly object _requestIncrementLock = new object();
		private readonly object _closeLock = new object();
		/// <summary>
		/// Guarded by _requestIncrementLock because requests may be issued from several threads at
		/// once.
		/// </summary>
		private byte _requestId;

		private ConnectionState _state;
		private readonly ExceptionHandler.IExceptionHandler _exceptionHandler;

		#endregion // Private Fields


		[ImportingConstructor]
		public TcpConnection(IClient client, ISerializer serializer, IBinaryFormatProvider binaryFormatProvider, ExceptionHandler.IExceptionHandler exceptionHandler)
		{
			Precondition.IsNotNull(client, nameof(client));
			Precondition.IsNotNull(serializer, nameof(serializer));
			Precondition.IsNotNull(binaryFormatProvider, nameof(binaryFormatProvider));

			_exceptionHandler = exceptionHandler;
			_client = client;
			_serializer = serializer;
			_binaryFormatProvider = binaryFormatProvider;

			_outgoingMessages = CreateEmptyQueue();
			_closingTokenSource = new CancellationTokenSource();
		}


		private BlockingCollection<MessageInfo> CreateEmptyQueue()
		{
			var queue = new ConcurrentQueue<MessageInfo>();
			return new BlockingCollection<MessageInfo>(queue);
		}


		#region Properties
		public event EventHandler<ConnectionState> StateChanged;
		public ConnectionState State
		{
			get { return _state; }
			private set
			{
				// The event fires on every assignment, even when the value does not change, and
				// runs on the caller's thread.
				_state = value;
				NotifyConnectionChanged(_state);
			}
		}
		internal TaskStatus? ComposingTaskStatus
		{
			get { return _composingTask?.Status; }
		}

		internal TaskStatus? ReceivingTaskStatus
		{
			get { return _receivingTask?.Status; }
		}

		private void NotifyConnectionChanged(ConnectionState state)
		{
			StateChanged?.Invoke(this, state);
		}
		#endregion // Properties


		#region Public Methods and Operators

		/// <summary>
		/// Opens a connection to the given host.
		/// </summary>
		/// <param name="host">The host to connect to</param>
		public async Task OpenAsync(ConnectionHost host)
		{
			var pendingMessages = _outgoingMessages;
			_outgoingMessages = CreateEmptyQueue();
			FailPendingMessages(pendingMessages);
			State = ConnectionState.Connecting;
			_client.Initialize();
			await _client.ConnectAsync(host);
			// The announcement is written straight to the stream before the composer starts, so it
			// is always the first data the service receives.
			SendInitializationValue();
			State = ConnectionState.Connected;

			_closingTokenSource = new CancellationTokenSource();

			StartComposer();
			StartReceiver();
		}


		/// <summary>
		/// Closes the connection.
		/// </summary>
		public void Close()
		{
			// Close can be reached from the composer's cancellation path and from both task
			// continuations, so repeated calls return here without doing anything.
			lock (_closeLock)
			{
				if (State == ConnectionState.Disconnecting || State == ConnectionState.Disconnected)
				{
					return;
				}

				State = ConnectionState.Disconnecting;
			}

			// Cancelling wakes the composer blocked in Take; the receiver only checks the token
			// between messages.
			_closingTokenSource.Cancel();

			_client.Disconnect();

			State = ConnectionState.Disconnected;

			FailPendingMessages(_outgoingMessages);
		}

		private static void FailPendingMessages(BlockingCollection<MessageInfo> queue)
		{
			while (queue.TryTake(out var pendingMessage))
			{
				pendingMessage.SetMessageSerializationException(new OperationCanceledException());
			}
		}

		/// <summary>
		///     Sends a message.
		/// </summary>
		/// <param name="message">The message to send.</param>
		public Task SendAsync([NotNull] IMessage message)
		{
			LogMessageSent(message);

			// The returned task completes once the composer has serialized the message, or fails
			// with the serialization exception; it does not wait for any reply.
			var source = new TaskCompletionSource<VoidTaskResult>();
			var fallback = new MessageInfo(message, source);
			// Without an open connection no composer takes the message, so it fails at once.
			if (State != ConnectionState.Connected)
			{
				fallback.SetMessageSerializationException(new OperationCanceledException());
				return source.Task;
			}
			_outgoingMessages.Add(fallback);
			return source.Task;
		}


		/// <summary>
		///     Sends a request and waits for a response.
		///     The message must inherit IRequest.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <returns></returns>
		public async Task<IResponse> GetResponseAsync([NotNull] IRequest request)
		{
			request.RequestId = GetNextRequestId();

			// The listener is subscribed before sending, so a response that arrives immediately is
			// not missed.
			var abandonSource = new CancellationTokenSource();
			var receiveTask = ReceiveResponseByRequestIdAsync(request.RequestId, abandonSource.Token);

			try
			{
				await SendAsync(request);

				var timeoutTask = Task.Delay(WAITING_FOR_RESPONSE_TIMEOUT);
				// The timeout starts only after the request has been serialized, so time spent waiting
				// in the queue is not counted.
				var finishedTask = await Task.WhenAny(receiveTask, timeoutTask);
				if (finishedTask == timeoutTask)
				{
					Logger.Error($"Timeout for request:{request.RequestId}, Type: {request.GetType().Name}");
					throw new ResponseTimeoutException(request.RequestId);
				}

				// receiveTask has finished at this point, so reading Result does not block.
				return receiveTask.Result;
			}
			finally
			{
				// Stops listening for a response that is no longer awaited.
				abandonSource.Cancel();
			}
		}

		private Task<IResponse> ReceiveResponseByRequestIdAsync(byte requestId, CancellationToken abandonToken)
		{
			var taskSource = new TaskCompletionSource<IResponse>();
			EventHandler<MessageReceivedEventArgs> handler = null;
			handler = (sender, args) =>
			{
				if (args.Message is IResponse response && response.RequestId == requestId)
				{
					taskSource.TrySetResult(response);
					// The handler removes itself after the first match, so each request resolves
					// only once.
					MessageReceived -= handler;
				}
			};

			MessageReceived += handler;
			abandonToken.Register(() => MessageReceived -= handler);
			return taskSource.Task;
		}


		/// <summary>
		///     Is called on every message received.
		/// </summary>
		public event EventHandler<MessageReceivedEventArgs> MessageReceived;


		/// <summary>
		///     Is called on every message sent.
		/// </summary>
		public event EventHandler<MessageSentEventArgs> MessageSent;


		/// <summary>
		/// Methods called before the connection is disposed of
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				Close();
			}
		}

		#endregion // Public methods and operators

		#region Handling of Composing and Receiving

		private void RaiseMessageReceived(IMessage message)
		{
			MessageReceived.Raise(this, new MessageReceivedEventArgs(message));
		}


		private void SendInitializationValue()
		{
			var stream = _client.GetStream();

			using (var writer = _binaryFormatProvider.GetWriter(stream))
			{
				// Example: the id has 12 characters, and the added null makes 13 bytes, so 13 is
				// written first and then the 13 bytes.
				var serviceBuffer = Encoding.UTF8.GetBytes($"{MONITOR_SERVICE_ID}\0");
				writer.Write(serviceBuffer.Length);
				writer.Write(serviceBuffer);
			}
		}


		private void ComposeOutgoingMessages()
		{
			var stream = _client.GetStream();
			using (var writer = _binaryFormatProvider.GetWriter(stream))
			{
				while (true)
				{
					MessageInfo messageInfo;

					try
					{
						// Blocks until a message is queued or the token is cancelled.
						messageInfo = _outgoingMessages.Take(_closingTokenSource.Token);
					}
					catch (OperationCanceledException)
					{
						// When the link has dropped, the connection closes from here; otherwise
						// cancellation came from Close, which is already running.
						if (!_client.IsConnected())
						{
							Close();
						}

						return;
					}

					// Compose catches serialization failures, so one bad message does not stop the
					// loop, and MessageSent is still raised for it.
					Compose(writer, messageInfo);

					MessageSent.Raise(this, new MessageSentEventArgs(messageInfo.Message));
				}
			}
		}


		private void Compose(IGtfWriter writer, MessageInfo messageInfo)
		{
			try
			{
				_serializer.Serialize(writer, messageInfo.Message);
			}
			catch (Exception exception)
			{
				messageInfo.SetMessageSerializationException(exception);
			}
			finally
			{
				// Runs after a failure too; TrySetResult then has no effect because the task
				// already holds the exception.
				messageInfo.SetSerializationComplete();
			}
		}


		private void StartComposer()
		{
			_composingTask = Task.Factory.StartNew(ComposeOutgoingMessages);
			// Closes the connection however the composer ends, including by fault.
			_composingTask.ContinueWith(OnComposerCompletes);
			_composingTask.ContinueWith(OnError, TaskContinuationOptions.OnlyOnFaulted);
		}


		private void OnComposerCompletes(Task task)
		{
			Close();
		}


		private void StartReceiver()
		{
			// The token is read when the task starts, so a later OpenAsync does not change the
			// token this loop watches.
			_receivingTask = Task.Factory.StartNew(() => ReceiveArrivingMessages(_closingTokenSource.Token));
			// The receiver shares the composer's completion handler, so the end of either loop
			// closes the whole connection.
			_receivingTask.ContinueWith(OnComposerCompletes);
			_receivingTask.ContinueWith(OnError, TaskContinuationOptions.OnlyOnFaulted);
		}


		private void OnError(Task obj)
		{
			var exception = obj.Exception;
			_exceptionHandler.Report(exception);
		}


		private void ReceiveArrivingMessages(CancellationToken cancelToken)
		{
			var stream = _client.GetStream();

			using (var reader = _binaryFormatProvider.GetReader(stream))
			{
				while (!cancelToken.IsCancellationRequested)
				{
					try
					{
						var message = _serializer.Deserialize(reader);
						LogMessageReceived(message);
						RaiseMessageReceived(message);
					}
					catch (Exception e)
					{
						// End of stream or a dropped link ends the loop quietly. Any other error
						// is rethrown, faulting the task so that OnError reports it and the
						// connection closes.
						if (!_client.IsConnected() || e is EndOfStreamException)
						{
							return;
						}

						throw;
					}
				}
			}
		}

		private static void LogMessageReceived(IMessage message)
		{
			if (message == null)
			{
				return;
			}

			if (message is IResponse response)
			{
				Logger.Debug($"Get Response ({response.RequestId}): {response.GetType().Name}");
			}
			else
			{
				Logger.Debug("Received: " + message.GetType().Name);
			}
		}

		private static void LogMessageSent(IMessage message)
		{
			if (message == null)
			{
				return;
			}

			if (message is IRequest request)
			{
				Logger.Debug($"Send Request ({request.RequestId}): {request.GetType().Name}");
			}
			else
			{
				Logger.Debug($"Send: {message.GetType().Name}");
			}
		}

		/// <summary>
		/// Ids run 1 to 255 and skip 0: after 255 the byte wraps to 0 and is incremented again to
		/// 1.
		/// </summary>
		private byte GetNextRequestId()
		{
			lock (_requestIncrementLock)
			{
				_requestId++;
				if(_requestId == 0)
				{
					_requestId++;
				}
				return _requestId;
			}
		}

		#endregion // Handling of Composing and Receiving

		#region Private Helper Classes

		/// <summary>
		///     Class holding the message and the task completion source.
		/// </summary>
		private class MessageInfo
		{
			/// <summary>
			/// Completed by the composer; Try methods are used so that a second completion has no
			/// effect.
			/// </summary>
			private readonly TaskCompletionSource<VoidTaskResult> _completionSource;

			public IMessage Message { get; private set; }

			public MessageInfo(IMessage message, TaskCompletionSource<VoidTaskResult> completionSource)
			{
				Message = message;
				_completionSource = completionSource;
			}

			public void SetSerializationComplete()
			{
				_completionSource.TrySetResult(null);
			}

			public void SetMessageSerializationException(Exception exception)
			{
				_completionSource.TrySetException(exception);
			}
		}
		#endregion // Private Helper Classes

		#region Members

		private static readonly ILog Logger = LogManager.GetLogger(typeof(TcpConnection));
		#endregion // Members
	}
}
