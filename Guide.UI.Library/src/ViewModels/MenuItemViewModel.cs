/*
 * Defines an ordering key for menu groups and a bindable menu entry. MenuGroup compares by Order
 * alone, so two groups with different Ids but equal Order compare as equal. MenuItemViewModel
 * routes every bindable setter through SetProperty so views get change notifications. Items start
 * visible and honoring access keys, and disposing an item also disposes its child Items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public struct MenuGroup : IComparable, IComparable<MenuGroup>
    {
        /// <summary>
        /// This is the zero-initialized struct, with a null Id and Order 0, so it equals any new
        /// MenuGroup() in comparisons.
        /// </summary>
        public static readonly MenuGroup Default = new MenuGroup();

        public string Id { get; }

        public int Order { get; }

        public MenuGroup(string id, int order)
        {
            Id = id;
            Order = order;
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            if (obj is MenuGroup other)
                return CompareTo(other);
            
            // Any argument that is not a MenuGroup, including null, throws instead of returning a
            // sign.
            throw new ArgumentException("Object is not a MenuGroup");   
        }

        /// <inheritdoc />
        public int CompareTo(MenuGroup other)
        {
            // The sign of the difference gives the order: Order 10 against Order 30 yields -20, so
            // the group with 10 sorts first.
            return Order - other.Order;
        }
    }

    
    public class MenuItemViewModel : ViewModel, IMenuItemViewModel, IDisposable
    {
        /// <summary>
        /// This is one shared default-constructed item, so changing its properties affects every
        /// menu that contains it.
        /// </summary>
        public static readonly IMenuItemViewModel Separator = new MenuItemViewModel();

        /// <summary>
        /// These defaults differ from the field defaults: a new item is visible and recognizes
        /// access keys unless told otherwise.
        /// </summary>
        public MenuItemViewModel()
        {
            _isVisible = true;
            _recognizesAccessKey = true;
        }
        
        /// <summary>
        /// Group and Order are plain properties with no change notification, so later changes are
        /// not pushed to bound views.
        /// </summary>
        public MenuGroup Group { get; set; }
        

        public int Order { get; set; }

        #region Implementation of IMenuItemViewModel

        private ICommand _command;

        public ICommand Command
        {
            get => _command;
            set => SetProperty(ref _command, value);
        }

        private object _commandParameter;

        public object CommandParameter
        {
            get => _commandParameter;
            set => SetProperty(ref _commandParameter, value);
        }

        private object _header;

        public object Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        private object _icon;

        public object Icon
        {
            get => _icon; 
            set => SetProperty(ref _icon, value);
        }

        private bool _isCheckable;

        public bool IsCheckable
        {
            get => _isCheckable; 
            set => SetProperty(ref _isCheckable, value);
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked; 
            set => SetProperty(ref _isChecked, value);
        }

        private bool _isVisible;

        public bool RecognizesAccessKey
        {
            get => _recognizesAccessKey; 
            set => SetProperty(ref _recognizesAccessKey, value);
        }

        private IEnumerable<IMenuItemViewModel> _items;

        public IEnumerable<IMenuItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        private bool _recognizesAccessKey;

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed state is released here, and only on the explicit Dispose() path; the child
        /// Items are disposed along with their parent.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ListUtils.DisposeEnumerable(Items);
            }
        }

        #endregion
    }
}
