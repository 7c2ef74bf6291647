/*
 * Backs a message dialog. It joins Description and Instruction into one text, tracks the selected
 * text through SelectionChangedCommand and copies that selection to the clipboard.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using JetBrains.Annotations;
using Prism.Commands;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public class MessageDialogContentViewModel : ViewModel
    {
        [CanBeNull] private string _selection;

        public string Description { get; set; }
        public string Instruction { get; set; }

        public string Message
        {
            get
            {
                // For example, Description "A" and Instruction "B" give "A\n\nB". When Instruction
                // counts as empty, only Description is shown.
                return Description + (Instruction.IsEmpty() ? string.Empty : "\n\n" + Instruction);
            }
        }

        public ICommand HyperlinkCommand { get; set; }

        public ICommand CopyCommand { get; }

        public object SelectionChangedCommand { get; }

        public MessageDialogContentViewModel()
        {
            CopyCommand = new DelegateCommand(OnCopyCommand, CanCopy);
            SelectionChangedCommand = new DelegateCommand<TextSelection>(OnSelectionChanged);
        }

        private bool CanCopy()
        {
            // False both before any selection has been recorded (null) and for an empty selection.
            return !_selection?.IsEmpty() ?? false;
        }

        private void OnCopyCommand()
        {
            Clipboard.SetText(_selection);
        }

        private void OnSelectionChanged(TextSelection selection)
        {
            // Only the selected text is kept, and each change replaces it.
            _selection = selection.Text;
            (CopyCommand as DelegateCommand)?.RaiseCanExecuteChanged();
        }
    }
}
