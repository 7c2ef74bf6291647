// Stand-in for AvalonEdit: the TextEditor control, a ScrollViewer around a TextArea that edits and
// shows the editor's TextDocument. Its template can be replaced by a style; the default is built
// here. MouseHover is raised when the mouse rests over the editor and MouseHoverStopped when it
// moves on.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// A WPF control whose default template wraps its TextArea in a Border and ScrollViewer, whose
    /// dependency properties forward to the TextArea and its TextView, and whose hover timer raises
    /// MouseHover and MouseHoverStopped.
    /// </summary>
    public class TextEditor : Control
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register(nameof(Document), typeof(TextDocument), typeof(TextEditor),
                new FrameworkPropertyMetadata(null, OnDocumentChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(TextEditor),
                new FrameworkPropertyMetadata(false, (d, e) => ((TextEditor)d).TextArea.ReadOnly = (bool)e.NewValue));

        public static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register(nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(TextEditor),
                new FrameworkPropertyMetadata(null, OnSyntaxHighlightingChanged));

        public static readonly RoutedEvent MouseHoverEvent =
            EventManager.RegisterRoutedEvent(nameof(MouseHover), RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextEditor));

        public static readonly RoutedEvent MouseHoverStoppedEvent =
            EventManager.RegisterRoutedEvent(nameof(MouseHoverStopped), RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextEditor));

        private readonly DispatcherTimer _hoverTimer;
        private Point _hoverStart;
        private bool _hovering;
        private HighlightingColorizer _colorizer;

        static TextEditor()
        {
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ScrollViewer");
            scrollViewer.SetValue(FocusableProperty, false);
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetBinding(ContentControl.ContentProperty,
                new Binding(nameof(TextArea)) { RelativeSource = RelativeSource.TemplatedParent });
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetBinding(Border.BackgroundProperty, FromTemplatedParent(BackgroundProperty));
            border.SetBinding(Border.BorderBrushProperty, FromTemplatedParent(BorderBrushProperty));
            border.SetBinding(Border.BorderThicknessProperty, FromTemplatedParent(BorderThicknessProperty));
            border.AppendChild(scrollViewer);
            TemplateProperty.OverrideMetadata(typeof(TextEditor),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(TextEditor)) { VisualTree = border }));
        }

        internal static Binding FromTemplatedParent(DependencyProperty property)
        {
            return new Binding { Path = new PropertyPath(property), RelativeSource = RelativeSource.TemplatedParent };
        }

        public TextEditor()
        {
            TextArea = new TextArea();
            _hoverTimer = new DispatcherTimer { Interval = SystemParameters.MouseHoverTime };
            _hoverTimer.Tick += OnHoverTimerTick;
            SetCurrentValue(DocumentProperty, new TextDocument());
        }

        public event MouseEventHandler MouseHover
        {
            add => AddHandler(MouseHoverEvent, value);
            remove => RemoveHandler(MouseHoverEvent, value);
        }

        public event MouseEventHandler MouseHoverStopped
        {
            add => AddHandler(MouseHoverStoppedEvent, value);
            remove => RemoveHandler(MouseHoverStoppedEvent, value);
        }

        public TextArea TextArea { get; }

        public TextDocument Document
        {
            get => (TextDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get => (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }

        public string Text
        {
            get => Document?.Text ?? string.Empty;
            set
            {
                // Where Document is null, this stub assigns a new TextDocument; AvalonEdit's
                // TextEditor throws an InvalidOperationException instead.
                var document = Document ?? (Document = new TextDocument());
                document.Text = value;
                // AvalonEdit also clears the document's undo stack after setting the text; this
                // stub's TextDocument has no undo stack, so here the caret only moves to the
                // start.
                TextArea.Caret.Offset = 0;
            }
        }

        public int CaretOffset
        {
            get => TextArea.Caret.Offset;
            set => TextArea.Caret.Offset = value;
        }

        public void AppendText(string textData)
        {
            // As in the Text setter, a missing document is created here, where AvalonEdit throws.
            var document = Document ?? (Document = new TextDocument());
            document.Insert(document.TextLength, textData);
        }

        public void Clear()
        {
            Text = string.Empty;
        }

        /// <summary>The line and column under a point of this editor, or null where there is no text.</summary>
        public TextViewPosition? GetPositionFromPoint(Point point)
        {
            var textView = TextArea.TextView;
            return textView.IsVisible ? textView.GetPosition(TranslatePoint(point, textView)) : null;
        }

        /// <summary>
        /// Empty in this stub; AvalonEdit's TextEditor raises its DocumentChanged event here, and
        /// this stub does not declare that event.
        /// </summary>
        protected virtual void OnDocumentChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Empty in this stub; AvalonEdit's TextEditor raises its TextChanged event here, so in
        /// this stub text changes reach only subclasses that override this method.
        /// </summary>
        protected virtual void OnTextChanged(EventArgs e)
        {
        }

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TextEditor)d;
            if (e.OldValue is TextDocument oldDocument)
            {
                oldDocument.TextChanged -= editor.OnDocumentTextChanged;
            }
            if (e.NewValue is TextDocument newDocument)
            {
                newDocument.TextChanged += editor.OnDocumentTextChanged;
            }
            editor.TextArea.Document = (TextDocument)e.NewValue;
            editor.OnDocumentChanged(EventArgs.Empty);
            editor.OnTextChanged(EventArgs.Empty);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            OnTextChanged(e);
        }

        private static void OnSyntaxHighlightingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TextEditor)d;
            var transformers = editor.TextArea.TextView.LineTransformers;
            if (editor._colorizer != null)
            {
                transformers.Remove(editor._colorizer);
                editor._colorizer = null;
            }
            if (e.NewValue is IHighlightingDefinition definition)
            {
                // Highlighting colours the text first; other transformers such as markers go over it.
                editor._colorizer = new HighlightingColorizer(definition);
                transformers.Insert(0, editor._colorizer);
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // The editor passes the focus on to its text area, which takes the keys.
            if (e.NewFocus == this)
            {
                TextArea.Focus();
            }
        }

        #region Mouse hover

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var position = e.GetPosition(this);
            if (Math.Abs(position.X - _hoverStart.X) <= SystemParameters.MouseHoverWidth
                && Math.Abs(position.Y - _hoverStart.Y) <= SystemParameters.MouseHoverHeight)
            {
                return;
            }
            _hoverStart = position;
            StopHovering();
            _hoverTimer.Start();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _hoverTimer.Stop();
            StopHovering();
        }

        private void OnHoverTimerTick(object sender, EventArgs e)
        {
            _hoverTimer.Stop();
            if (!IsMouseOver)
            {
                return;
            }
            _hovering = true;
            RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, Environment.TickCount) { RoutedEvent = MouseHoverEvent });
        }

        private void StopHovering()
        {
            if (_hovering)
            {
                _hovering = false;
                RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, Environment.TickCount) { RoutedEvent = MouseHoverStoppedEvent });
            }
        }

        #endregion
    }
}
