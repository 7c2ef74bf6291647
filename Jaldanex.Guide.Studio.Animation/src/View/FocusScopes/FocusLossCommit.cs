/*
 * Commits what is typed into a text box of the editors when Enter is pressed or the box loses the focus:
 * RenameCommand gets the text as a RenameInfo (a name), Command runs once the binding has taken the text
 * (e.g. an order). Escape puts the bound text back. RenameMode is bound both ways to the view model's: when
 * the view model activates a rename (also again after a refused name), the bound name is put back and the box
 * focused with its text selected; the commit sends that mode (Rename while none is active) and ends it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.View.FocusScopes
{
    public static class FocusLossCommit
    {
        public static readonly DependencyProperty RenameCommandProperty = DependencyProperty.RegisterAttached(
            "RenameCommand", typeof(ICommand), typeof(FocusLossCommit), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached(
            "Command", typeof(ICommand), typeof(FocusLossCommit), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty RenameModeProperty = DependencyProperty.RegisterAttached(
            "RenameMode", typeof(RenameMode), typeof(FocusLossCommit),
            new FrameworkPropertyMetadata(RenameMode.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRenameModeChanged));

        public static ICommand GetRenameCommand(DependencyObject d) => (ICommand)d.GetValue(RenameCommandProperty);

        public static void SetRenameCommand(DependencyObject d, ICommand value) => d.SetValue(RenameCommandProperty, value);

        public static ICommand GetCommand(DependencyObject d) => (ICommand)d.GetValue(CommandProperty);

        public static void SetCommand(DependencyObject d, ICommand value) => d.SetValue(CommandProperty, value);

        public static RenameMode GetRenameMode(DependencyObject d) => (RenameMode)d.GetValue(RenameModeProperty);

        public static void SetRenameMode(DependencyObject d, RenameMode value) => d.SetValue(RenameModeProperty, value);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (TextBox)d;
            box.LostKeyboardFocus -= OnLostFocus;
            box.KeyDown -= OnKeyDown;
            box.LostKeyboardFocus += OnLostFocus;
            box.KeyDown += OnKeyDown;
        }

        private static void OnRenameModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (TextBox)d;
            if ((RenameMode)e.NewValue != RenameMode.None)
            {
                box.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                box.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                {
                    box.Focus();
                    box.SelectAll();
                }));
            }
        }

        private static void OnKeyDown(object sender, KeyEventArgs e)
        {
            var box = (TextBox)sender;
            if (e.Key == Key.Enter)
            {
                Commit(box);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                box.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                box.SetCurrentValue(RenameModeProperty, RenameMode.None);
                e.Handled = true;
            }
        }

        private static void OnLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Commit((TextBox)sender);
        }

        private static void Commit(TextBox box)
        {
            RenameMode mode = GetRenameMode(box);
            box.SetCurrentValue(RenameModeProperty, RenameMode.None);
            var info = new RenameInfo(box.Text, mode == RenameMode.None ? RenameMode.Rename : mode);
            ICommand rename = GetRenameCommand(box);
            if (rename != null && rename.CanExecute(info))
            {
                rename.Execute(info);
            }

            box.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            ICommand command = GetCommand(box);
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
