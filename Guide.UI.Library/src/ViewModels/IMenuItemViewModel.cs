/*
 * Disposable menu item view model: command and parameter, header, icon, check state, visibility,
 * child items, and a group and order for placement.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public interface IMenuItemViewModel : IDisposable
    {
        ICommand Command { get; }

        object CommandParameter { get; }
        
        object Header { get; }

        object Icon { get; }

        bool IsCheckable { get; }

        /// <summary>
        /// Settable, unlike IsCheckable, so the check state can be written back while the checkable
        /// flag stays fixed.
        /// </summary>
        bool IsChecked { get; set; }

        bool IsVisible { get; }

        bool RecognizesAccessKey { get; set; }

        /// <summary>
        /// Child items use this same interface, so menus nest to any depth.
        /// </summary>
        IEnumerable<IMenuItemViewModel> Items { get; }

        MenuGroup Group { get; }

        int Order { get; }
    }
}
