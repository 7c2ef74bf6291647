// Stand-in for AvalonEdit: the TextArea takes the keyboard and mouse input of the editor and
// shows its TextView. Typed text replaces the selection at the caret, between TextEntering and
// TextEntered; Back, Delete, Enter, Tab, the arrow keys (with Shift to select), Home, End,
// Ctrl+A/C/X/V and dropped text work as usual. There is no undo.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditorOptions
    {
        /// <summary>Cut and copy with nothing selected take the caret's whole line.</summary>
        public bool CutCopyWholeLine { get; set; } = true;

        public bool HighlightCurrentLine { get; set; }
    }

    public struct TextViewPosition
    {
        public TextViewPosition(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }

        public TextLocation Location => new TextLocation(Line, Column);
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    public class Caret
    {
        private readonly TextArea _textArea;
        private int _offset;

        internal Caret(TextArea textArea)
        {
            _textArea = textArea;
        }

        public event EventHandler PositionChanged;

        public int Offset
        {
            get => _offset;
            set
            {
                int offset = Math.Max(0, Math.Min(value, _textArea.Document?.TextLength ?? 0));
                if (_offset != offset)
                {
                    _offset = offset;
                    _textArea.TextView.InvalidateVisual();
                    PositionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public TextLocation Location => _textArea.Document?.GetLocation(_offset) ?? new TextLocation(1, 1);

        public int Line => Location.Line;

        public void BringCaretToView()
        {
            if (_textArea.Document != null)
            {
                // Text just added is laid out first, so that the view can scroll to it.
                _textArea.TextView.UpdateLayout();
                _textArea.TextView.BringIntoView(_textArea.TextView.GetCaretRect(Location));
            }
        }
    }

    public class TextArea : Control
    {
        private TextDocument _document;
        private Brush _selectionBrush = CreateFrozen(new SolidColorBrush(Color.FromArgb(0x60, 0x33, 0x99, 0xFF)));
        private Brush _selectionForeground;
        private Pen _selectionBorder;
        private int _selectionAnchor = -1;

        public TextArea()
        {
            TextView = new TextView(this);
            Caret = new Caret(this);
            AddVisualChild(TextView);
            AddLogicalChild(TextView);
            Focusable = true;
            FocusVisualStyle = null;
            Cursor = Cursors.IBeam;
            AllowDrop = true;
            KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.None);
        }

        public event TextCompositionEventHandler TextEntering;

        public event TextCompositionEventHandler TextEntered;

        public TextView TextView { get; }

        public Caret Caret { get; }

        public TextEditorOptions Options { get; } = new TextEditorOptions();

        public bool ReadOnly { get; set; }

        public TextDocument Document
        {
            get => _document;
            set
            {
                if (_document == value)
                {
                    return;
                }
                if (_document != null)
                {
                    _document.Changed -= OnDocumentChanged;
                }
                _document = value;
                if (_document != null)
                {
                    _document.Changed += OnDocumentChanged;
                }
                _selectionAnchor = -1;
                Caret.Offset = 0;
                TextView.Redraw();
            }
        }

        public Brush SelectionBrush
        {
            get => _selectionBrush;
            set { _selectionBrush = value; TextView.InvalidateVisual(); }
        }

        public Brush SelectionForeground
        {
            get => _selectionForeground;
            set { _selectionForeground = value; TextView.InvalidateVisual(); }
        }

        public Pen SelectionBorder
        {
            get => _selectionBorder;
            set { _selectionBorder = value; TextView.InvalidateVisual(); }
        }

        public double SelectionCornerRadius { get; set; } = 3;

        internal int SelectionStart => _selectionAnchor < 0 ? Caret.Offset : Math.Min(_selectionAnchor, Caret.Offset);

        internal int SelectionEnd => _selectionAnchor < 0 ? Caret.Offset : Math.Max(_selectionAnchor, Caret.Offset);

        internal string SelectedText => Document?.GetText(SelectionStart, SelectionEnd - SelectionStart) ?? string.Empty;

        /// <summary>Selects the text between the two offsets and puts the caret at the end.</summary>
        internal void Select(int anchor, int caretOffset)
        {
            _selectionAnchor = anchor == caretOffset ? -1 : anchor;
            Caret.Offset = caretOffset;
            TextView.InvalidateVisual();
        }

        /// <summary>Types the text at the caret as if it came from the keyboard.</summary>
        public void PerformTextInput(string text)
        {
            var args = new TextCompositionEventArgs(Keyboard.PrimaryDevice, new TextComposition(InputManager.Current, this, text))
            {
                RoutedEvent = TextInputEvent
            };
            PerformTextInput(args);
        }

        private void PerformTextInput(TextCompositionEventArgs e)
        {
            if (ReadOnly || Document == null || string.IsNullOrEmpty(e.Text))
            {
                return;
            }
            TextEntering?.Invoke(this, e);
            if (e.Handled)
            {
                return;
            }
            ReplaceSelection(e.Text);
            TextEntered?.Invoke(this, e);
            e.Handled = true;
        }

        private void ReplaceSelection(string text)
        {
            int start = SelectionStart;
            Document.Replace(start, SelectionEnd - start, text);
            Select(start + text.Length, start + text.Length);
            Caret.BringCaretToView();
        }

        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            if (_selectionAnchor >= 0)
            {
                _selectionAnchor = e.GetNewOffset(_selectionAnchor);
            }
            Caret.Offset = e.GetNewOffset(Caret.Offset);
            TextView.Redraw();
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            // Control characters come as keys (Enter, Tab, Back) and are handled in OnKeyDown.
            if (!e.Handled && e.Text.Length > 0 && !char.IsControl(e.Text[0]))
            {
                PerformTextInput(e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || Document == null)
            {
                return;
            }
            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            var location = Caret.Location;
            var line = Document.GetLineByNumber(location.Line);
            e.Handled = true;
            switch (e.Key)
            {
                case Key.Left:
                    MoveCaret(Caret.Offset - StepBack(), shift);
                    break;
                case Key.Right:
                    MoveCaret(Caret.Offset + StepForward(), shift);
                    break;
                case Key.Up:
                    // Up and Down keep the column number here, not the caret's on-screen x
                    // position as AvalonEdit does, so a line with tabs puts the caret somewhere
                    // else than AvalonEdit would.
                    MoveCaret(Document.GetOffset(location.Line - 1, location.Column), shift);
                    break;
                case Key.Down:
                    MoveCaret(location.Line == Document.LineCount ? Document.TextLength : Document.GetOffset(location.Line + 1, location.Column), shift);
                    break;
                case Key.Home:
                    MoveCaret(control ? 0 : line.Offset, shift);
                    break;
                case Key.End:
                    MoveCaret(control ? Document.TextLength : line.EndOffset, shift);
                    break;
                case Key.Back when !ReadOnly:
                    if (SelectionStart == SelectionEnd)
                    {
                        // Back and Delete always remove one character or the selection in this
                        // stub; in AvalonEdit, Ctrl with these keys removes a whole word.
                        _selectionAnchor = Caret.Offset - StepBack();
                    }
                    ReplaceSelection(string.Empty);
                    break;
                case Key.Delete when !ReadOnly:
                    if (SelectionStart == SelectionEnd)
                    {
                        _selectionAnchor = Caret.Offset + StepForward();
                    }
                    ReplaceSelection(string.Empty);
                    break;
                case Key.Enter:
                    // The new line is always Environment.NewLine with no indentation; AvalonEdit
                    // uses the document's line ending and by default copies the previous line's
                    // indentation.
                    PerformTextInput(Environment.NewLine);
                    break;
                case Key.Tab when !control:
                    // Tab always types a tab here and Shift is ignored; in AvalonEdit, Tab over a
                    // selection of several lines indents them and Shift+Tab unindents.
                    PerformTextInput("\t");
                    break;
                case Key.A when control:
                    Select(0, Document.TextLength);
                    break;
                case Key.C when control:
                case Key.Insert when control:
                    Copy();
                    break;
                case Key.X when control && !ReadOnly:
                    Copy();
                    if (SelectionStart == SelectionEnd && Options.CutCopyWholeLine)
                    {
                        Select(line.Offset, line.Offset + line.TotalLength);
                    }
                    ReplaceSelection(string.Empty);
                    break;
                case Key.V when control && !ReadOnly:
                    if (Clipboard.ContainsText())
                    {
                        PerformTextInput(Clipboard.GetText());
                    }
                    break;
                default:
                    e.Handled = false;
                    // PageUp and PageDown fall through here and are left unhandled; AvalonEdit
                    // moves the caret by a page with them, and Ctrl+Left and Ctrl+Right move by
                    // word.
                    break;
            }
        }

        // "\r\n" counts as one step.
        private int StepBack()
        {
            int offset = Caret.Offset;
            return offset >= 2 && Document.GetText(offset - 2, 2) == "\r\n" ? 2 : Math.Min(1, offset);
        }

        private int StepForward()
        {
            int offset = Caret.Offset;
            int left = Document.TextLength - offset;
            return left >= 2 && Document.GetText(offset, 2) == "\r\n" ? 2 : Math.Min(1, left);
        }

        private void MoveCaret(int offset, bool extendSelection)
        {
            int anchor = extendSelection ? (_selectionAnchor < 0 ? Caret.Offset : _selectionAnchor) : offset;
            Select(anchor, offset);
            Caret.BringCaretToView();
        }

        private void Copy()
        {
            string text = SelectedText;
            if (text.Length == 0 && Options.CutCopyWholeLine)
            {
                var line = Document.GetLineByOffset(Caret.Offset);
                text = Document.GetText(line.Offset, line.TotalLength);
            }
            if (text.Length > 0)
            {
                Clipboard.SetText(text);
            }
        }

        /// <summary>
        /// A double click here only places the caret; in AvalonEdit it selects the word under the
        /// mouse.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Focus();
            var position = TextView.GetPosition(e.GetPosition(TextView), true);
            if (position.HasValue && Document != null)
            {
                MoveCaret(Document.GetOffset(position.Value.Location), (Keyboard.Modifiers & ModifierKeys.Shift) != 0);
                CaptureMouse();
            }
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured && e.LeftButton == MouseButtonState.Pressed)
            {
                var position = TextView.GetPosition(e.GetPosition(TextView), true);
                if (position.HasValue)
                {
                    MoveCaret(Document.GetOffset(position.Value.Location), true);
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            TextView.InvalidateVisual();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            TextView.InvalidateVisual();
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (!e.Handled)
            {
                // Dropped text is always offered as a copy and only inserted in this stub;
                // AvalonEdit also lets a selection be dragged within the editor to move it.
                e.Effects = !ReadOnly && e.Data.GetDataPresent(DataFormats.Text) ? DragDropEffects.Copy : DragDropEffects.None;
                e.Handled = true;
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            if (e.Handled || ReadOnly || Document == null || !e.Data.GetDataPresent(DataFormats.Text))
            {
                return;
            }
            var position = TextView.GetPosition(e.GetPosition(TextView), true);
            if (position.HasValue)
            {
                int offset = Document.GetOffset(position.Value.Location);
                Select(offset, offset);
            }
            PerformTextInput((string)e.Data.GetData(DataFormats.Text));
            e.Handled = true;
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => TextView;

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get { yield return TextView; }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            TextView.Measure(constraint);
            return TextView.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            TextView.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private static Brush CreateFrozen(Brush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
