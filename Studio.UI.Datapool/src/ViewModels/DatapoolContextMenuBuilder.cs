/*
 * Builds the action view models for the datapool tree's context menu. A null entry in either
 * sequence marks a separator. One sequence is a fixed list of edit, search, rename and delete
 * actions. The other turns the categorized types into "new" items that all share one command. The
 * MEF export is non-shared, so each import gets its own builder.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TypeSystem;
using ApplicationCommands = Jaldanex.Guide.Studio.Tools.ApplicationCommands;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
  /// <summary>
  /// Creates actions for the context menu for the datapool tree.
  /// </summary>
  [Export(typeof(IDatapoolContextMenuBuilder))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  internal class DatapoolContextMenuBuilder : IDatapoolContextMenuBuilder
  {
    /// <summary>
    /// Null is the separator marker, so consumers of these sequences must accept null items.
    /// </summary>
    private static readonly IUiActionViewModel Separator = null;

    #region IDatapoolContextMenuBuilder Members

    /// <summary>
    /// Yielded lazily, so the order of these statements is the menu order.
    /// </summary>
    public IEnumerable<IUiActionViewModel> GetContextMenuItems()
    {
      yield return UiActionViewModel.Copy;
      yield return UiActionViewModel.Paste;
      yield return Separator;
      yield return UiActionViewModel.FromUiCommand(ApplicationCommands.ReferenceSearch, null);
      yield return Separator;
      yield return UiActionViewModel.FromUiCommand(ApplicationCommands.Rename, null);
      yield return UiActionViewModel.FromUiCommand(ApplicationCommands.RenameGlobal, "Icon.GlobalRename-S");
      yield return UiActionViewModel.Delete;
    }

    public IEnumerable<IUiActionViewModel> CreateNewDatapoolActions(ICommand command, IEnumerable<IType> types)
    {
      var categorizedTypes = MenuCategorizer.Categorize(types);
      // Null entries from the categorizer pass through as separators. Each type gets an item
      // labelled with its DefaultName, and the IType itself becomes the command parameter.
      return categorizedTypes.Select(type => type != null ? CreateMenuItem(type.DefaultName, command, type) : null);
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Creates menu item from text, command and command parameter.
    /// </summary>
    private IUiActionViewModel CreateMenuItem(string text, ICommand command, object parameter)
    {
      return new UiActionViewModel { Text = text, Command = command, CommandParameter = parameter };
    }

    #endregion
  }
}
