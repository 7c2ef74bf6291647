// Stand-in for AvalonEdit: the TextView draws the document of its TextArea line by line: the
// current-line highlight, the selection, the text coloured by the line transformers, and the caret.
// It is as large as the whole text, so a ScrollViewer around it scrolls; only the lines in the
// ScrollViewer's viewport are drawn.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>
    /// A FrameworkElement sized to the whole document that draws the visible lines, the selection,
    /// the current-line highlight and the caret itself, and relies on an enclosing ScrollViewer to
    /// scroll; AvalonEdit's TextView implements IScrollInfo and draws through layers.
    /// </summary>
    public class TextView : FrameworkElement
    {
        private readonly TextArea _textArea;
        private ScrollViewer _scrollViewer;
        private Pen _currentLineBorder;
        private Brush _currentLineBackground;

        /// <summary>
        /// AvalonEdit's TextView has a public parameterless constructor and its own Document
        /// dependency property; this one is made only with a TextArea and reads that area's
        /// document.
        /// </summary>
        internal TextView(TextArea textArea)
        {
            _textArea = textArea;
            LineTransformers.CollectionChanged += (sender, e) => Redraw();
        }

        public TextDocument Document => _textArea.Document;

        public ObservableCollection<IVisualLineTransformer> LineTransformers { get; } = new ObservableCollection<IVisualLineTransformer>();

        public Pen CurrentLineBorder
        {
            get => _currentLineBorder;
            set { _currentLineBorder = value; Redraw(); }
        }

        public Brush CurrentLineBackground
        {
            get => _currentLineBackground;
            set { _currentLineBackground = value; Redraw(); }
        }

        public double DefaultLineHeight => TextElement.GetFontFamily(this).LineSpacing * TextElement.GetFontSize(this);

        public void Redraw()
        {
            InvalidateMeasure();
            InvalidateVisual();
        }

        /// <summary>
        /// The layer argument is ignored and the whole view is invalidated, where AvalonEdit
        /// invalidates only the layers of that kind.
        /// </summary>
        public void InvalidateLayer(KnownLayer layer)
        {
            InvalidateVisual();
        }

        /// <summary>The line and column under a point of this view; null beside the text unless clamped.</summary>
        public TextViewPosition? GetPosition(Point point, bool clampToText = false)
        {
            var document = Document;
            if (document == null)
            {
                return null;
            }
            int lineNumber = (int)Math.Floor(point.Y / DefaultLineHeight) + 1;
            if (lineNumber < 1 || lineNumber > document.LineCount)
            {
                if (!clampToText)
                {
                    return null;
                }
                lineNumber = Math.Max(1, Math.Min(lineNumber, document.LineCount));
            }
            var line = document.GetLineByNumber(lineNumber);
            string text = document.GetText(line.Offset, line.Length);
            if (!clampToText && (point.X < 0 || point.X > GetX(text, text.Length)))
            {
                return null;
            }
            // The widths of the line's beginnings grow with their length: search for the last one
            // left of the point, then take the nearer of its end and the next character's.
            int low = 0, high = text.Length;
            while (low < high)
            {
                int middle = (low + high + 1) / 2;
                if (GetX(text, middle) <= point.X)
                {
                    low = middle;
                }
                else
                {
                    high = middle - 1;
                }
            }
            if (low < text.Length && point.X - GetX(text, low) > GetX(text, low + 1) - point.X)
            {
                low++;
            }
            return new TextViewPosition(lineNumber, low + 1);
        }

        /// <summary>The area of a line and column, one pixel wide: where the caret stands.</summary>
        internal Rect GetCaretRect(TextLocation location)
        {
            var line = Document.GetLineByNumber(location.Line);
            string text = Document.GetText(line.Offset, line.Length);
            double x = GetX(text, Math.Min(location.Column - 1, text.Length));
            return new Rect(x, (location.Line - 1) * DefaultLineHeight, 1, DefaultLineHeight);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var document = Document;
            if (document == null)
            {
                return new Size();
            }
            // The width is estimated as the longest line's length in 'm' characters, capped at
            // 10000, plus two pixels, where AvalonEdit measures its formatted visual lines; for
            // example, a longest line of 40 characters gives the width of 40 'm's plus 2.
            int longest = document.Lines.Select(l => l.Length).DefaultIfEmpty(0).Max();
            double width = CreateText(new string('m', Math.Min(longest, 10000))).WidthIncludingTrailingWhitespace + 2;
            return new Size(width, document.LineCount * DefaultLineHeight);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // A transparent background makes the whole area take the mouse.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            var document = Document;
            if (document == null)
            {
                return;
            }
            HookScrollViewer();
            double lineHeight = DefaultLineHeight;
            double top = _scrollViewer?.VerticalOffset ?? 0;
            double height = _scrollViewer?.ViewportHeight ?? RenderSize.Height;
            int first = Math.Max(1, (int)(top / lineHeight) + 1);
            int last = Math.Min(document.LineCount, (int)((top + height) / lineHeight) + 1);
            int caretLine = _textArea.Caret.Line;
            int selectionStart = _textArea.SelectionStart, selectionEnd = _textArea.SelectionEnd;
            var width = Math.Max(RenderSize.Width, _scrollViewer?.ViewportWidth ?? 0);

            for (int number = first; number <= last; number++)
            {
                var line = document.GetLineByNumber(number);
                var y = (number - 1) * lineHeight;
                string text = document.GetText(line.Offset, line.Length);
                if (_textArea.Options.HighlightCurrentLine && number == caretLine)
                {
                    drawingContext.DrawRectangle(CurrentLineBackground, CurrentLineBorder, new Rect(0, y, width, lineHeight));
                }
                if (selectionStart < selectionEnd && selectionStart <= line.EndOffset && selectionEnd >= line.Offset)
                {
                    int from = Math.Max(selectionStart, line.Offset) - line.Offset;
                    int to = Math.Min(selectionEnd, line.EndOffset) - line.Offset;
                    double left = GetX(text, from);
                    // A selection that goes on past the line's end shows a little beyond it.
                    double right = GetX(text, to) + (selectionEnd > line.EndOffset ? lineHeight / 3 : 0);
                    double radius = _textArea.SelectionCornerRadius;
                    drawingContext.DrawRoundedRectangle(_textArea.SelectionBrush, _textArea.SelectionBorder,
                        new Rect(left, y, Math.Max(0, right - left), lineHeight), radius, radius);
                }
                DrawLine(drawingContext, document, line, text, y, selectionStart, selectionEnd);
            }

            if (_textArea.IsKeyboardFocused)
            {
                drawingContext.DrawRectangle(TextElement.GetForeground(this), null, GetCaretRect(_textArea.Caret.Location));
            }
        }

        private void DrawLine(DrawingContext drawingContext, TextDocument document, DocumentLine line, string text, double y,
            int selectionStart, int selectionEnd)
        {
            if (text.Length == 0)
            {
                return;
            }
            var visualLine = new VisualLine(document, line,
                new VisualLineElementTextRunProperties(TextElement.GetForeground(this), GetTypeface()));
            foreach (var transformer in LineTransformers.ToList())
            {
                transformer.Transform(visualLine);
            }
            var formattedText = CreateText(text);
            var origin = new Point(0, y);
            foreach (var element in visualLine.Elements.Where(e => e.DocumentLength > 0))
            {
                int start = element.StartOffset - line.Offset;
                var properties = element.TextRunProperties;
                if (properties.BackgroundBrush != null)
                {
                    var area = formattedText.BuildHighlightGeometry(origin, start, element.DocumentLength);
                    if (area != null)
                    {
                        drawingContext.DrawGeometry(properties.BackgroundBrush, null, area);
                    }
                }
                if (properties.ForegroundBrush != null)
                {
                    formattedText.SetForegroundBrush(properties.ForegroundBrush, start, element.DocumentLength);
                }
                if (properties.Typeface != null)
                {
                    formattedText.SetFontTypeface(properties.Typeface, start, element.DocumentLength);
                }
                if (properties.TextDecorations != null)
                {
                    formattedText.SetTextDecorations(properties.TextDecorations, start, element.DocumentLength);
                }
            }
            var selectionForeground = _textArea.SelectionForeground;
            int from = Math.Max(selectionStart, line.Offset), to = Math.Min(selectionEnd, line.EndOffset);
            if (selectionForeground != null && from < to)
            {
                formattedText.SetForegroundBrush(selectionForeground, from - line.Offset, to - from);
            }
            drawingContext.DrawText(formattedText, origin);
        }

        private double GetX(string lineText, int column)
        {
            return column <= 0 ? 0 : CreateText(lineText.Substring(0, column)).WidthIncludingTrailingWhitespace;
        }

        private Typeface GetTypeface()
        {
            return new Typeface(TextElement.GetFontFamily(this), TextElement.GetFontStyle(this),
                TextElement.GetFontWeight(this), TextElement.GetFontStretch(this));
        }

        private FormattedText CreateText(string text)
        {
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GetTypeface(),
                TextElement.GetFontSize(this), TextElement.GetForeground(this), VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        private void HookScrollViewer()
        {
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null && !(parent is ScrollViewer))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            if (parent != _scrollViewer)
            {
                if (_scrollViewer != null)
                {
                    _scrollViewer.ScrollChanged -= OnScrollChanged;
                }
                _scrollViewer = (ScrollViewer)parent;
                if (_scrollViewer != null)
                {
                    _scrollViewer.ScrollChanged += OnScrollChanged;
                }
            }
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            InvalidateVisual();
        }
    }
}
