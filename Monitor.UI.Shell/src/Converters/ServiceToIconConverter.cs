/*
 * Turns a bound object into an icon resource key string by testing its runtime type against a
 * fixed sequence of interfaces and Exception. The first test that matches wins, so an object that
 * implements several of these interfaces gets the key of the earliest one. Anything that matches
 * no test, including null, gets an empty string. The conversion is one-way.
 */
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.RemoteFrameBufferServiceClient;
using Jaldanex.Guide.Monitor.Service.ReportServiceClient;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Jaldanex.Guide.Monitor.Ui.Converters
{
    public class ServiceToIconConverter : IValueConverter
    {
        /// <summary>
        /// The checks run in order. For example, an object that is both an IEventService and an
        /// IDatapoolService yields "Icon.Event-S".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEventService)
            {
                return "Icon.Event-S";
            }

            if (value is IReportServiceClient || value is IMonitorContext)
            {
                return "Icon.Code-S";
            }

            if (value is IRemoteFrameBufferServiceClient)
            {
                return "Icon.Event-S";
            }

            if (value is IDatapoolService)
            {
                return "Icon.Datapool-S";
            }

            if (value is IStateMachineService)
            {
                return "Icon.StateMachine-S";
            }

            if (value is Exception)
            {
                return "Icon.Error-S";
            }

            // Reached for null and for any unmatched type.
            return String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, and null is returned whatever the input.
            return null;
        }
    }
}
