/*
 * Replaces the DataGrid's own column sorting with a SortBehaviorComparer that is set as the
 * CustomSort of the items' default ListCollectionView. On setup it builds the comparer once from
 * PreSort, PostSort and any SortDataGridColumnBehavior on each column. It then attaches to the
 * current view and listens for item resets, header clicks and data context changes. A header click
 * changes the comparer's column state and refreshes the view, and a Reset re-attaches only if the
 * default view has changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    ///     Behavior for sorting DataGrids
    /// </summary>
    public class SortDataGridBehavior : SafeBehavior<DataGrid>
    {
        #region Properties

        /// <summary>
        /// Created once and kept across cleanup and a later setup, so column comparers registered
        /// on the first setup stay in place.
        /// </summary>
        private SortBehaviorComparer _comparer;

        /// <summary>
        /// Null when the ItemsSource has no ListCollectionView default view; OnSorting then does
        /// nothing.
        /// </summary>
        private ListCollectionView _dataGridItemsView;

        /// <summary>
        /// Read-only, so the list instance can't be replaced from outside; XAML fills the instance
        /// created in the constructor.
        /// </summary>
        private static readonly DependencyPropertyKey PreSortPropertyKey = DependencyProperty.RegisterReadOnly(
                "PreSort",
                typeof(ComparerList),
                typeof(SortDataGridBehavior),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PreSortProperty = PreSortPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey PostSortPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "PostSort",
                typeof(ComparerList),
                typeof(SortDataGridBehavior),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PostSortProperty = PostSortPropertyKey.DependencyProperty;

        /// <summary>
        ///     List of sorting comparers, used for sorting each row of the observed DataGrid.
        ///     The comparers are used in the order they are given.
        /// </summary>
        public ComparerList PreSort => (ComparerList) GetValue(PreSortProperty);

        /// <summary>
        ///     List of sorting comparers, used for sorting each row of the observed DataGrid.
        ///     The comparers are used in the order they are given.
        /// </summary>
        public ComparerList PostSort => (ComparerList) GetValue(PostSortProperty);

        /// <summary>
        ///     Constructor
        /// </summary>
        public SortDataGridBehavior()
        {
            // The metadata default is null, and the comparer's BindingComparers concatenates these
            // lists directly, so they must exist before setup.
            SetValue(PreSortPropertyKey, new ComparerList());
            SetValue(PostSortPropertyKey, new ComparerList());
        }

        #endregion // Properties

        #region SafeBehavior<DataGrid> Implementation

        /// <inheritdoc />
        protected override void OnSetUp()
        {
            base.OnSetUp();
            // Must run before UpdateItemsSource and UpdateDataContext, since both use _comparer.
            InitComparer();
            UpdateItemsSource();
            ((INotifyCollectionChanged) AssociatedObject.Items).CollectionChanged += OnItemsCollectionChanged;
            AssociatedObject.Sorting += OnSorting;
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            // Pushes the current context once, because DataContextChanged reports only later
            // changes.
            UpdateDataContext(AssociatedObject.DataContext);
        }

        /// <inheritdoc />
        protected override void OnCleanUp()
        {
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            // Only the handlers are removed; the view keeps its CustomSort and _comparer keeps its
            // state.
            AssociatedObject.Sorting -= OnSorting;
            ((INotifyCollectionChanged) AssociatedObject.Items).CollectionChanged -= OnItemsCollectionChanged;
            base.OnCleanUp();
        }

        #endregion // SafeBehavior<DataGrid> Implementation

        #region Data Context

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            object newContext = args.NewValue;
            UpdateDataContext(newContext);
        }

        private void UpdateDataContext(object newContext)
        {
            _comparer.UpdateDataContext(newContext);
        }

        #endregion // Data Context

        #region Items Collection Handling

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adds and removes are placed by live sorting on the same view; a Reset may mean a
            // different view, and UpdateItemsSource returns early if it is the same one.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                UpdateItemsSource();
            }
        }

        #endregion // Items Collection Handling

        #region Initialization

        private void InitComparer()
        {
            if (_comparer != null)
            {
                return;
            }

            // The lists are passed by reference, so comparers added to them later are still used
            // when comparing.
            _comparer = new SortBehaviorComparer(PreSort, PostSort);
            var columns = AssociatedObject.Columns;
            foreach (DataGridColumn column in columns)
            {
                var behaviorTriggers = Interaction.GetBehaviors(column);
                // Only the first SortDataGridColumnBehavior on a column is used; a column without
                // one has no comparer list and compares equal.
                var behavior = behaviorTriggers?.OfType<SortDataGridColumnBehavior>().FirstOrDefault();
                if (behavior != null)
                {
                    _comparer.SetColumnComparer(column, behavior.Comparers);
                }
            }

            // Columns that already show a SortDirection become the starting sort order, in column
            // collection order.
            _comparer.InitSortedColumns(columns);
        }

        #endregion // Initialization

        #region Sorting

        private void OnSorting(object sender, DataGridSortingEventArgs e)
        {
            if (_dataGridItemsView == null)
            {
                return;
            }

            using (_dataGridItemsView.DeferRefresh())
            {
                // Clicks cycle a column through Ascending, Descending and then unsorted. For
                // example, click Name and then Date to sort by Name with Date breaking ties. A
                // second click on Name turns it Descending in the same position, and a third click
                // removes it.
                _comparer.UpdateSortedColumn(e.Column, AssociatedObject.Columns);
            }

            // The view can't see changes inside the comparer, so it needs an explicit Refresh to
            // re-sort.
            _dataGridItemsView.Refresh();

            // Stops the DataGrid's default sorting from also running on this click.
            e.Handled = true;
        }

        private void UpdateItemsSource()
        {
            IEnumerable itemsSource = AssociatedObject.ItemsSource;
            // A default view that isn't a ListCollectionView gives null, which leaves sorting off.
            ListCollectionView newItemView = CollectionViewSource.GetDefaultView(itemsSource) as ListCollectionView;
            if (_dataGridItemsView == newItemView)
            {
                return;
            }

            ClearCustomSort();
            // Writes the remembered directions back onto the column headers before the new view is
            // sorted.
            _comparer.ApplySortDirections(AssociatedObject.Columns);
            SetCustomSort(newItemView);
        }

        #endregion

        #region Update View

        private void SetCustomSort(ListCollectionView itemsSourceView)
        {
            _dataGridItemsView = itemsSourceView;
            if (_dataGridItemsView == null)
            {
                return;
            }

            _dataGridItemsView.CustomSort = _comparer;
            // Live sorting moves an item when a watched property changes, not only on Refresh.
            _dataGridItemsView.IsLiveSorting = true;
            foreach (var column in AssociatedObject.Columns)
            {
                string sortMemberPath = column.SortMemberPath;
                if (!string.IsNullOrEmpty(sortMemberPath))
                {
                    // Every column with a SortMemberPath is watched, sorted or not.
                    _dataGridItemsView.LiveSortingProperties.Add(sortMemberPath);
                }
            }

            _dataGridItemsView.Refresh();
        }

        private void ClearCustomSort()
        {
            if (_dataGridItemsView == null)
            {
                return;
            }

            _dataGridItemsView.CustomSort = null;
            _dataGridItemsView = null;
        }

        #endregion
    }
}
