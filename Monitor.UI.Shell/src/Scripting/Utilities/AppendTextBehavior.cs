/*
 * Attaches to an AvalonEdit TextEditor, appends each message raised by the bound IMessageLogged
 * source, and then scrolls to the end of the text. The handler is subscribed or removed when the
 * bound source changes and when the behavior is attached to or detached from the editor. Messages
 * may arrive on any thread and are marshalled to the application dispatcher before the editor is
 * touched.
 */
using ICSharpCode.AvalonEdit;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels;
using System.Windows;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.Utilities
{
    public class AppendTextBehavior : Behavior<TextEditor>
    {
        public static readonly DependencyProperty MessageLoggedProperty = DependencyProperty.Register("MessageLogged", typeof(IMessageLogged), typeof(AppendTextBehavior), new PropertyMetadata(default(IMessageLogged), OnMessageLoggedChange));

        public IMessageLogged MessageLogged
        {
            get { return (IMessageLogged)GetValue(MessageLoggedProperty); }
            set { SetValue(MessageLoggedProperty, value); }
        }

        /// <summary>
        /// The old source is unsubscribed before the new one is subscribed, so a replaced source
        /// stops writing to the editor. A null on either side is skipped.
        /// </summary>
        private static void OnMessageLoggedChange(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var behavior = (AppendTextBehavior) dependencyObject;
            behavior.Unsubcribe((IMessageLogged) args.OldValue);
            behavior.Subcribe((IMessageLogged) args.NewValue);
        }

        private void Subcribe(IMessageLogged messageLogged)
        {
            if (messageLogged != null)
            {
                messageLogged.MessageLogged += LogMessage;
            }
        }

        private void Unsubcribe(IMessageLogged messageLogged)
        {
            if (messageLogged != null)
            {
                messageLogged.MessageLogged -= LogMessage;
            }
        }

        /// <summary>
        /// Subscribes to whatever source is bound when the behavior is attached.
        /// </summary>
        protected override void OnAttached()
        {
            Subcribe(MessageLogged);
        }

        protected override void OnDetaching()
        {
            Unsubcribe(MessageLogged);
        }

        private void LogMessage(object sender, MessageLoggedArgs args)
        {
            // Invoke blocks the thread that raised the event until the text has been appended on
            // the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // AssociatedObject is null once the behavior has been detached, so a late message
                // is dropped.
                if (AssociatedObject != null)
                {
                    AssociatedObject.AppendText(args.Message);
                    // Moving the caret to the last offset lets BringCaretToView scroll so the
                    // newest text is visible.
                    AssociatedObject.CaretOffset = AssociatedObject.TextArea.Document.TextLength;
                    AssociatedObject.TextArea.Caret.BringCaretToView();
                }
            }
            );
        }
    }
}
