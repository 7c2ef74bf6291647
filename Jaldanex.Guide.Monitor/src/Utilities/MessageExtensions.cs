/*
 * Extension methods that turn the raw error numbers of datapool, state machine and screenshot
 * responses into their protocol error enums, with one overload per response type.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Messages.Datapool;
using Jaldanex.Guide.Monitor.Messages.Screenshot;
using Jaldanex.Guide.Monitor.Messages.StateMachine;

namespace Jaldanex.Guide.Monitor.Utilities
{
    internal static class MessageExtensions
    {
        public static GtfDatapoolErrorCode ErrorCode(this StatusResponse response)
        {
            // Response is narrowed through ushort before the enum cast, which in C#'s default
            // unchecked context keeps only its low 16 bits.
            return (GtfDatapoolErrorCode)(ushort)response.Response;
        }

        public static GtfDatapoolErrorCode ErrorCode(this ValueResponse response)
        {
            return (GtfDatapoolErrorCode)response.ErrorCode;
        }

        public static GtfDatapoolErrorCode ErrorCode(this ListLengthResponse response)
        {
            return (GtfDatapoolErrorCode)response.ErrorCode;
        }

        public static GtfStateMachineErrorCode ErrorCode(this CurrentStateResponse response)
        {
            return (GtfStateMachineErrorCode)response.ErrorCode;
        }

        public static GtfScreenshotErrorCode ErrorCode(this ScreenshotResponse response)
        {
            return (GtfScreenshotErrorCode)response.ErrorCode;
        }
    }
}
