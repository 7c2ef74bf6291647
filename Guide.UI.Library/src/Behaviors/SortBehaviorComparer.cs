using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Jaldanex.Guide.Utilities;
using IComparer = System.Collections.IComparer;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    ///     Helper class for SortDataGridBehavior
    /// </summary>
    internal class SortBehaviorComparer : IComparer
    {
        /// <summary>
        ///     Helper class for keeping sort information.
        /// </summary>
        private class ColumnSortEntry
        {
            /// <summary>
            ///     Column this entry belongs to.
            /// </summary>
            public DataGridColumn Column { get; set; }

            /// <summary>
            ///     Comparer for data in this column.
            /// </summary>
            public ComparerList Comparer { get; set; }

            /// <summary>
            ///     Sort direction for this column.
            /// </summary>
            public ListSortDirection? SortDirection { get; set; }
        }

        private readonly ComparerList _preSortComparer;

        private readonly ComparerList _postSortComparer;

        private readonly IDictionary<DataGridColumn, ComparerList> _columnComparers;

        private readonly List<ColumnSortEntry> _sortedColumns; 

        #region Initialization

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="preSortComparer">Comparers that should be applied on every comparison before the ones of the columns</param>
        /// <param name="postSortComparer">Comparer that should be applied on every comparison after the ones of the columns</param>
        public SortBehaviorComparer(ComparerList preSortComparer, ComparerList postSortComparer)
        {
            _preSortComparer = preSortComparer;
            _postSortComparer = postSortComparer;
            _columnComparers = new Dictionary<DataGridColumn, ComparerList>();
            _sortedColumns = new List<ColumnSortEntry>();
        }

        /// <summary>
        ///     Registers column specific comparers
        /// </summary>
        /// <param name="column">Column to register specific comparers for</param>
        /// <param name="comparers">Comparers to set as column specific comparers</param>
        public void SetColumnComparer(DataGridColumn column, ComparerList comparers)
        {
            _columnComparers[column] = comparers;
            foreach (var value in comparers)
            {
                if (value is ISortMemberPathComparer memberPathComparer)
                {
                    memberPathComparer.SetSortMemberPath(column.SortMemberPath);
                }
            }
        }

        /// <summary>
        ///     Initializes the list of already sorted columns with the initially sorted columns of the bound datagrid.
        /// </summary>
        /// <param name="columns">Columns the bound datagrid contains</param>
        public void InitSortedColumns(IEnumerable<DataGridColumn> columns)
        {
            _sortedColumns.Clear();

            foreach (var column in columns.Where(c => c.SortDirection != null))
            {
                AddSortedColumn(column);
            }
        }

        #endregion // Initialization

        #region Sort Directions

        /// <summary>
        ///     Applies the sort direction of all sorted columns to the columns of the bound datagrid.
        /// </summary>
        /// <param name="columns">All columns the bound datagrid contains</param>
        public void ApplySortDirections(IEnumerable<DataGridColumn> columns)
        {
            foreach (DataGridColumn column in columns)
            {
                column.SortDirection = null;
            }

            foreach (var entry in _sortedColumns)
            {
                entry.Column.SortDirection = entry.SortDirection;
            }
        }

        /// <summary>
        ///     Adds a new column to the sorted columns list.
        /// </summary>
        /// <param name="column">Column to add</param>
        private void AddSortedColumn(DataGridColumn column)
        {
            ColumnSortEntry newEntry = _sortedColumns.FirstOrDefault(e => Equals(e.Column, column));
            if (newEntry == null)
            {
                newEntry = new ColumnSortEntry {Column = column};
                _sortedColumns.Add(newEntry);
            }

            newEntry.SortDirection = column.SortDirection;

            if (_columnComparers.TryGetValue(column, out var comparers))
            {
                newEntry.Comparer = comparers;
            }
        }

        /// <summary>
        ///     Removes an entry from the column list
        /// </summary>
        /// <param name="column">Column to remove the entry for</param>
        private void RemoveSortedColumn(DataGridColumn column)
        {
            var index = ListUtils.IndexOf(_sortedColumns, (kvp) => Equals(kvp.Column, column));
            if (index >= 0)
            {
                _sortedColumns.RemoveAt(index);
            }
        }

        /// <summary>
        ///     Updates all column informations for the currently changed column
        /// </summary>
        /// <param name="updatedColumn">Column that should be sorted</param>
        /// <param name="allColumns">Collection of all columns of the bound datagrid</param>
        public void UpdateSortedColumn(DataGridColumn updatedColumn, IEnumerable<DataGridColumn> allColumns)
        {
            RemoveUnsortedColumns(allColumns);
            UpdateSortDirection(updatedColumn);
        }

        /// <summary>
        ///     Remove all columns from the sorted columns list that are not marked as sorted.
        /// </summary>
        /// <param name="allColumns">All columns of the bound datagrid</param>
        private void RemoveUnsortedColumns(IEnumerable<DataGridColumn> allColumns)
        {
            foreach (DataGridColumn column in allColumns)
            {
                if (column.SortDirection == null)
                {
                    RemoveSortedColumn(column);
                }
            }
        }

        /// <summary>
        ///     Decide on the next sorting state a column has to get depending on its current sorting state:
        ///     Removes the column from the sorted columns list if its new state is null and adds it otherwise
        /// </summary>
        /// <param name="column">Column to update sorting information for</param>
        private void UpdateSortDirection(DataGridColumn column)
        {
            switch (column.SortDirection)
            {
                case ListSortDirection.Ascending:
                    column.SortDirection = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending:
                    column.SortDirection = null;
                    break;
                default:
                    column.SortDirection = ListSortDirection.Ascending;
                    break;
            }

            if (column.SortDirection == null)
            {
                RemoveSortedColumn(column);
            }
            else
            {
                AddSortedColumn(column);
            }
        }

        #endregion

        #region IComparer Implementation

        /// <summary>
        ///     Compares two given objects depending on the sort directions and comparers of the observed columns.
        ///     - First all pre sort directions are compared in the order given by the <see cref="_preSortComparer"/> list.
        ///     - If all pre sorting comparers say the objects are equal watched columns are compared in the order they have been
        ///       clicked by the user.
        ///     - Finally, if all column comparers said the objects are equal to each other the post sorting comparers are called in
        ///       the order given by <see cref="_postSortComparer"/>.
        /// </summary>
        /// <param name="x">Left object to compare</param>
        /// <param name="y">Right object to compare</param>
        /// <returns>Negative, zero or positive comparison result</returns>
        public int Compare(object x, object y)
        {
            var result = Compare(x, y, ListSortDirection.Ascending, _preSortComparer);
            if (result != 0)
            {
                return result;
            }

            foreach (var entry in _sortedColumns)
            {
                DataGridColumn column = entry.Column;
                ListSortDirection? sortDirection = column.SortDirection;
                if (sortDirection != null)
                {
                    int compareResult = Compare(x, y, sortDirection.Value, entry.Comparer);
                    if (compareResult != 0)
                    {
                        return compareResult;
                    }
                }
            }

            var postResult = Compare(x, y, ListSortDirection.Ascending, _postSortComparer);
            if (postResult != 0)
            {
                return postResult;
            }

            return 0;
        }

        private int Compare(object x, object y, ListSortDirection sortDirection, ComparerList comparerList)
        {
            if (comparerList == null)
            {
                return 0;
            }

            foreach (IComparer comparer in comparerList)
            {
                int result = comparer.Compare(x, y);
                if (result != 0)
                {
                    switch (sortDirection)
                    {
                        case ListSortDirection.Ascending:
                            return result;
                        case ListSortDirection.Descending:
                            return -result;
                    }
                }
            }

            return 0;
        }

        #endregion // IComparer Implementation

        #region Data Context

        /// <summary>
        ///     Updates all data contexts of the comparer list.
        /// </summary>
        /// <param name="newContext">New data context</param>
        public void UpdateDataContext(object newContext)
        {
            foreach (IBindingSortBehaviorComparer comparer in BindingComparers)
            {
                UpdateDataContext(comparer, newContext);
                comparer.UpdateBindings();
            }
        }

        private IEnumerable<IBindingSortBehaviorComparer> BindingComparers
        {
            get
            {
                IEnumerable<IComparer> columnComparers = _columnComparers.Values
                    .SelectMany(x => x);
                return _preSortComparer
                    .Concat(_postSortComparer)
                    .Concat(columnComparers)
                    .OfType<IBindingSortBehaviorComparer>();
            }
        }

        private void UpdateDataContext(IBindingSortBehaviorComparer bindingComparer, object newContext)
        {
            object oldContext = bindingComparer.DataContext;
            if (oldContext == newContext)
            {
                return;
            }

            bindingComparer.DataContext = newContext;
        }

        #endregion // Data Context
    }
}
