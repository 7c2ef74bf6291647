// Stand-in for the Studio editor (host program, not in this repository): a text block that shows a
// FormattedString (bold and italic runs, line breaks, lists, links).
using System.Windows;
using System.Windows.Controls;
using Jaldanex.Guide.Ui.Controls.Formatting;

namespace Jaldanex.Guide.Studio.Control
{
    public class FormattedTextBlock : TextBlock
    {
        public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.Register(
            nameof(FormattedText), typeof(FormattedString), typeof(FormattedTextBlock), new PropertyMetadata(null, OnFormattedTextChanged));

        public FormattedString FormattedText
        {
            get => (FormattedString)GetValue(FormattedTextProperty);
            set => SetValue(FormattedTextProperty, value);
        }

        private static void OnFormattedTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var block = (FormattedTextBlock)d;
            block.Inlines.Clear();
            foreach (IFormattedStringElement element in (FormattedString)e.NewValue ?? new FormattedString())
            {
                block.Inlines.Add(element.Accept(FormattedStringToInlineConverter.Instance));
            }
        }
    }
}
