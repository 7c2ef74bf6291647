/*
 * Opens a GuideCompletionWindow with the provider's entries when a word character or '.' is
 * typed, or on Ctrl+Space. The window covers the word being typed, so its list filters as typing
 * goes on; it closes when the caret moves before that word.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.CodeEditor.CodeCompletion
{
    /// <summary>
    /// The three public On... methods take the editor's key, text-input and caret events, and
    /// nothing here subscribes to them; CompletionWindow holds at most one open window.
    /// </summary>
    internal class CodeCompletionHandler
    {
        private readonly ICompletionProvider _completionProvider;
        private readonly TextArea _textArea;

        public CodeCompletionHandler(ICompletionProvider completionProvider, TextArea textArea)
        {
            Precondition.IsNotNull(completionProvider, nameof(completionProvider));
            Precondition.IsNotNull(textArea, nameof(textArea));
            _completionProvider = completionProvider;
            _textArea = textArea;
        }

        /// <summary>
        /// Handed unchanged to the provider on each request; a null context is passed on as it is.
        /// </summary>
        public ICodeEditorContext Context { get; set; }

        /// <summary>
        /// The open completion window, null while none is open.
        /// </summary>
        public CompletionWindow CompletionWindow { get; private set; }

        public void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+Space opens nothing. Marking the
            // event handled keeps the space out of the text.
            if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
                ShowCompletionWindow();
            }
        }

        public void OnTextEntered(TextCompositionEventArgs e)
        {
            // While a window is open, further typing only filters its list instead of opening
            // another.
            if (CompletionWindow != null || string.IsNullOrEmpty(e.Text))
            {
                return;
            }

            // Only the last character of the entered text decides: "a" or "." opens the list,
            // while " " or "(" does not.
            var typed = e.Text[e.Text.Length - 1];
            if (IsWordChar(typed) || typed == '.')
            {
                ShowCompletionWindow();
            }
        }

        public void OnCaretPositionChanged(EventArgs e)
        {
            // StartOffset marks the start of the word, so backspacing past that word's first
            // character closes the list.
            if (CompletionWindow != null && _textArea.Caret.Offset < CompletionWindow.StartOffset)
            {
                CompletionWindow.Close();
            }
        }

        private void ShowCompletionWindow()
        {
            var document = _textArea.Document;
            var offset = _textArea.Caret.Offset;
            // ToList enumerates the provider's result once, so the count check and the loop below
            // see the same entries.
            var data = _completionProvider.GetCompletionData(Context, document, offset)?.ToList();
            if (data == null || data.Count == 0)
            {
                return;
            }

            // This is reached by Ctrl+Space while a list is open: the old window closes before the
            // new one takes its place.
            CompletionWindow?.Close();
            var window = new GuideCompletionWindow(_textArea);
            var start = offset;
            // Walks back over word characters from the caret. For "x = foo" with the caret at 7,
            // the walk stops at 4, before 'f'. Right after a '.', start stays equal to offset.
            while (start > 0 && IsWordChar(document.GetCharAt(start - 1)))
            {
                start--;
            }
            window.StartOffset = start;
            foreach (var item in data)
            {
                window.CompletionList.CompletionData.Add(item);
            }
            window.Closed += (sender, args) =>
            {
                // Clears the property only if it still refers to this window, so closing a
                // replaced window cannot drop its successor.
                if (CompletionWindow == window)
                {
                    CompletionWindow = null;
                }
            };
            CompletionWindow = window;
            window.Show();
        }

        /// <summary>
        /// char.IsLetterOrDigit also accepts non-ASCII letters and digits.
        /// </summary>
        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';
    }
}
