/*
 * Attaches to an AvalonEdit TextEditor and empties it whenever the bound IMessageLogged source
 * raises ClearMessages. The handler follows the same pattern as for appended text: it is moved
 * from the old source to the new one when the bound source changes, and it is added on attach and
 * removed on detach.
 */
using ICSharpCode.AvalonEdit;
using Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels;
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.Utilities
{
    public class ClearTextBehavior : Behavior<TextEditor>
    {
        public static readonly DependencyProperty ClearMessagesProperty = DependencyProperty.Register("ClearMessages", typeof(IMessageLogged), typeof(ClearTextBehavior), new PropertyMetadata(default(IMessageLogged), OnClearMessagesChange));

        public IMessageLogged ClearMessages
        {
            get { return (IMessageLogged)GetValue(ClearMessagesProperty); }
            set { SetValue(ClearMessagesProperty, value); }
        }

        /// <summary>
        /// The old source is unsubscribed before the new one is subscribed. A null on either side
        /// is skipped.
        /// </summary>
        private static void OnClearMessagesChange(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var behavior = (ClearTextBehavior)dependencyObject;
            behavior.Unsubcribe((IMessageLogged)args.OldValue);
            behavior.Subcribe((IMessageLogged)args.NewValue);
        }      

        private void Subcribe(IMessageLogged clearMessage)
        {
            if (clearMessage != null)
            {
                clearMessage.ClearMessages += ClearText;
            }
        }

        private void Unsubcribe(IMessageLogged clearMessage)
        {
            if (clearMessage != null)
            {
                clearMessage.ClearMessages -= ClearText;
            }
        }

        /// <summary>
        /// Subscribes to whatever source is bound when the behavior is attached.
        /// </summary>
        protected override void OnAttached()
        {
            Subcribe(ClearMessages);
        }

        protected override void OnDetaching()
        {
            Unsubcribe(ClearMessages);
        }

        /// <summary>
        /// Runs on the thread that raised ClearMessages. Because TextEditor is a WPF control, that
        /// thread must be the UI thread.
        /// </summary>
        private void ClearText(object sender, EventArgs args)
        {
            AssociatedObject.Clear();
        }
    }
}
