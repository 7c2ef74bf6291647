using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Model.Elements;
using System.Collections.Generic;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// The outline tree contains model elements, but for organizational purposes we use represent elements that are not
    /// model elements using tree nodes. A tree is made of tree nodes.
    /// </summary>
    public interface INavigationTreeNodeViewModel : Ui.Mvvm.IViewModel, System.IDisposable
    {
        /// <summary>
        /// The header of this node
        /// </summary>
        object Header { get; }

        /// <summary>
        /// The element that is represented by this outline node. Null in case the outline node does not represent an
        /// actual model element.
        /// </summary>
        IModelElement Element { get; set; }

        /// <summary>
        /// The children of this node
        /// </summary>
        IEnumerable<INavigationTreeNodeViewModel> Children { get; }

        /// <summary>
        /// The menu items that are shown when the user opens the context menu for this node
        /// </summary>
        IEnumerable<IMenuItemViewModel> ContextMenuItems { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        bool IsSelected { get; set; }

        /// <summary>
        /// The rename control to be shown
        /// </summary>
        RenameMode RenameMode { get; set; }
    }
}
