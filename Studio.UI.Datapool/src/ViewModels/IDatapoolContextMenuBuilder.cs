using System.Collections.Generic;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
  /// <summary>
  /// Interface for creating actions for the context menu for the datapool tree.
  /// </summary>
  internal interface IDatapoolContextMenuBuilder
  {
    /// <summary>
    /// Gets the context menu items.
    /// </summary>
    IEnumerable<IUiActionViewModel> GetContextMenuItems();

    /// <summary>
    /// Creates the new datapool actions.
    /// </summary>
    IEnumerable<IUiActionViewModel> CreateNewDatapoolActions(ICommand command, IEnumerable<IType> types);
  }
}
