/*
 * Shows modal message dialogs with fixed sets of buttons and reports which button was chosen. Each
 * typed Show method starts a local result at Cancel and passes a closure that writes to it into
 * the button factories. It then hands the buttons to the general ShowDialog, which builds a
 * DialogContentViewModel inside a DialogViewModel, links the content and every action back to that
 * dialog, and passes it to the window manager. The result is read as soon as the window manager's
 * ShowDialog returns, so a button command must run before that return for its value to reach the
 * caller. The string overloads first turn a description, an instruction and a hyperlink handler
 * into MessageDialogContentViewModel content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Jaldanex.Guide.Properties;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.Tools
{
    using Resources = Jaldanex.Guide.Properties.Resources;
    public static class DialogUtils
    {
        /// <summary>
        /// Each click creates a new HyperlinkExecutor and starts it with the clicked hyperlink
        /// string. Every string overload uses this handler when the caller passes no action of its
        /// own.
        /// </summary>
        public static Action<string> DefaultHyperlinkAction(IWindowManager windowManager)
        {
            return (hyperlink) =>
            {
                var hyperlinkExecutor = new HyperlinkExecutor(windowManager);
                hyperlinkExecutor.Start(hyperlink);
            };
        }

        public static DialogResult ShowOkDialog(string title, object content,
            MessageType type, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // Cancel is the fallback value: if the dialog closes without the OK command running,
            // the caller gets Cancel rather than Ok.
            var result = DialogResult.Cancel;
            // The lambda captures the local result, so the OK button's command writes directly
            // into the value returned below.
            var okAction = CreateOkAction((r) => result = r, windowManager);
            ShowDialog(title, content, type, new IDialogActionViewModel[] { okAction }, windowManager, owner);
            return result;
        }

        /// <summary>
        /// The description and instruction become message content. Hyperlink clicks in that content
        /// go to action, or to DefaultHyperlinkAction when action is null.
        /// </summary>
        public static DialogResult ShowOkDialog(string title, string description, string instruction, MessageType type,
            IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = default)
        {
            var hyperlinkAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, hyperlinkAction);
            return ShowOkDialog(title, content, type, windowManager, owner);
        }

        public static DialogResult ShowCloseDialog(string title, object content,
            MessageType type, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // The caller gets Close only if the Close button's command runs; any other way of
            // closing leaves the value at Cancel.
            var result = DialogResult.Cancel;
            var setResult = new Action<DialogResult>((dialogResult) => result = dialogResult);
            var closeAction = CreateCloseAction(setResult, windowManager);
            ShowDialog(title, content, type, new IDialogActionViewModel[] { closeAction }, windowManager, owner);
            return result;
        }

        public static DialogResult ShowCloseDialog(string title, string description, string instruction, MessageType type,
            IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = default)
        {
            var hyperlinkAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, hyperlinkAction);
            return ShowCloseDialog(title, content, type, windowManager, owner);
        }

        public static DialogResult ShowOkCancelDialog(string title, object content,
            MessageType type, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // A single setter is shared by both buttons, so the last command to run decides the
            // result. If neither runs, the result stays Cancel.
            var result = DialogResult.Cancel;
            var setResult = new Action<DialogResult>((dialogResult) => result = dialogResult);
            var okAction = CreateOkAction(setResult, windowManager);
            var cancelAction = CreateCancelAction(setResult, windowManager);
            ShowDialog(title, content, type, new IDialogActionViewModel[] { okAction, cancelAction },
                windowManager, owner);
            return result;
        }

        public static DialogResult ShowOkCancelDialog(string title, string description, string instruction, MessageType type,
            IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = default)
        {
            var hyperlinkAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, hyperlinkAction);
            return ShowOkCancelDialog(title, content, type, windowManager, owner);
        }

        /// <summary>
        /// No is the button flagged IsCancel, but Cancel is still what comes back when neither
        /// command runs, so callers must handle a third value besides Yes and No.
        /// </summary>
        public static DialogResult ShowYesNoDialog(string title, object content,
            MessageType type, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            var result = DialogResult.Cancel;
            var setResult = new Action<DialogResult>((dialogResult) => result = dialogResult);
            var yesAction = CreateYesAction(setResult, windowManager);
            var noAction = CreateNoAction(setResult, windowManager);
            ShowDialog(title, content, type, new IDialogActionViewModel[] { yesAction, noAction },
                windowManager, owner);
            return result;
        }

        public static DialogResult ShowYesNoDialog(string title, string description, string instruction, MessageType type,
            IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = default)
        {
            var hyperlinkAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, hyperlinkAction);
            return ShowYesNoDialog(title, content, type, windowManager, owner);
        }

        public static DialogResult ShowYesNoCancelDialog(string title, object content,
            MessageType type, IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // The factories are called Cancel first, but the array below sets the button order as
            // Yes, No, Cancel, and that order is copied into Actions.
            var result = DialogResult.Cancel;
            var setResult = new Action<DialogResult>((dialogResult) => result = dialogResult);
            var cancelAction = CreateCancelAction(setResult, windowManager);
            var yesAction = CreateYesAction(setResult, windowManager);
            var noAction = CreateNoAction(setResult, windowManager);
            ShowDialog(title, content, type,
                new IDialogActionViewModel[] { yesAction, noAction, cancelAction }, windowManager, owner);
            return result;
        }

        public static DialogResult ShowYesNoCancelDialog(string title, string description, string instruction, MessageType type,
            IWindowManager windowManager, IWindowViewModel owner = null, Action<string> action = default)
        {
            var hyperlinkAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, hyperlinkAction);
            return ShowYesNoCancelDialog(title, content, type, windowManager, owner);
        }

        /// <summary>
        /// General entry point for callers that supply their own actions. It returns the window
        /// manager's bool? rather than a DialogResult, so the chosen button has to be recorded by
        /// the callers' own commands.
        /// </summary>
        public static bool? ShowDialog(string title, object content, MessageType messageType,
            System.Collections.Generic.IEnumerable<IDialogActionViewModel> actions,
            IWindowManager windowManager, IWindowViewModel owner = null)
        {
            // The actions are copied into a new ObservableCollection, so later changes to the
            // caller's collection do not change the buttons shown.
            var viewModel = new DialogContentViewModel
            {
                MessageType = messageType,
                Content = content,
                Actions = new System.Collections.ObjectModel.ObservableCollection<IDialogActionViewModel>(actions)
            };
            var dialog = new DialogViewModel
            {
                Title = title,
                Content = viewModel,
            };

            // Parent and each action's DialogViewModel are set before the dialog is shown, so the
            // content and the buttons already point to their dialog when it opens.
            viewModel.Parent = dialog;
            foreach (var a in actions)
            {
                a.DialogViewModel = dialog;
            }
            // With no explicit owner, the window manager's main window owns the dialog.
            var ownerViewModel = owner ?? windowManager.MainWindow;
            return windowManager.ShowDialog(dialog, ownerViewModel);
        }

        public static bool? ShowDialog(string title, string description, string instruction, MessageType type,
            IEnumerable<IDialogActionViewModel> actions, IWindowManager windowManager, IWindowViewModel owner = null,
            Action<string> action = default)
        {
            var hyperlinkAction = action ?? DefaultHyperlinkAction(windowManager);
            var content = CreateContentViewModel(description, instruction, hyperlinkAction);
            return ShowDialog(title, content, type, actions, windowManager, owner);
        }

        /// <summary>
        /// Hyperlink clicks reach commandAction through a DelegateCommand&lt;string&gt;; the
        /// clicked hyperlink string arrives as the command parameter.
        /// </summary>
        private static MessageDialogContentViewModel CreateContentViewModel(string description, string instruction, Action<string> commandAction)
        {
            ICommand command = new DelegateCommand<string>(commandAction);

            return new MessageDialogContentViewModel
            {
                Description = description,
                Instruction = instruction,
                HyperlinkCommand = command
            };
        }

        /// <summary>
        /// Each factory builds a DefaultDialogActionViewModel with a label from the localized
        /// resources. The command only records a DialogResult through setResult. The IsDefault and
        /// IsCancel flags mark the button's role.
        /// </summary>
        private static DefaultDialogActionViewModel CreateCancelAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonCancel,
                Command = new DelegateCommand(() => setResult(DialogResult.Cancel)),
                IsDefault = false,
                IsCancel = true
            };
        }

        /// <summary>
        /// OK is flagged as the default button. It is the only button in ShowOkDialog and is paired
        /// with Cancel in ShowOkCancelDialog.
        /// </summary>
        private static DefaultDialogActionViewModel CreateOkAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonOk,
                Command = new DelegateCommand(() => setResult(DialogResult.Ok)),
                IsDefault = true,
                IsCancel = false
            };
        }

        /// <summary>
        /// Close is flagged as the default button and is the only button in ShowCloseDialog.
        /// </summary>
        private static DefaultDialogActionViewModel CreateCloseAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonClose,
                Command = new DelegateCommand(() => setResult(DialogResult.Close)),
                IsDefault = true,
                IsCancel = false
            };
        }

        /// <summary>
        /// No is flagged IsCancel, the counterpart to Yes, which is flagged IsDefault.
        /// </summary>
        private static DefaultDialogActionViewModel CreateNoAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonNo,
                Command = new DelegateCommand(() => setResult(DialogResult.No)),
                IsDefault = false,
                IsCancel = true
            };
        }

        /// <summary>
        /// Yes is flagged as the default button in both the Yes/No and Yes/No/Cancel dialogs.
        /// </summary>
        private static DefaultDialogActionViewModel CreateYesAction(Action<DialogResult> setResult, IWindowManager windowManager)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonYes,
                Command = new DelegateCommand(() => setResult(DialogResult.Yes)),
                IsDefault = true,
                IsCancel = false
            };
        }
    }
}
