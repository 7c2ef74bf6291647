/*
 * Holds one node of a widget-or-template tree and filters its children. Each node keeps the WPF
 * default collection view of its Children with a filter. The filter keeps a child when the child's
 * header matches the current query or the child's own filtered children are not empty.
 * UpdateFilter passes the query down the tree and refreshes the views bottom-up, so each parent
 * sees its children's updated results.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// View model of a single tree node that holds a widget or template.
    /// </summary>
    internal class WidgetOrTemplateTreeNodeViewModel : Jaldanex.Guide.Ui.Mvvm.ViewModel
    {
        private bool _isExpanded;
        private FilterQuery _filterQuery;
        private ICollectionView _collectionView;
        private IEnumerable<WidgetOrTemplateTreeNodeViewModel> _children;

        public string Header { get; private set; }

        public WidgetOrTemplate Data { get; private set; }

        public IEnumerable<WidgetOrTemplateTreeNodeViewModel> Children
        {
            get { return _children; }
            set
            {
                // A new non-null child collection gets its own default view with FilterChild
                // attached.
                if (SetProperty(ref _children, value, nameof(Children)) && value != null)
                {
                    SetFilter(_children);
                }
            }
        }

        private void SetFilter(IEnumerable<WidgetOrTemplateTreeNodeViewModel> children)
        {
            _collectionView = CollectionViewSource.GetDefaultView(children);
            _collectionView.Filter = FilterChild;
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }

            set
            {
                SetProperty(ref _isExpanded, value, nameof(IsExpanded));
            }
        }

        public static WidgetOrTemplateTreeNodeViewModel FromElement(WidgetOrTemplate element, IViewModel parent)
        {
            return new WidgetOrTemplateTreeNodeViewModel()
            {
                Data = element,
                Header = element.Element.Name,
                Parent = parent
            };
        }

        public static WidgetOrTemplateTreeNodeViewModel FromHeader(string header, IViewModel parent)
        {
            // This node carries only a label and no data element.
            return new WidgetOrTemplateTreeNodeViewModel()
            {
                Data = null,
                Header = header,
                Parent = parent
            };
        }

        private WidgetOrTemplateTreeNodeViewModel()
        {
            _filterQuery = new FilterQuery(string.Empty);
            // Assigning through the setter creates the collection view, so UpdateFilter can
            // refresh it even on a node without children.
            Children = Enumerable.Empty<WidgetOrTemplateTreeNodeViewModel>();
        }

        /// <summary>
        /// Updates the filter
        /// </summary>
        public void UpdateFilter(FilterQuery filterText)
        {
            _filterQuery = filterText;

            foreach (WidgetOrTemplateTreeNodeViewModel child in Children)
            {
                // Children are updated and refreshed first, so the refresh below evaluates
                // HasFilteredChildren against their new views.
                child.UpdateFilter(filterText);
            }

            // refresh filter
            _collectionView.Refresh();
        }

        private bool FilterChild(object child)
        {
            var childNode = (WidgetOrTemplateTreeNodeViewModel)child;
            return HasFilteredChildren(childNode) || MatchFilter(childNode);
        }

        private static bool HasFilteredChildren(WidgetOrTemplateTreeNodeViewModel node)
        {
            // GetDefaultView returns the view the child filtered in SetFilter, so this reads the
            // child's filtered result.
            return !CollectionViewSource.GetDefaultView(node.Children).IsEmpty;
        }

        private bool MatchFilter(WidgetOrTemplateTreeNodeViewModel node)
        {
            // FilterUtils matches the query against the node header.
            return FilterUtils.Filter(node.Header, _filterQuery);
        }
    }
}
