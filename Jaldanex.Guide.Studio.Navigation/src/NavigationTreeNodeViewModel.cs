/*
 * A tree node whose children and context menu items come from two functions passed to its
 * constructor. Children are built on the first read of Children and then cached. Context menu
 * items are built again on every read. Header, Element, IsExpanded, IsSelected and RenameMode only
 * store what is set. Dispose releases whatever the node created or holds: the cached children,
 * their collection and the header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// A node of a navigation tree. Its children and context menu items are created when first asked for,
    /// by the functions the tree builder hands in.
    /// </summary>
    internal class NavigationTreeNodeViewModel : ViewModel, INavigationTreeNodeViewModel
    {
        private readonly Func<INavigationTreeNodeViewModel, IEnumerable<INavigationTreeNodeViewModel>> _createChildren;
        private readonly Func<INavigationTreeNodeViewModel, IEnumerable<IMenuItemViewModel>> _createContextMenuItems;
        private IEnumerable<INavigationTreeNodeViewModel> _children;
        private object _header;
        private IModelElement _element;
        private bool _isExpanded;
        private bool _isSelected;
        private RenameMode _renameMode = RenameMode.Off;

        public NavigationTreeNodeViewModel(Func<INavigationTreeNodeViewModel, IEnumerable<INavigationTreeNodeViewModel>> createChildren,
            Func<INavigationTreeNodeViewModel, IEnumerable<IMenuItemViewModel>> createContextMenuItems)
        {
            _createChildren = createChildren;
            _createContextMenuItems = createContextMenuItems;
        }

        /// <summary>
        /// Any object the view shows. If it implements IDisposable, Dispose disposes it with the
        /// node.
        /// </summary>
        public object Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        public IModelElement Element
        {
            get => _element;
            set => SetProperty(ref _element, value);
        }

        /// <summary>
        /// The function runs on the first read, and its result is kept, even when empty. Later
        /// model changes therefore don't appear until a new node is built. If the function returns
        /// null, nothing is cached and it runs again on the next read.
        /// </summary>
        public IEnumerable<INavigationTreeNodeViewModel> Children => _children ?? (_children = _createChildren(this));

        /// <summary>
        /// Not cached: each read, for example each menu opening, calls the function again. A null
        /// function or a null result gives an empty sequence.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> ContextMenuItems =>
            _createContextMenuItems?.Invoke(this) ?? Enumerable.Empty<IMenuItemViewModel>();

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public RenameMode RenameMode
        {
            get => _renameMode;
            set => SetProperty(ref _renameMode, value);
        }

        /// <summary>
        /// Works on _children rather than Children. A node whose children were never read does not
        /// create them just to dispose them.
        /// </summary>
        public void Dispose()
        {
            if (_children != null)
            {
                // ToList copies the children first, so the loop runs over a copy and is unaffected
                // if a child's Dispose changes the collection.
                foreach (INavigationTreeNodeViewModel child in _children.ToList())
                {
                    child.Dispose();
                }

                (_children as IDisposable)?.Dispose();
            }

            (Header as IDisposable)?.Dispose();
        }
    }
}
