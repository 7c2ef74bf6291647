// Stand-in for the Studio editor (host program, not in this repository): the Studio's in-place rename box.
// It shows while RenameMode is set, starts with the name and focus; Enter ends the rename and hands the
// view model a RenameInfo through RenameCommand, Escape (and, in RenameDeactivateOnFocusLoss mode, losing
// the focus) ends it without a rename.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Control
{
    public class RenameTextBox : TextBox
    {
        public static readonly DependencyProperty RenameModeProperty = DependencyProperty.Register(
            nameof(RenameMode), typeof(RenameMode), typeof(RenameTextBox),
            new FrameworkPropertyMetadata(RenameMode.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRenameModeChanged));

        public static readonly DependencyProperty NameToEditProperty = DependencyProperty.Register(
            nameof(NameToEdit), typeof(string), typeof(RenameTextBox));

        public static readonly DependencyProperty RenameCommandProperty = DependencyProperty.Register(
            nameof(RenameCommand), typeof(ICommand), typeof(RenameTextBox));

        public RenameTextBox()
        {
            Visibility = Visibility.Collapsed;
        }

        public RenameMode RenameMode
        {
            get => (RenameMode)GetValue(RenameModeProperty);
            set => SetValue(RenameModeProperty, value);
        }

        public string NameToEdit
        {
            get => (string)GetValue(NameToEditProperty);
            set => SetValue(NameToEditProperty, value);
        }

        public ICommand RenameCommand
        {
            get => (ICommand)GetValue(RenameCommandProperty);
            set => SetValue(RenameCommandProperty, value);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var info = new RenameInfo(Text, RenameMode);
                RenameMode = RenameMode.None;
                if (RenameCommand?.CanExecute(info) == true)
                {
                    RenameCommand.Execute(info);
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                RenameMode = RenameMode.None;
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (RenameMode == RenameMode.RenameDeactivateOnFocusLoss)
            {
                RenameMode = RenameMode.None;
            }
        }

        private static void OnRenameModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (RenameTextBox)d;
            bool active = (RenameMode)e.NewValue != RenameMode.None;
            box.Visibility = active ? Visibility.Visible : Visibility.Collapsed;
            if (active && (RenameMode)e.OldValue == RenameMode.None)
            {
                box.Text = box.NameToEdit;
                box.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                {
                    box.Focus();
                    box.SelectAll();
                }));
            }
        }
    }
}
