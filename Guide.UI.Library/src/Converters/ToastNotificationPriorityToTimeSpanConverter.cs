/*
 * Maps a toast notification priority to how long the toast stays visible, using three settable
 * TimeSpan properties. The result is returned as either a TimeSpan or a Duration, depending on the
 * binding target. Any value, priority or target type the converter does not handle yields
 * DependencyProperty.UnsetValue, so the binding falls back to its default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Ui.Converters
{
    public class ToastNotificationPriorityToTimeSpanConverter : IValueConverter
    {
        public TimeSpan Info { get; set; }
        public TimeSpan Success { get; set; }
        public TimeSpan Warning { get; set; }

        /// <summary>
        /// Durations not configured in XAML stay at TimeSpan.MaxValue, the longest span the type
        /// can hold.
        /// </summary>
        public ToastNotificationPriorityToTimeSpanConverter()
        {
            Info = TimeSpan.MaxValue;
            Success = TimeSpan.MaxValue;
            Warning = TimeSpan.MaxValue;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ToastNotificationPriority priority))
            {
                return DependencyProperty.UnsetValue;
            }

            TimeSpan timespan;
            switch (priority)
            {
                case ToastNotificationPriority.Info:
                    timespan = Info;
                    break;
                case ToastNotificationPriority.Success:
                    timespan = Success;
                    break;
                case ToastNotificationPriority.Warning:
                    timespan = Warning;
                    break;
                default:
                    // Priorities other than these three get no duration.
                    return DependencyProperty.UnsetValue;
            }

            if (targetType == typeof(TimeSpan))
            {
                return timespan;
            }
            // Example: with Warning = 00:00:05 and a Duration target, a Warning priority returns a
            // five-second Duration.
            if (targetType == typeof(Duration))
            {
                return new Duration(timespan);
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported; UnsetValue leaves the source unchanged.
            return DependencyProperty.UnsetValue;
        }
    }
}
