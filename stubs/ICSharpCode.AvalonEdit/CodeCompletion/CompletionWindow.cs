// Stand-in for AvalonEdit: code completion. A CompletionWindow opens below the caret of its
// TextArea and lists its CompletionList's data; the text area keeps the focus. Typing narrows the
// list to the entries that start with the text typed since the window opened (StartOffset to
// EndOffset); Up, Down, PageUp and PageDown move the selection; Enter, Tab or a double click
// completes with the selected entry; Escape, or the caret leaving the typed text, closes it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public interface ICompletionData
    {
        /// <summary>The text the entry is matched by.</summary>
        string Text { get; }

        /// <summary>What the list shows for the entry.</summary>
        object Content { get; }

        double Priority { get; }

        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }

    internal class TextSegment : ISegment
    {
        public TextSegment(int offset, int endOffset)
        {
            Offset = offset;
            EndOffset = endOffset;
        }

        public int Offset { get; }

        public int EndOffset { get; }

        public int Length => EndOffset - Offset;
    }

    public class CompletionList : Control
    {
        private ListBox _listBox;

        static CompletionList()
        {
            var listBox = new FrameworkElementFactory(typeof(ListBox), "PART_ListBox");
            listBox.SetValue(ItemsControl.DisplayMemberPathProperty, nameof(ICompletionData.Content));
            TemplateProperty.OverrideMetadata(typeof(CompletionList),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(CompletionList)) { VisualTree = listBox }));
        }

        public event EventHandler InsertionRequested;

        public IList<ICompletionData> CompletionData { get; } = new ObservableCollection<ICompletionData>();

        /// <summary>The entries shown: those that start with the text typed, or all of them.</summary>
        public ObservableCollection<ICompletionData> FilteredData { get; } = new ObservableCollection<ICompletionData>();

        public ListBox ListBox
        {
            get
            {
                ApplyTemplate();
                return _listBox;
            }
        }

        public ICompletionData SelectedItem
        {
            get => ListBox?.SelectedItem as ICompletionData;
            set
            {
                if (ListBox != null)
                {
                    ListBox.SelectedItem = value;
                    if (value != null)
                    {
                        ListBox.ScrollIntoView(value);
                    }
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_listBox != null)
            {
                _listBox.MouseDoubleClick -= OnListBoxDoubleClick;
            }
            _listBox = GetTemplateChild("PART_ListBox") as ListBox;
            if (_listBox != null)
            {
                _listBox.ItemsSource = FilteredData;
                _listBox.MouseDoubleClick += OnListBoxDoubleClick;
            }
        }

        /// <summary>Shows the entries that start with the text, best priority first, and selects the first.</summary>
        public void SelectItem(string text)
        {
            text = text ?? string.Empty;
            var matches = CompletionData
                .Where(d => d.Text != null && d.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.Text.StartsWith(text, StringComparison.Ordinal))
                .ThenByDescending(d => d.Priority)
                .ToList();
            FilteredData.Clear();
            foreach (var match in matches)
            {
                FilteredData.Add(match);
            }
            SelectedItem = FilteredData.FirstOrDefault();
        }

        public void RequestInsertion(EventArgs e)
        {
            InsertionRequested?.Invoke(this, e);
        }

        /// <summary>Handles the keys that move in the list or complete; returns whether it took the key.</summary>
        public bool HandleKey(KeyEventArgs e)
        {
            int count = FilteredData.Count;
            int index = ListBox?.SelectedIndex ?? -1;
            switch (e.Key)
            {
                case Key.Down:
                    return Select(index + 1, count);
                case Key.Up:
                    return Select(index - 1, count);
                case Key.PageDown:
                    return Select(index + 8, count);
                case Key.PageUp:
                    return Select(index - 8, count);
                case Key.Enter:
                case Key.Tab:
                    RequestInsertion(e);
                    return true;
                default:
                    return false;
            }
        }

        private bool Select(int index, int count)
        {
            if (count > 0)
            {
                SelectedItem = FilteredData[Math.Max(0, Math.Min(index, count - 1))];
            }
            return true;
        }

        private void OnListBoxDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectedItem != null)
            {
                RequestInsertion(e);
            }
        }
    }

    public class CompletionWindow : Window
    {
        private bool _closed;

        // A window whose default style key finds no style in the theme still gets this template.
        static CompletionWindow()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetBinding(Border.BackgroundProperty, TextEditor.FromTemplatedParent(BackgroundProperty));
            border.SetBinding(Border.BorderBrushProperty, TextEditor.FromTemplatedParent(BorderBrushProperty));
            border.SetBinding(Border.BorderThicknessProperty, TextEditor.FromTemplatedParent(BorderThicknessProperty));
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            TemplateProperty.OverrideMetadata(typeof(CompletionWindow),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(CompletionWindow)) { VisualTree = border }));
        }

        public CompletionWindow(TextArea textArea)
        {
            TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            StartOffset = EndOffset = textArea.Caret.Offset;
            CompletionList = new CompletionList();
            Content = CompletionList;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            MaxHeight = 300;
            Background = SystemColors.WindowBrush;
            BorderBrush = SystemColors.ActiveBorderBrush;
            BorderThickness = new Thickness(1);
            MinWidth = 150;
            Owner = GetWindow(textArea);

            CompletionList.InsertionRequested += OnInsertionRequested;
            textArea.PreviewKeyDown += OnTextAreaPreviewKeyDown;
            textArea.Caret.PositionChanged += OnCaretPositionChanged;
            textArea.Document.Changed += OnDocumentChanged;
            textArea.LostKeyboardFocus += OnTextAreaLostKeyboardFocus;
            Loaded += (sender, e) => UpdateFilter();
            PlaceAtCaret();
        }

        public TextArea TextArea { get; }

        public CompletionList CompletionList { get; }

        /// <summary>The start of the text the completion replaces.</summary>
        public int StartOffset { get; set; }

        /// <summary>The end of the text the completion replaces; it follows what is typed.</summary>
        public int EndOffset { get; set; }

        protected override void OnClosed(EventArgs e)
        {
            _closed = true;
            TextArea.PreviewKeyDown -= OnTextAreaPreviewKeyDown;
            TextArea.Caret.PositionChanged -= OnCaretPositionChanged;
            TextArea.Document.Changed -= OnDocumentChanged;
            TextArea.LostKeyboardFocus -= OnTextAreaLostKeyboardFocus;
            base.OnClosed(e);
        }

        private void PlaceAtCaret()
        {
            var textView = TextArea.TextView;
            if (PresentationSource.FromVisual(textView) == null)
            {
                return;
            }
            var caret = textView.GetCaretRect(TextArea.Caret.Location);
            var screen = textView.PointToScreen(caret.BottomLeft);
            // PointToScreen gives device pixels; a window is placed in device-independent units.
            var toDevice = PresentationSource.FromVisual(textView).CompositionTarget.TransformFromDevice;
            var point = toDevice.Transform(screen);
            Left = point.X;
            Top = point.Y;
        }

        private void OnTextAreaPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                CloseOnce();
            }
            else if (CompletionList.HandleKey(e))
            {
                e.Handled = true;
            }
        }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            var item = CompletionList.SelectedItem;
            CloseOnce();
            item?.Complete(TextArea, new TextSegment(StartOffset, EndOffset), e);
        }

        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            StartOffset = e.GetNewOffset(StartOffset);
            EndOffset = e.Offset >= StartOffset && e.Offset <= EndOffset
                ? Math.Max(StartOffset, EndOffset + e.InsertionLength - e.RemovalLength)
                : e.GetNewOffset(EndOffset);
            UpdateFilter();
        }

        // The text area moves the caret while the document changes, before OnDocumentChanged has
        // moved the offsets, so both handlers filter, within the text as it is.
        private void OnCaretPositionChanged(object sender, EventArgs e)
        {
            int offset = TextArea.Caret.Offset;
            if (offset < StartOffset || offset > EndOffset)
            {
                CloseOnce();
                return;
            }
            UpdateFilter();
        }

        private void UpdateFilter()
        {
            var document = TextArea.Document;
            int start = Math.Min(StartOffset, document.TextLength);
            int end = Math.Max(start, Math.Min(EndOffset, document.TextLength));
            CompletionList.SelectItem(document.GetText(start, end - start));
        }

        private void CloseOnce()
        {
            if (!_closed)
            {
                _closed = true;
                Close();
            }
        }

        private void OnTextAreaLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!_closed && !IsKeyboardFocusWithin && !(e.NewFocus is DependencyObject target && IsAncestorOf(target)))
            {
                CloseOnce();
            }
        }
    }
}
