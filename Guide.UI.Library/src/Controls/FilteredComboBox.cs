/*
 * Turns an editable combo box into a type-to-filter picker. The ItemsSource's default collection
 * view gets IsItemFiltered as its predicate, which tests each item against the current Text
 * through a caller-supplied Filter delegate once typing has switched filtering on. Key-down runs
 * the first matching entry of an ordered condition/action table, and key-up compares Text with the
 * value saved at key-down to decide whether to refilter. CurrentFilter holds the typed text and
 * CurrentSelectedItem the item to fall back to on Escape. Status flags, set as side effects of the
 * key tests and mouse presses, carry state between key presses and the closing of the drop-down.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    [TemplatePart(Name = "PART_DeleteButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_EditableTextBox", Type = typeof(TextBox))]
    public class FilteredComboBox : ComboBox
    {
        public static readonly DependencyProperty InteractionCommandsProperty = DependencyProperty.Register(
            "InteractionCommands",
            typeof(IEnumerable),
            typeof(FilteredComboBox),
            new PropertyMetadata(default(IEnumerable)));

        public static readonly DependencyProperty IsDeleteAvailableProperty = DependencyProperty.Register(
            "IsDeleteAvailable",
            typeof(bool),
            typeof(FilteredComboBox),
            new PropertyMetadata(false));

        public static readonly DependencyProperty IsDeleteButtonShownProperty = DependencyProperty.Register(
            "IsDeleteButtonShown",
            typeof(bool),
            typeof(FilteredComboBox),
            new PropertyMetadata(false));

        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(
            "Filter",
            typeof(ItemFilterDelegate),
            typeof(FilteredComboBox),
            new PropertyMetadata(null));

        /// <summary>
        /// Gates the predicate: while false, every item passes regardless of Text. Typing non-empty
        /// text sets it and closing the drop-down clears it, so the next opening shows the full
        /// list.
        /// </summary>
        public static readonly DependencyProperty IsFilterActiveProperty = DependencyProperty.Register(
            "IsFilterActive",
            typeof(bool),
            typeof(FilteredComboBox),
            new PropertyMetadata(false));

        public static readonly DependencyProperty DeleteButtonTooltipProperty = DependencyProperty.Register(
            "DeleteButtonTooltip",
            typeof(string),
            typeof(FilteredComboBox),
            new PropertyMetadata(null));

        public static readonly DependencyProperty IsNewItemProperty = DependencyProperty.Register(
            "IsNewItem",
            typeof(bool),
            typeof(FilteredComboBox),
            new PropertyMetadata(false));

        /// <summary>
        /// When set, closing the drop-down blanks the text instead of leaving the chosen item's
        /// name in it.
        /// </summary>
        public static readonly DependencyProperty IsNoTextSetOnSelectionProperty = DependencyProperty.Register(
            "IsNoTextSetOnSelection",
            typeof(bool),
            typeof(FilteredComboBox),
            new PropertyMetadata(false));

        /// <summary>
        /// Set by a click on a button, items control or text block other than the delete button.
        /// The next click elsewhere then skips opening the drop-down and clears the flag.
        /// </summary>
        private bool _ignoreNextFocus;
        private readonly List<KeyPressedAction> _previewKeyDownActions;
        private readonly List<KeyPressedAction> _keyUpActions;
        /// <summary>
        /// Caret position captured before the text is rewritten and put back afterwards, so
        /// rewriting Text does not move the caret while the user types.
        /// </summary>
        private int _caretIndex;
        
        public event EventHandler ItemCreated;
        public event EventHandler ItemSelected;

        static FilteredComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FilteredComboBox), new FrameworkPropertyMetadata(typeof(FilteredComboBox)));
        }

        public FilteredComboBox()
        {
            // Order matters, because the first entry whose condition is true wins. The Enter tests
            // come before the arrow-key tests, so on Enter the scroll flag keeps its value from
            // earlier arrow keys, and UpdateSelection reads that flag to tell a scrolled-to item
            // from a new one. Enter with neither a selection nor filter text clears the selection,
            // and Enter with text or a selection confirms it. Escape likewise clears or restores.
            this._previewKeyDownActions = new List<KeyPressedAction>
            {
                new KeyPressedAction
                {
                    Condition = this.ShouldRemoveSelection,
                    Action = this.RemoveSelection
                },
                new KeyPressedAction
                {
                    Condition = this.ShouldConfirmSelection,
                    Action = this.UpdateSelection
                },
                new KeyPressedAction
                {
                    Condition = this.ShouldOpenDropDown,
                    Action = this.OpenDropDown
                },
                new KeyPressedAction
                {
                    Condition = this.ShouldChangeSelection,
                    Action = this.ChangeSelection
                },
                new KeyPressedAction
                {
                    Condition = this.ShouldCancelSelection,
                    Action = this.RemoveSelection
                },
                new KeyPressedAction
                {
                    Condition = this.ShouldRestoreSelection,
                    Action = this.RestoreSelection
                }
            };
            // Arrow keys only return focus to the text box. Any other key refilters, but only when
            // that key changed the text.
            this._keyUpActions = new List<KeyPressedAction>
            {
                new KeyPressedAction
                {
                    Condition = this.IsScrollKeyPressed,
                    Action = this.SetEditableTextBoxFocus
                },
                new KeyPressedAction
                {
                    Condition = this.HasTextChanged,
                    Action = this.HandleTextChange
                }
            };

            // A DataContext change resyncs the text with the selection, and Loaded and Unloaded
            // attach and detach the view filter.
            this.DataContextChanged += this.OnDataContextChanged;
            this.Unloaded += this.OnUnloaded;
            this.Loaded += this.OnLoaded;
        }

        /// <summary>
        /// Text typed by the user. It is copied from Text at the start of each key-up and reset to
        /// empty when the selection is cleared or the drop-down closes; SetCurrentFilter turns null
        /// into empty.
        /// </summary>
        public string CurrentFilter { internal get; set; }

        public bool IsNoTextSetOnSelection
        {
            private get => (bool)this.GetValue(IsNoTextSetOnSelectionProperty);
            set => this.SetValue(IsNoTextSetOnSelectionProperty, value);
        }

        public bool IsNewItem
        {
            private get => (bool)this.GetValue(IsNewItemProperty);
            set => this.SetValue(IsNewItemProperty, value);
        }
        
        public string DeleteButtonTooltip
        {
            get => (string)this.GetValue(DeleteButtonTooltipProperty);
            set => this.SetValue(DeleteButtonTooltipProperty, value);
        }

        internal Button DeleteButton { get; set; }

        /// <summary>
        /// Selection captured when the drop-down opens, if none is held yet. Escape and some clicks
        /// restore it, and clearing the selection empties it.
        /// </summary>
        internal object CurrentSelectedItem { get; set; }

        /// <summary>
        /// The status flags reset when the drop-down opens and when a key matches no table entry.
        /// The mouse flag decides whether closing the drop-down raises ItemSelected.
        /// </summary>
        internal bool IsMouseLeftButtonDownPressedStatus { get; set; }

        internal bool IsScrollKeyPressedStatus { get; set; }

        internal bool IsConfirmKeyPressedStatus { get; set; }

        internal TextBox EditableTextBox { get; set; }

        /// <summary>
        /// Text as it stood after the previous key-down; key-up compares against it to see whether
        /// that key changed the text.
        /// </summary>
        string _oldFilter = string.Empty;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetFilter(this.ItemsSource, IsItemFiltered);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            SetFilter(this.ItemsSource, null);
        }

        /// <summary>
        /// A collection's default view is shared by every binding that uses it, so the predicate is
        /// attached only while this control is loaded and is removed from a replaced source. A null
        /// source is skipped.
        /// </summary>
        private static void SetFilter(IEnumerable itemsSource, Predicate<object> predicate)
        {
            if (itemsSource is null)
            {
                return;
            }
            CollectionViewSource.GetDefaultView(itemsSource).Filter = predicate;
        }

        protected virtual bool IsRestoreKeyPressed(KeyEventArgs e)
        {
            return e.Key == Key.Escape;
        }

        protected virtual bool IsConfirmKeyPressed(KeyEventArgs e)
        {
            // Also records the result in IsConfirmKeyPressedStatus, so merely evaluating this
            // condition updates state.
            return IsConfirmKeyPressedStatus = e.Key == Key.Return;
        }

        private static string GetNameFromItem(object item)
        {
            return item is null ? string.Empty : item.ToString();
        }

        private static void SetEventHandledTrue(KeyEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private bool IsScrollKeyPressed(KeyEventArgs e)
        {
            // Records the result as a side effect. It is evaluated for every key that reaches the
            // arrow-key entries of the key-down table, so any other key reaching them clears the
            // flag.
            return IsScrollKeyPressedStatus = e.Key == Key.Down || e.Key == Key.Up;
        }
        public bool IsFilterActive
        {
            get => (bool)this.GetValue(IsFilterActiveProperty);
            set => this.SetValue(IsFilterActiveProperty, value);
        }

        public IEnumerable InteractionCommands
        {
            get => (IEnumerable)this.GetValue(InteractionCommandsProperty);
            set => this.SetValue(InteractionCommandsProperty, value);
        }

        public bool IsDeleteAvailable
        {
            private get => (bool)this.GetValue(IsDeleteAvailableProperty);
            set => this.SetValue(IsDeleteAvailableProperty, value);
        }

        public bool IsDeleteButtonShown
        {
            get => (bool)this.GetValue(IsDeleteButtonShownProperty);
            set => this.SetValue(IsDeleteButtonShownProperty, value);
        }

        public ItemFilterDelegate Filter
        {
            private get => (ItemFilterDelegate)this.GetValue(FilterProperty);
            set => this.SetValue(FilterProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // Detaches from the previous template's delete button before the lookup below replaces
            // the reference. The mouse handler is removed and re-added, so it is not attached
            // twice while IsEditable stays the same.
            this.RemoveEventHandlers();
            base.OnApplyTemplate();

            this.EditableTextBox = this.GetTemplateChild("PART_EditableTextBox") as TextBox;
            
            this.DeleteButton = this.GetTemplateChild("PART_DeleteButton") as Button;

            this.AddEventHandlers();

            // Shows the selected item's name, or empty text when nothing is selected.
            this.SetText(GetNameFromItem(this.SelectedItem));

            this.UpdateDeleteButtonAvailability();

            this.SetCaretIndexFromTextBox();
        }

        private void SetCaretIndexFromTextBox()
        {
            if (this.EditableTextBox != null )
            {
                this._caretIndex = this.EditableTextBox.CaretIndex;
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            this.SetText(GetNameFromItem(this.SelectedItem));
            this.UpdateDeleteButtonAvailability();
        }

        private void AddEventHandlers()
        {
            if (this.DeleteButton != null)
            {
                this.DeleteButton.Click += this.OnDeleteButtonClicked;
            }
            if (this.IsEditable)
            {
                PreviewMouseLeftButtonDown += this.OnPreviewMouseLeftButtonDown;
            }
        }

        private void RemoveEventHandlers()
        {
            if (this.DeleteButton != null)
            {
                this.DeleteButton.Click -= this.OnDeleteButtonClicked;
            }
            if (this.IsEditable)
            {
                PreviewMouseLeftButtonDown -= this.OnPreviewMouseLeftButtonDown;
            }
        }
        
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // The new source gets the predicate first, then the old one is released; either may be
            // null.
            SetFilter(newValue, IsItemFiltered);
            SetFilter(oldValue, null);
        }
        
        internal bool IsItemFiltered(object item)
        {
            if (Filter is null)
            {
                return true;
            }

            // With no Filter delegate, every item shows. Example: with IsFilterActive true, Text
            // "ap" and a prefix-matching Filter, "apple" is kept and "pear" is hidden; with
            // IsFilterActive false, both show.
            return !IsFilterActive || Filter(item, Text);
        }

        protected void OnDeleteButtonClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            RemoveSelection();
        }

        /// <summary>
        /// Clears the selection, the remembered item, the text and the filter, then raises
        /// ItemSelected with nothing selected and closes the drop-down. The optional key argument
        /// lets it serve both as a key-table action and as a click handler.
        /// </summary>
        private void RemoveSelection(KeyEventArgs e = null)
        {
            ClearItem();
            RaiseItemSelected();
            UpdateDeleteButtonAvailability();
            IsDropDownOpen = false;
            SetEventHandledTrue(e);
        }

        private void ClearItem()
        {
            SelectedItem = null;
            CurrentSelectedItem = null;
            SetText(string.Empty);
            SetCurrentFilter(string.Empty);
        }

        protected void OnPreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // A click on a button, item container or text block other than the delete button only
            // arms _ignoreNextFocus. A click anywhere else opens the drop-down, unless the
            // previous click armed the flag.
            if (e.OriginalSource is Button || e.OriginalSource is ItemsControl || e.OriginalSource is TextBlock)
            {
                if (!e.OriginalSource.Equals(this.DeleteButton))
                {
                    this._ignoreNextFocus = true;
                    return;
                }
            }
            else
            {
                if (!this._ignoreNextFocus)
                {
                    // Queued on the dispatcher rather than set directly, so the drop-down opens
                    // after the current mouse input has been processed.
                    var temp = this.Dispatcher.InvokeAsync<bool>(() => IsDropDownOpen = true);
                }
                this._ignoreNextFocus = false;
            }
        }
       
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            SetEditableTextBoxFocus();

            RefreshFilter();

            ResetStatusFlags();

            SetCaretIndexToTextBox();
            
            // An item remembered at an earlier opening is kept, so reopening does not overwrite
            // the selection that Escape should return to.
            if (SelectedItem == null || CurrentSelectedItem != null)
            {
                return;
            }
            CurrentSelectedItem = SelectedItem;
        }

        private void ResetStatusFlags()
        {
            IsMouseLeftButtonDownPressedStatus = false;
            IsScrollKeyPressedStatus = false;
            IsConfirmKeyPressedStatus = false;
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            // Here only a mouse press since opening raises ItemSelected; keyboard confirmation
            // raises it in UpdateSelection instead. Afterwards filtering is switched off and
            // keyboard focus is cleared.
            RaiseItemSelectedOnMouseClick();
            IsFilterActive = false;
            ClearFocus();
            if (IsNoTextSetOnSelection)
            {
                SetText(string.Empty);
                ClearFocus();
            }

            SetCurrentFilter(string.Empty);
            UpdateDeleteButtonAvailability();
            IsScrollKeyPressedStatus = false;
        }
        
        private void RaiseItemSelectedOnMouseClick()
        {
            // Also requires a non-empty item name, so closing by a click with nothing selected
            // raises nothing.
            if (IsItemSelectedOnMouseClick() && IsTextSet(GetNameFromItem(SelectedItem)))
            {
                RaiseSelection();
            }
        }

        private void RaiseSelection()
        {
            SetText(GetNameFromItem(SelectedItem));
            RaiseItemSelected();
        }

        private void RestoreSelection(KeyEventArgs e = null)
        {
            // Returns to the item remembered when the drop-down opened, which may be null, and
            // reports it through ItemSelected.
            SelectedItem = CurrentSelectedItem;
            SetText(GetNameFromItem(CurrentSelectedItem));
            RaiseItemSelected();
            SetEventHandledTrue(e);
            IsDropDownOpen = false;
        }

        protected virtual bool IsItemSelectedOnMouseClick()
        {
            return IsMouseLeftButtonDownPressedStatus;
        }

        private void ClearFocus()
        {
            Keyboard.ClearFocus();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            IsMouseLeftButtonDownPressedStatus = true;
            HandleSelectionOnMouseClick(e);
        }

        private void HandleSelectionOnMouseClick(MouseButtonEventArgs e)
        {
            // Reacts only when the combo box itself is the source and the mouse is directly over
            // it rather than over a child. Both checks below can pass: if restoring leaves the
            // text empty, the selection is then removed as well.
            if (!(e.Source is FilteredComboBox box))
            {
                return;
            }

            if (ShouldRestoreSelectionOnMouseClick(box))
            {
                RestoreSelection();
            }

            if (ShouldCancelSelectionOnMouseClick(box))
            {
                RemoveSelection();
            }
        }

        protected virtual bool ShouldCancelSelectionOnMouseClick(FilteredComboBox box)
        {
            return box.IsMouseDirectlyOver && !IsTextSet(Text);
        }

        protected virtual bool ShouldRestoreSelectionOnMouseClick(FilteredComboBox box)
        {
            return box.IsMouseDirectlyOver && IsTextSet(CurrentFilter);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            this.UpdateDeleteButtonAvailability();
            // Conditions are evaluated in list order up to the first match, and each evaluation
            // may set a status flag. With no match, the key gets normal ComboBox handling and the
            // flags reset, so typing after arrow keys makes a later Enter count as a new item
            // again.
            KeyPressedAction pressedAction =
                this._previewKeyDownActions.FirstOrDefault(previewAction => previewAction.Condition(e));
            if (pressedAction == null)
            {
                base.OnPreviewKeyDown(e);
                ResetStatusFlags();
            }
            else
            {
                pressedAction.Action(e);
            }

            // Saved after handling, so key-up can tell whether the text changed between key-down
            // and key-up.
            this._oldFilter = this.Text;
        }

        private void UpdateSelection(KeyEventArgs e)
        {
            // A new item is raised only if no arrow key has moved through the list since the flags
            // were last reset; otherwise the highlighted item's name is taken. Example: with
            // IsNewItem set, typing "kiw" then Enter raises ItemCreated and keeps "kiw", while
            // pressing Down first selects a listed item instead.
            if (IsNewItem && !IsScrollKeyPressedStatus)
            {
                RaiseItemCreated();
                UpdateTextOnConfirmKeyPressed(CurrentFilter);
            }
            else
            {
                UpdateTextOnConfirmKeyPressed(GetNameFromItem(SelectedItem));
                RaiseItemSelected();
            }
            SetEventHandledTrue(e);
            IsDropDownOpen = false;
            IsScrollKeyPressedStatus = false;
        }

        private void ChangeSelection(KeyEventArgs e)
        {
            SetEventHandledTrue(e);
            IsDropDownOpen = true;
            // Base preview handling still runs for the arrow key after Handled has been set.
            base.OnPreviewKeyDown(e);
        }

        private void OpenDropDown(KeyEventArgs e)
        {
            IsDropDownOpen = true;
            SetEventHandledTrue(e);
        }

        private bool ShouldCancelSelection(KeyEventArgs e = null)
        {
            return IsRestoreKeyPressed(e) && IsNoItemSelected();
        }

        private bool ShouldRestoreSelection(KeyEventArgs e = null)
        {
            return IsRestoreKeyPressed(e) && IsComboboxItemSelected();
        }

        private bool ShouldConfirmSelection(KeyEventArgs e)
        {
            return IsConfirmKeyPressed(e) && IsComboboxItemSelected();
        }

        private bool ShouldRemoveSelection(KeyEventArgs e)
        {
            return IsConfirmKeyPressed(e) && IsNoItemSelected();
        }

        private bool IsNoItemSelected()
        {
            // Tests the filter text, while IsComboboxItemSelected tests Text, so both can hold at
            // once, with no selection, no filter text and non-empty Text. The list order then
            // picks the clearing entry.
            return SelectedItem == null && !IsTextSet(CurrentFilter);
        }

        private bool ShouldChangeSelection(KeyEventArgs e)
        {
            return IsScrollKeyPressed(e) && IsDropDownOpen;
        }

        private bool ShouldOpenDropDown(KeyEventArgs e)
        {
            return IsScrollKeyPressed(e) && ! IsDropDownOpen;
        }

        private void UpdateTextOnConfirmKeyPressed(string text)
        {
            SetText(text);
            SetCurrentFilter(Text);
        }
        
        private bool IsComboboxItemSelected()
        {
            return IsTextSet(Text) || SelectedItem != null;
        }

        private void RaiseItemCreated()
        {
            ItemCreated?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseItemSelected()
        {
            ItemSelected?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // CurrentFilter is refreshed from Text before the actions run, because
            // HandleTextChange writes it back into Text.
            SetCurrentFilter(Text);
            var pressedAction =
                this._keyUpActions.FirstOrDefault(action => action.Condition(e));
            pressedAction?.Action(e);
            this.UpdateDeleteButtonAvailability();
            base.OnKeyUp(e);
        }

        private void SetEditableTextBoxFocus(KeyEventArgs e = null)
        {
            EditableTextBox?.Focus();
        }

        private void HandleTextChange(KeyEventArgs e = null)
        {
            // Filtering is on only for non-empty text. Opening the drop-down and refreshing the
            // view then applies the predicate to the new text.
            IsFilterActive = IsTextSet(Text);
            this.SetCaretIndexFromTextBox();
            IsDropDownOpen = true;
            RefreshFilter();
            // Puts the typed text back in case opening or refreshing changed the selection, and
            // with it Text. Empty text also drops the selection.
            SetText(CurrentFilter);
            if (string.IsNullOrEmpty(Text))
            {
                SelectedItem = null;
            }
            this.SetCaretIndexToTextBox();
        }

        private void SetCurrentFilter(string text)
        {
            CurrentFilter = text ?? string.Empty;
        }

        private void SetText(string text)
        {
            Text = text ?? string.Empty;
        }

        protected virtual bool IsTextSet(string text)
        {
            return ! string.IsNullOrEmpty(text);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (IsEditable)
            {
                // In editable mode, selection changes that arrive before the template supplies the
                // text box are ignored, base handling included.
                if (EditableTextBox == null)
                {
                    return;
                }

                base.OnSelectionChanged(e);
                UpdateTextOnSelectionChanged();
                SetCaretIndexToTextBox();
            }
            else
            {
                base.OnSelectionChanged(e);
            }

            this.UpdateDeleteButtonAvailability();
        }

        private void SetCaretIndexToTextBox()
        {
            if ( this.EditableTextBox != null )
            {
                this.EditableTextBox.CaretIndex = this._caretIndex;
            }
        }

        private void UpdateTextOnSelectionChanged()
        {
            // While filtering, the typed text replaces the selected item's name that the base
            // class put into Text.
            if (IsFiltering())
            {
                SetText(CurrentFilter);
            }
        }

        private bool IsFiltering()
        {
            // True after arrow-key navigation, or when the typed text differs from the selected
            // item's name. Example: a filter of "ap" with "apple" selected gives true and keeps
            // "ap", while a filter of "apple" with "apple" selected gives false.
            return IsScrollKeyPressedStatus || (! string.IsNullOrEmpty(CurrentFilter) && ! CurrentFilter.Equals(GetNameFromItem(SelectedItem)));
        }

        private void UpdateDeleteButtonAvailability()
        {
            // The button is shown only when the template has one, there is text to clear and the
            // owner allows deleting.
            IsDeleteButtonShown = DeleteButton != null && IsTextSet(Text) && IsDeleteAvailable;
        }

        protected virtual bool HasTextChanged(KeyEventArgs e = null)
        {
            return Text != _oldFilter;
        }

        private void RefreshFilter()
        {
            if (this.ItemsSource is null)
            {
                return;
            }
            var cw  = CollectionViewSource.GetDefaultView(this.ItemsSource);

            cw.Refresh();
        }

        /// <summary>
        /// Pairs a key test with its handler for the two key tables; a test may update status flags
        /// as it runs.
        /// </summary>
        private class KeyPressedAction
        {
            public Func<KeyEventArgs, bool> Condition { get; set; }
            public Action<KeyEventArgs> Action { get; set; }
        }

        /// <summary>
        /// Receives an item and the current Text; returning true keeps the item visible.
        /// </summary>
        public delegate bool ItemFilterDelegate(object item, string filterText);
    }
}
