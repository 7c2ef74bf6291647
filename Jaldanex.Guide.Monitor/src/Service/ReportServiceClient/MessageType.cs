/*
 * Kinds of report message, numbered from zero in order, so Pong is 1.
 */
namespace Jaldanex.Guide.Monitor.Service.ReportServiceClient
{
    public enum MessageType { Ping = 0x0, Pong, Unknown, Error, Warning, Info, Signal }
}
