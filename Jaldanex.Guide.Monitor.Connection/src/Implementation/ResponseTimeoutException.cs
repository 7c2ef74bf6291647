/*
 * Exception whose message is the ResponseTimeout resource text, formatted with the id of the
 * request that got no answer.
 */
using Jaldanex.Guide.Monitor.Properties;
using System;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    internal class ResponseTimeoutException : Exception
    {
        public ResponseTimeoutException(byte requestId) : base(string.Format(Resources.ResponseTimeout_Message, requestId))
        {
        }
    }
}
