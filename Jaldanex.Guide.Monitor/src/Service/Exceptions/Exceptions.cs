/*
 * Exceptions raised by the monitor service layer for failed datapool reads and writes, and for use
 * without a connection.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Properties;

namespace Jaldanex.Guide.Monitor.Service.Exceptions
{
    internal class DatapoolValueReadFailedException : Exception
    {
        /// <summary>
        /// The message comes from a resource format string, with the item name as argument 0 and
        /// the error code as argument 1. The write exception below fills its format the same way.
        /// </summary>
        public DatapoolValueReadFailedException(GtfDatapoolErrorCode errorCode, string datapoolItemName)
            : base(string.Format(Resources.DatapoolItemValue_FailedReadException, datapoolItemName, errorCode))
        {
        }
    }

    internal class DatapoolValueWriteFailedException : Exception
    {
        public DatapoolValueWriteFailedException(GtfDatapoolErrorCode errorCode, string datapoolItemName)
            : base(string.Format(Resources.DatapoolItemValue_FailedWriteException, datapoolItemName, errorCode))
        {
        }
    }

    public class MonitorNotConnectedException : Exception
    {
        public MonitorNotConnectedException() : base("Monitor not connected")
        {
        }
    }
}
