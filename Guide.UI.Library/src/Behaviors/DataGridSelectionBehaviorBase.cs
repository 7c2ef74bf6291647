/*
 * Publishes a DataGrid's selected items as a typed list: SelectedItems is replaced by a new list
 * on every selection change, so a binding (OneWayToSource or TwoWay) hands the view model the
 * current multi-selection. Items of another type are left out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors
{
    public abstract class DataGridSelectionBehaviorBase<T> : Behavior<DataGrid>
    {
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            nameof(SelectedItems), typeof(IList<T>), typeof(DataGridSelectionBehaviorBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IList<T> SelectedItems
        {
            get => (IList<T>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += OnSelectionChanged;
            UpdateSelectedItems();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
            base.OnDetaching();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSelectedItems();
        }

        private void UpdateSelectedItems()
        {
            SetCurrentValue(SelectedItemsProperty, AssociatedObject.SelectedItems.OfType<T>().ToList());
        }
    }
}
