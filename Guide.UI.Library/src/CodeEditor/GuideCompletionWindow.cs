using System.Windows;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;

namespace Jaldanex.Guide.Ui.CodeEditor
{
    /// <summary>
    /// Extends AvalonEdit's <see cref="CompletionWindow"/> to provide Guide's style for the <see cref="CompletionList"/>.
    /// </summary>
    public class GuideCompletionWindow : CompletionWindow
    {
        static GuideCompletionWindow()
        {
            CompletionListStyleProperty = DependencyProperty.Register(nameof(CompletionListStyle), typeof(Style),
                typeof(GuideCompletionWindow), new PropertyMetadata(null, OnCompletionListStyleChanged));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GuideCompletionWindow),
                new FrameworkPropertyMetadata(typeof(GuideCompletionWindow)));
        }
        
        /// <summary>
        /// Identifies the <see cref="CompletionListStyleProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CompletionListStyleProperty;

        /// <summary>
        /// Gets or sets the Guide's style to use for the <see cref="CompletionList"/>. This is a dependency property.
        /// </summary>
        public Style CompletionListStyle
        {
            get => (Style)GetValue(CompletionListStyleProperty);
            set => SetValue(CompletionListStyleProperty, value);
        }

        /// <inheritdoc/>
        public GuideCompletionWindow(TextArea textArea) : base(textArea)
        {
        }

        private static void OnCompletionListStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var completionWindow = (GuideCompletionWindow)d;
            completionWindow.ApplyCompletionListStyle();
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ApplyCompletionListStyle();
        }

        private void ApplyCompletionListStyle()
        {
            if (CompletionList != null)
            {
                CompletionList.Style = CompletionListStyle;
            }
        }
    }
}
