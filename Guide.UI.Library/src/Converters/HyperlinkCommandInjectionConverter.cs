/*
 * Binding converter that runs bound XAML text through a new HyperlinkCommandInjector on every
 * conversion, using the converter parameter to choose the command to bind. A fresh injector per
 * call means no command carries over between bindings. Only one-way use is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Jaldanex.Guide.Ui.Misc;

namespace Jaldanex.Guide.Ui.Converters
{
    /// <summary>
    /// IValueConverter that can be used to convert a xaml-string into a commandable xaml-string.
    /// </summary>
    /// <example>
    /// <code>
    /// &lt;TextBlock Text="{Binding Hyperlinks, Converter={bcf:HyperlinkCommandInjectionConverter}, Mode=OneWay}" TextWrapping="Wrap" /&gt;
    /// </code>
    /// A binding to the TextBlock is used for injecting a command.
    /// Bind a command to the converter in OneWay mode, the Hyperlinks can then be commanded.
    /// </example>
    public class HyperlinkCommandInjectionConverter : IValueConverter
    {
        /// <summary>
        /// Converts a string into a commandable string of the Hyperlink elements.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The target property must be a string; any other target type throws.
            if (targetType != typeof(string))
            {
                throw new ArgumentException("HyperlinkCommandInjectionConverter can only be used for assignments to string properties");
            }

            var commandConverter = new HyperlinkCommandInjector();

            if (parameter != null)
            {
                // The dynamic cast picks the SetCommand overload from the parameter's runtime
                // type, so a string parameter such as "OpenCommand" becomes the binding path.
                commandConverter.SetCommand((dynamic)parameter);
            }

            // A null value converts as empty markup, and any other object is converted through
            // ToString.
            return commandConverter.CreateCommandInjectedString(value?.ToString() ?? string.Empty);
        }

        /// <summary>
        /// Converts a commandable string into a string of the Hyperlink elements.
        /// </summary>
        /// <exception cref="System.NotSupportedException">HyperlinkCommandInjectionConverter does not support converting back.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
