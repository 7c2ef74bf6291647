// Stand-in for the Studio editor (host program, not in this repository): the Studio's controls. The in-place
// rename box of a tree item: it shows while RenameMode is set, with the bound name (Text) selected and the
// focus. Enter, or losing the focus, commits its text through RenameCommand with a RenameInfo; Escape ends the
// rename. In RenameDeactivateOnFocusLoss mode (a new element that may keep its given name) losing the focus
// ends the rename without one.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Control
{
    public class RenameTextBox : TextBox
    {
        public static readonly DependencyProperty RenameCommandProperty = DependencyProperty.Register(
            nameof(RenameCommand), typeof(ICommand), typeof(RenameTextBox));

        public static readonly DependencyProperty RenameModeProperty = DependencyProperty.Register(
            nameof(RenameMode), typeof(RenameMode), typeof(RenameTextBox),
            new FrameworkPropertyMetadata(RenameMode.Off, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRenameModeChanged));

        public RenameTextBox()
        {
            Visibility = Visibility.Collapsed;
        }

        public ICommand RenameCommand
        {
            get => (ICommand)GetValue(RenameCommandProperty);
            set => SetValue(RenameCommandProperty, value);
        }

        public RenameMode RenameMode
        {
            get => (RenameMode)GetValue(RenameModeProperty);
            set => SetValue(RenameModeProperty, value);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Commit();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                RenameMode = RenameMode.Off;
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (RenameMode == RenameMode.RenameDeactivateOnFocusLoss)
            {
                RenameMode = RenameMode.Off;
            }
            else if (RenameMode != RenameMode.Off)
            {
                Commit();
            }
        }

        private void Commit()
        {
            RenameMode mode = RenameMode;
            RenameMode = RenameMode.Off;
            var info = new RenameInfo(Text, mode);
            if (RenameCommand?.CanExecute(info) == true)
            {
                RenameCommand.Execute(info);
            }
        }

        private static void OnRenameModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (RenameTextBox)d;
            textBox.Visibility = (RenameMode)e.NewValue == RenameMode.Off ? Visibility.Collapsed : Visibility.Visible;
            if (textBox.Visibility == Visibility.Visible)
            {
                // Starts from the bound name, not from what an ended rename left.
                textBox.GetBindingExpression(TextProperty)?.UpdateTarget();
                textBox.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }));
            }
        }
    }
}
