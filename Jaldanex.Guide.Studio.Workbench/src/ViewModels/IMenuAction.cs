using System;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    /// <summary>
    /// This interface represents actions in Studio menus. IMenuAction is basically a subclass of <see cref="IUiActionViewModel"/> with
    /// additional properties (e.g. path). Once a plugin wants to add a new menu entry to Studio, it is expected to implement this
    /// interface.
    /// </summary>
    public interface IMenuAction : IUiActionViewModel
    {
        /// <summary>
        /// Gets or sets an instance of <see cref="IWorkbenchViewModel"/> as workbench in Studio.
        /// </summary>
        IWorkbenchViewModel Workbench { get; set; }

        /// <summary>
        /// Gets the path of menu item in Studio to this menu action.
        /// </summary>
        /// <example>"File/New/Project..."</example>
        Uri Path { get; }
    }
}
