/*
 * Extends the AvalonEdit text editor with dependency properties whose values are pushed into the
 * inner TextArea and TextView, and every property change goes through one generic callback factory
 * to a typed virtual handler. Handlers for the text area, caret, mouse hover and document are
 * attached on Loaded and detached on Unloaded, and a flag keeps a repeated Loaded from attaching
 * them twice. Each text change copies the text into TextBindable, repaints the current-line layer
 * and restarts a debounce timer. When that timer fires, the control raises the bubbling TextStable
 * event and then calls an overridable async hook. The control creates and owns one marker service,
 * which feeds both the line transformer that paints markers and the hover tooltip controller, and
 * which requests redraws through the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;

using Jaldanex.Guide.Ui.CodeEditor;
using Jaldanex.Guide.Ui.CodeEditor.CodeCompletion;
using Jaldanex.Guide.Ui.CodeEditor.Marker;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Ui.Controls
{
	public class CodeEditor : TextEditor
	{
		#region Dependency properties and relative fields.

		// DependencyProperty TextBindable.Default value and handler
		public static readonly DependencyProperty TextBindableProperty = DependencyProperty.Register(
			nameof(TextBindable),
			typeof(string),
			typeof(CodeEditor),
			new FrameworkPropertyMetadata(string.Empty, OnPropertyChanged<string>(e => e.OnTextBindableChanged)));

		// DependencyProperty CurrentLineBorder default value and handler.
		private static readonly Pen DefaultCurrentLinePen = new Pen()
		{
			Brush = new SolidColorBrush(Colors.LightGray),
			Thickness = 1.0,
		};

		/// <summary>
		/// The default Pen is one static instance shared by every editor that does not set its own
		/// border.
		/// </summary>
		public static readonly DependencyProperty CurrentLineBorderProperty = DependencyProperty.Register(
			nameof(CurrentLineBorder),
			typeof(Pen),
			typeof(CodeEditor),
			new FrameworkPropertyMetadata(DefaultCurrentLinePen, OnPropertyChanged<Pen>(e => e.OnCurrentLineBorderChanged)));

		// DependencyProperty CurrentLineBackground default value and handler.
		private static readonly Brush DefaultCurrentLineBackground = new SolidColorBrush(Colors.Transparent);

		/// <summary>
		/// Because the default background is transparent, only the border marks the current line
		/// unless a background is set.
		/// </summary>
		public static readonly DependencyProperty CurrentLineBackgroundProperty = DependencyProperty.Register(
			nameof(CurrentLineBackground),
			typeof(Brush),
			typeof(CodeEditor),
			new FrameworkPropertyMetadata(DefaultCurrentLineBackground, OnPropertyChanged<Brush>(e => e.OnCurrentLineBackgroundChanged)));

		// DependencyProperty SelectionBrush default value and handler.
		private static readonly Brush DefaultSelectionBrush = new SolidColorBrush(Colors.CornflowerBlue);

		public static readonly DependencyProperty SelectionBrushProperty = DependencyProperty.Register(
			nameof(SelectionBrush),
			typeof(Brush),
			typeof(CodeEditor),
			new PropertyMetadata(DefaultSelectionBrush, OnPropertyChanged<Brush>(e => e.OnSelectionBrushChanged)));

		// DependencyProperty SelectionForeground default value and handler.
		private static readonly Brush DefaultSelectionForeground = new SolidColorBrush(Colors.White);

		public static readonly DependencyProperty SelectionForegroundProperty = DependencyProperty.Register(
			nameof(SelectionForeground),
			typeof(Brush),
			typeof(CodeEditor),
			new PropertyMetadata(DefaultSelectionForeground, OnPropertyChanged<Brush>(e => e.OnSelectionForegroundChanged)));

		// DependencyProperty SelectionBorder default value and handler.
		private static readonly Pen DefaultSelectionBorder = new Pen()
		{
			Brush = new SolidColorBrush(Colors.DodgerBlue),
			Thickness = 1.0,
		};

		public static readonly DependencyProperty SelectionBorderProperty = DependencyProperty.Register(
			nameof(SelectionBorder),
			typeof(Pen),
			typeof(CodeEditor),
			new PropertyMetadata(DefaultSelectionBorder, OnPropertyChanged<Pen>(e => e.OnSelectionBorderChanged)));

		// DependencyProperty Context default value and handler.
		public static readonly DependencyProperty ContextProperty = DependencyProperty.Register(
			nameof(Context),
			typeof(ICodeEditorContext),
			typeof(CodeEditor),
			new FrameworkPropertyMetadata(null, OnPropertyChanged<ICodeEditorContext>(e => e.OnContextChanged)));

		// DependencyProperty CompletionProvider default value and handler.
		public static readonly DependencyProperty CompletionProviderProperty = DependencyProperty.Register(
			nameof(CompletionProvider),
			typeof(ICompletionProvider),
			typeof(CodeEditor),
			new FrameworkPropertyMetadata(null, OnPropertyChanged<ICompletionProvider>(e => e.OnCompletionProviderChanged)));

		// DependencyProperty TextStableTimeout default value and handler.
		public static readonly DependencyProperty TextStableTimeoutProperty = DependencyProperty.Register(
			nameof(TextStableTimeout),
			typeof(TimeSpan),
			typeof(CodeEditor),
			new FrameworkPropertyMetadata(TimeSpan.FromMilliseconds(500), OnPropertyChanged<TimeSpan>(e => e.OnTextStableTimeoutChanged)));

		// DependencyProperty MarkerService default value and handler.
		public static readonly DependencyProperty MarkerServiceProperty = DependencyProperty.Register(
			nameof(MarkerService),
			typeof(IMarkerService),
			typeof(CodeEditor),
			new FrameworkPropertyMetadata(null, OnPropertyChanged<IMarkerService>(e => e.OnMarkerServiceChanged)));

		// A method that can be supplied with a source object e and returns an action new action.
		// The newly created action will be invoked if a propery dependency value for the ssuplied object e has been changed:
		// this action will be invoked in a typed manner, i.e. with instances both of the old and the new value.
		private static PropertyChangedCallback OnPropertyChanged<T>(
			Func<CodeEditor, Action<T, T>> getOnChangeHandler)
			=> new PropertyChangedCallback(
				delegate (DependencyObject d, DependencyPropertyChangedEventArgs e)
				{
					// d is always a CodeEditor, because this factory is only used for properties
					// registered on CodeEditor.
					CodeEditor caller = (CodeEditor) d;

					// The casts unbox value types such as TimeSpan, and reference values,
					// including null, pass through unchanged.
					T oldValue = (T) e.OldValue;
					T newValue = (T) e.NewValue;
					// The handler is taken from the editor whose value changed, so e =>
					// e.OnTextBindableChanged binds to that instance's most derived override.
					var onChangedHandler = getOnChangeHandler(caller);
					onChangedHandler(oldValue, newValue);
				});

		// DependencyProperty TextBindable
		public string TextBindable
		{
			get => (string)GetValue(TextBindableProperty);
			set => SetValue(TextBindableProperty, value);
		}

		// DependencyProperty CurrentLineBorder
		public Pen CurrentLineBorder
		{
			get => (Pen)GetValue(CurrentLineBorderProperty);
			set => SetValue(CurrentLineBorderProperty, value);
		}

		// DependencyProperty CurrentLineBackground
		public Brush CurrentLineBackground
		{
			get => (Brush)GetValue(CurrentLineBackgroundProperty);
			set => SetValue(CurrentLineBackgroundProperty, value);
		}

		// DependencyProperty SelectionBrush
		public Brush SelectionBrush
		{
			get => (Brush)GetValue(SelectionBrushProperty);
			set => SetValue(SelectionBrushProperty, value);
		}

		// DependencyProperty SelectionBorder
		public Pen SelectionBorder
		{
			get => (Pen)GetValue(SelectionBorderProperty);
			set => SetValue(SelectionBorderProperty, value);
		}

		// DependencyProperty SelectionForeground
		public Brush SelectionForeground
		{
			get => (Brush)GetValue(SelectionForegroundProperty);
			set => SetValue(SelectionForegroundProperty, value);
		}

		// DependencyProperty Context
		public ICodeEditorContext Context
		{
			get => (ICodeEditorContext)GetValue(ContextProperty);
			set => SetValue(ContextProperty, value);
		}

		// DependencyProperty TextStableTimeout
		public TimeSpan TextStableTimeout
		{
			get => (TimeSpan)GetValue(TextStableTimeoutProperty);
			set => SetValue(TextStableTimeoutProperty, value);
		}

		// DependencyProperty CompletionProvider
		public ICompletionProvider CompletionProvider
		{
			get => (ICompletionProvider)GetValue(CompletionProviderProperty);
			set => SetValue(CompletionProviderProperty, value);
		}

		/// <summary>
		/// This is null while no completion handler exists, which is the case until a non-null
		/// CompletionProvider is set outside design mode, and again after it is set back to null.
		/// </summary>
		public ICSharpCode.AvalonEdit.CodeCompletion.CompletionWindow CompletionWindow => _completionHandler?.CompletionWindow;

		// DependencyProperty MarkerService
		public IMarkerService MarkerService
		{
			get => (IMarkerService)GetValue(MarkerServiceProperty);
			set => SetValue(MarkerServiceProperty, value);
		}

		#endregion

		#region // Events
		/// <summary>
		/// The accessors store handlers on the routed event, so because the event bubbles,
		/// ancestors of the editor can also listen for it.
		/// </summary>
		public event TextStableEventHandler TextStable
		{
			add => AddHandler(TextStableEvent, value);
			remove => RemoveHandler(TextStableEvent, value);
		}

		public static readonly RoutedEvent TextStableEvent = EventManager.RegisterRoutedEvent(
			"TextStable", RoutingStrategy.Bubble, typeof(TextStableEventHandler), typeof(CodeEditor));

		#endregion

		#region Members and constructor

		/// <summary>
		/// Created once in the constructor and never replaced; if anything else is assigned to the
		/// MarkerService property, it is reset to this instance.
		/// </summary>
		private readonly IMarkerServiceInternal _markerService;
		private readonly TextMarkerTooltipController _textMarkerTooltipController;
		/// <summary>
		/// Holds the document whose Changed event is currently subscribed, and is compared with
		/// Document to avoid subscribing twice.
		/// </summary>
		private TextDocument _document;
		/// <summary>
		/// Exists only between Loaded and Unloaded, and never in design mode.
		/// </summary>
		private TextStableTimer _textStableTimer;
		/// <summary>
		/// Token source for the newest OnTextStable hook run; it is cancelled on the next text
		/// change or the next stable point.
		/// </summary>
		private CancellationTokenSource _textStableCancellationToken;
		/// <summary>
		/// Set after the first Loaded is handled and cleared on Unloaded, so a second Loaded
		/// without an Unloaded in between does not subscribe handlers again.
		/// </summary>
		private bool _onLoadedCalledFlag;
		/// <summary>
		/// Null while no non-null CompletionProvider is set outside design mode.
		/// </summary>
		private CodeCompletionHandler _completionHandler;

		static CodeEditor()
		{
			// Lets a theme style keyed on the CodeEditor type apply, instead of the style for the
			// base TextEditor.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CodeEditor), new FrameworkPropertyMetadata(typeof(CodeEditor)));
		}

		public CodeEditor()
		{
			// With this off, cut or copy with an empty selection no longer takes the whole caret
			// line.
			TextArea.Options.CutCopyWholeLine = false;
			TextArea.SelectionCornerRadius = 0;

			// InvokeRedrawEditor is the marker service's redraw callback, so marker changes queue
			// a TextView redraw on the dispatcher.
			_markerService = new MarkerService(InvokeRedrawEditor);
			// Stored through the dependency property so bindings can read it; the change callback
			// that follows writes back the same instance, so nothing changes.
			MarkerService = _markerService;
			_textMarkerTooltipController = new TextMarkerTooltipController(_markerService);

			// The highlighter is built from _markerService, so this call has to come after the
			// service is created.
			InitMarkerHighlighting();
			InitCurrentLineHighlighting();

			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}
		#endregion

		#region Constructor methods: OnLoaded and OnUnloaded
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (_onLoadedCalledFlag)
				return;

			// The flag is set only after OnLoaded returns, so if OnLoaded throws, the flag stays
			// false and the next Loaded runs the setup again.
			OnLoaded();
			_onLoadedCalledFlag = true;
		}

		protected virtual void OnLoaded()
		{
			// Builds the timer and gives it the current text and timeout, which covers changes
			// made before Loaded, when no timer existed.
			InitTextStableTimer();

			TextArea.TextEntered += OnTextEntered;
			TextArea.TextEntering += OnTextEntering;
			TextArea.Caret.PositionChanged += OnCaretPositionChanged;
			MouseHover += OnMouseHover;
			MouseHoverStopped += OnMouseHoverStopped;

			// After an Unloaded, _document is null, so the current document is subscribed again;
			// if OnDocumentChanged already subscribed this document, the call does nothing.
			SubscribeDocumentChanged();
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// The document is detached first, then the virtual OnUnloaded runs, and the flag is
			// cleared last so the next Loaded sets everything up again.
			UnsubscribeDocumentChanged();
			OnUnloaded();
			_onLoadedCalledFlag = false;
		}

		protected virtual void OnUnloaded()
		{
			// Closes any open completion popup so it does not stay on screen after the editor
			// leaves the tree.
			_completionHandler?.CompletionWindow?.Close();

			TextArea.TextEntered -= OnTextEntered;
			TextArea.TextEntering -= OnTextEntering;
			TextArea.Caret.PositionChanged -= OnCaretPositionChanged;
			MouseHover -= OnMouseHover;
			MouseHoverStopped -= OnMouseHoverStopped;

			// Disposes the timer so TextStable cannot fire while the editor is unloaded; the next
			// Loaded creates a new timer.
			StopTextStableTimer();
		}
		#endregion

		#region Document Methods
		protected override void OnDocumentChanged(EventArgs e)
		{
			// The base runs first so Document already holds the new document; the unsubscribe then
			// clears _document, so the subscribe always attaches to the new one, even before
			// Loaded.
			base.OnDocumentChanged(e);
			UnsubscribeDocumentChanged();
			SubscribeDocumentChanged();
		}

		// Subscribe to DocumentChanged event.
		private void SubscribeDocumentChanged()
		{
			// Skipping a document that is already tracked prevents a second Changed handler on it.
			if (_document == Document)
				return;

			_document = Document;

			if (_document != null)
				_document.Changed += OnDocumentContentChanged;
		}

		// Unsubscribe to DocumentChanged event.
		private void UnsubscribeDocumentChanged()
		{
			if (_document != null)
				_document.Changed -= OnDocumentContentChanged;

			// Cleared so that the next SubscribeDocumentChanged call does not skip the document as
			// already subscribed.
			_document = null;
		}

		// Called when the content changes: update text markers
		private void OnDocumentContentChanged(object sender, DocumentChangeEventArgs e)
		{
			// Each edit is passed on to the marker service so it can update markers for that
			// change.
			_markerService.UpdateTextMarkers(e);
		}
		#endregion

		#region // Drag and drop support methods: OnDragOver and OnPreviewDrop
		protected override void OnDragOver(DragEventArgs e)
		{
			IDataObject data = e.Data;
			// Only drags that carry text are accepted; any other drag gets no drop effect and is
			// marked handled, so the base editor does not process it.
			if (!data.GetDataPresent(DataFormats.Text))
			{
				e.Effects = DragDropEffects.None;
				e.Handled = true;
				return;
			}
			base.OnDragOver(e);
		}

		protected override void OnPreviewDrop(DragEventArgs e)
		{
			// Focus is queued on the dispatcher so it runs after the base drop handling; SetFocus
			// does nothing if focus is already inside the editor.
			Dispatcher.InvokeAsync(SetFocus);
			base.OnPreviewDrop(e);
		}

		private void SetFocus()
		{
			if (!IsKeyboardFocusWithin)
			{
				Focus();
			}
		}
		#endregion

		#region // Refresh editor: InvokeRedrawEditor(), RedrawEditor()
		// Called by Marker Service to redraw the document filled with markers (async).
		private void InvokeRedrawEditor()
		{
			// Queuing the redraw through the dispatcher lets the marker service request it from
			// any thread, while the redraw itself runs on the UI thread.
			Dispatcher.BeginInvoke(new Action(RedrawEditor));
		}

		// Redraws the document filled with markers.
		private void RedrawEditor()
		{
			TextArea.TextView.Redraw();
		}
		#endregion

		#region // Marker Highlight methods: InitMarkerHighlighting()
		// Init highlighting: add rendering to visual line transformers.
		private void InitMarkerHighlighting()
		{
			// As a line transformer, the highlighter colours each visual line as the TextView
			// builds it.
			TextArea.TextView.LineTransformers.Add(new TextMarkerHighlighter(_markerService));
		}
		#endregion

		#region // Current Line Highlight methods: InitCurrentLineHighlighting(), UpdateCurrentLineHighlighting()
		private void InitCurrentLineHighlighting()
		{
			TextArea.Options.HighlightCurrentLine = true;
			// Copies the values present at construction (the defaults) into the TextView; later
			// changes arrive through OnCurrentLineBorderChanged and
			// OnCurrentLineBackgroundChanged.
			TextArea.TextView.CurrentLineBorder = CurrentLineBorder;
			TextArea.TextView.CurrentLineBackground = CurrentLineBackground;
			UpdateCurrentLineHighlighting();
		}

		private void UpdateCurrentLineHighlighting()
		{
			// Invalidating the background layer repaints the current-line highlight; this runs on
			// every text change so the highlight follows edited lines.
			TextArea.TextView.InvalidateLayer(KnownLayer.Background);
		}

		#endregion

		#region // Code completion methods: InitCodeCompletion(), UpdateCodeCompletionContext(), UpdateCodeCompletionOnKeyDown(), UpdateCodeCompletionOnTextEntered(), UpdateCodeCompletionOnCaretChanged(), IsCodeCompletionEnabled()
		private void InitCodeCompletion(ICompletionProvider completionProvider)
		{
			// No handler is created in the designer, so completion stays off there.
			if (DesignerProperties.GetIsInDesignMode(this))
				return;

			// A null provider closes any open popup and removes the existing _completionHandler.
			if (completionProvider == null)
			{
				_completionHandler?.CompletionWindow?.Close();
				_completionHandler = null;
				return;
			}

			// The handler takes the Context that is set now; later Context changes reach it
			// through UpdateCodeCompletionContext.
			_completionHandler = new CodeCompletionHandler(completionProvider, TextArea) { Context = Context };
		}

		private void UpdateCodeCompletionContext(ICodeEditorContext newContext)
		{
			if (_completionHandler != null)
				_completionHandler.Context = newContext;
		}

		private void UpdateCodeCompletionOnKeyDown(KeyEventArgs e)
		{
			if (IsCodeCompletionEnabled())
				_completionHandler.OnPreviewKeyDown(e);
		}

		private void UpdateCodeCompletionOnTextEntered(TextCompositionEventArgs e)
		{
			if (IsCodeCompletionEnabled())
				_completionHandler.OnTextEntered(e);
		}

		private void UpdateCodeCompletionOnCaretChanged(EventArgs e)
		{
			// Caret changes reach the handler even when the editor is read-only, unlike key and
			// text input.
			_completionHandler?.OnCaretPositionChanged(e);
		}

		/// <summary>
		/// Key and text input are not passed to completion while the editor is read-only or has no
		/// handler.
		/// </summary>
		private bool IsCodeCompletionEnabled()
			
		=> !IsReadOnly && _completionHandler != null;

		#endregion

		#region // Hover Tooltip methods: OnMouseHover(), OnMouseHoverStopped()
		private void OnMouseHover(object sender, MouseEventArgs e)
		{
			// No position means the pointer is not over text, so nothing is handled.
			TextViewPosition? positionFromPoint = GetPositionFromPoint(e.GetPosition(this));
			if (!positionFromPoint.HasValue)
				return;

			// Converts the line and column location into the document offset used by the tooltip
			// controller.
			var offset = Document.GetOffset(positionFromPoint.Value.Location);

			bool isHandled = OnMouseHover(offset);
			// Handled is set from the result of the virtual hook, which by default comes from the
			// tooltip controller.
			e.Handled = isHandled;
		}

		protected virtual bool OnMouseHover(int offset)
		{
			return _textMarkerTooltipController.OnMouseHover(this, offset);
		}

		private void OnMouseHoverStopped(object sender, MouseEventArgs e)
		{
			OnMouseHoverStopped();
		}

		protected virtual void OnMouseHoverStopped()
		{
			_textMarkerTooltipController.OnMouseHoverStopped();
		}

		#endregion

		#region Caret Methods 
		// Handle PreviewKeyDown event 
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// The completion handler sees the key before the base editor processes it.
			UpdateCodeCompletionOnKeyDown(e);
			base.OnPreviewKeyDown(e);
		}

		// Handling the caret changing.
		private void OnCaretPositionChanged(object sender, EventArgs e)
		{
			OnCaretPositionChanged(e);
		}

		protected virtual void OnCaretPositionChanged(EventArgs e)
		{
			UpdateCodeCompletionOnCaretChanged(e);
		}
		#endregion

		#region Text entering and entered
		private void OnTextEntering(object sender, TextCompositionEventArgs e)
		{
			OnTextEntering(e);
		}

		/// <summary>
		/// Empty hook that derived editors can override to react before text is inserted.
		/// </summary>
		protected virtual void OnTextEntering(TextCompositionEventArgs e)
		{
		}

		private void OnTextEntered(object sender, TextCompositionEventArgs e)
		{
			OnTextEntered(e);
		}

		protected virtual void OnTextEntered(TextCompositionEventArgs e)
		{
			// Text is forwarded to completion only when completion is enabled (see
			// IsCodeCompletionEnabled).
			UpdateCodeCompletionOnTextEntered(e);
		}
        #endregion

        #region Text changed methods: OnTextChanged(), SetTextProperty(), InitTextStableTimer(), StopTextStableTimer(), UpdateTextStableTimer(), OnTextStable()

        #region OnTextChanged, SetTextProperty
        protected override void OnTextChanged(EventArgs e)
        {
            // SetCurrentValue keeps any binding on TextBindable in place; the
            // OnTextBindableChanged callback that follows calls SetTextProperty, and its equality
            // check ends the round trip.
            SetCurrentValue(TextBindableProperty, Text);

            base.OnTextChanged(e);
            UpdateCurrentLineHighlighting();
            // Each change restarts the debounce: the pending hook run is cancelled and the timer
            // receives the new text.
            UpdateTextStableTimer();
        }

        protected void SetTextProperty(string value)
        {
            // Assigning only when the text differs means the echo from TextBindable does not
            // replace the document text again.
            if (!string.Equals(Text, value))
                Text = value;
        }
        #endregion

        #region InitTextStableTimer, SetTextStableTimeout, StopTextStableTimer, UpdateTextStableTimer
        private void InitTextStableTimer()
        {
            // No timer is created in the designer, so TextStable never fires there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            _textStableTimer = new TextStableTimer(new DispatcherTimerImpl());
            _textStableTimer.TextStable += OnTextStable;

            // Reads the property here because timeout changes made before Loaded found no timer
            // and were not applied.
            SetTextStableTimeout(TextStableTimeout);
            UpdateTextStableTimer();
        }

        private void SetTextStableTimeout(TimeSpan interval)
        {
            // Before Loaded or after Unloaded there is no timer, so the value is applied later by
            // InitTextStableTimer.
            if (_textStableTimer == null)
                return;

            _textStableTimer.Interval = interval;
        }

        private void StopTextStableTimer()
        {
            if (_textStableTimer == null)
                return;

            // The handler is removed before Dispose, and the field is set to null so
            // SetTextStableTimeout and UpdateTextStableTimer do nothing until the next Loaded.
            _textStableTimer.TextStable -= OnTextStable;
            _textStableTimer.Dispose();
            _textStableTimer = null;
        }

        private void UpdateTextStableTimer()
        {
            // Cancelling tells a running OnTextStable override that the text it works on is out of
            // date.
            _textStableCancellationToken?.Cancel();
            // Null-checked because the text can change before Loaded, after Unloaded or in design
            // mode, when there is no timer.
            if (_textStableTimer != null)
                _textStableTimer.Text = Text;
        }
        #endregion

        #region OnTextStable, RaiseTextStableEvent
        private async void OnTextStable(object sender, EventArgs eventArgs)
        {
            // The earlier hook run is cancelled and a new source is created, so only the run for
            // the latest stable text holds a live token.
            _textStableCancellationToken?.Cancel();
            _textStableCancellationToken = new CancellationTokenSource();

            // Event listeners receive the text synchronously, before the async hook starts.
            RaiseTextStableEvent(Text);

            // As an async void handler, this returns to the timer at the first incomplete await,
            // and exceptions from the hook are raised on the synchronization context.
            await OnTextStable(_textStableCancellationToken.Token);
        }

        private void RaiseTextStableEvent(string text)
        {
            RaiseEvent(new TextStableEventArgs(text) { RoutedEvent = TextStableEvent });
        }

        protected virtual Task OnTextStable(CancellationToken cancellationToken)
        {
            // Does nothing by default; an override should watch the token, which is cancelled on
            // the next text change or stable point.
            return Task.CompletedTask;
        }
        #endregion
        #endregion

        #region IDE framework methods: UnfoldPosition
        /// <summary>
        /// Empty hook for derived editors.
        /// </summary>
        public virtual void UnfoldPosition(int position)
		{
		}
		#endregion

		#region Property Value Changed Members
		/// <summary>
		/// Runs both for values set from outside and for the echo from OnTextChanged; the echo
		/// changes nothing because Text already equals the new value.
		/// </summary>
		protected virtual void OnTextBindableChanged(string oldEditorText, string newEditorText) 
		
		=> SetTextProperty(newEditorText);

		protected virtual void OnCurrentLineBorderChanged(Pen oldPen, Pen newPen) {
            // Forwards the new border to the TextView, which InitCurrentLineHighlighting first set
            // at construction.
            TextArea.TextView.CurrentLineBorder = newPen;
        }

        protected virtual void OnCurrentLineBackgroundChanged(Brush oldValue, Brush newValue) {
            TextArea.TextView.CurrentLineBackground = newValue;
        }

		protected virtual void OnSelectionBrushChanged(Brush oldBrush, Brush newBrush) {
            // This only runs when the value changes from the registered default, so while
            // SelectionBrush, SelectionForeground or SelectionBorder is unset, the TextArea keeps
            // its own value.
            TextArea.SelectionBrush = newBrush;
        }

		protected virtual void OnSelectionForegroundChanged(Brush oldBrush, Brush newBrush) {
            TextArea.SelectionForeground = newBrush;
        }

        protected virtual void OnSelectionBorderChanged(Pen oldPen, Pen newPen) {
            TextArea.SelectionBorder = newPen;
        }

        protected virtual void OnContextChanged(ICodeEditorContext oldContext, ICodeEditorContext newContext) {
            // Updates an existing handler; a handler created later takes Context when it is built.
            UpdateCodeCompletionContext(newContext);
        }

        protected virtual void OnTextStableTimeoutChanged(TimeSpan oldTextStableTimeout, TimeSpan newTextStableTimeout) {
            // Applied only while a timer exists; otherwise InitTextStableTimer reads the property
            // on Loaded.
            SetTextStableTimeout(newTextStableTimeout);
        }

        protected virtual void OnCompletionProviderChanged(ICompletionProvider oldCompletionProvider, ICompletionProvider newCompletionProvider) {
            // A non-null provider replaces _completionHandler with one built on the current
            // Context.
            InitCodeCompletion(newCompletionProvider);
        }

        // don't pass IMarkerServiceInternal because it would expose internal APIs to Shell code-behind
        protected virtual void OnMarkerServiceChanged(IMarkerService oldMarkerService, IMarkerService newMarkerService)
        {
            // reset marker service just in case if deriving class tried to overwrite it
            SetCurrentValue(MarkerServiceProperty, _markerService);
        }
        #endregion
    }
}
