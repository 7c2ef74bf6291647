using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Interface to provide context menus on event editor elements and creational elements.
    /// </summary>
    internal interface IEventContextMenuBuilder
    {
        /// <summary>
        /// The context menu, that appears on elements of the event editor.
        /// </summary>
        IEnumerable<IUiActionViewModel> GetContextMenuItems();

        /// <summary>
        /// Builds the context menu to create an event parameter
        /// </summary>
        /// <param name="command">the command to create an event parameter</param>
        /// <param name="eventParameterTypes">The current selectable types for event parameters</param>
        /// <returns>the UiAction that should appear in the context menu</returns>
        IEnumerable<IUiActionViewModel> GetCreationalEventParameters(ICommand command, IEnumerable<IType> eventParameterTypes);
    }

    /// <summary>
    /// Implements the interface to provide the context menu for the event editor.
    /// </summary>
    [Export(typeof(IEventContextMenuBuilder))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class EventContextMenuBuilder : IEventContextMenuBuilder
    {
        private static readonly IUiActionViewModel Separator = UiActionViewModel.Separator;

        /// <summary>
        /// Builds and provides the context menu item collection, that appears on elements of the event editor.
        /// </summary>
        /// <returns>The enumerable list of UiActionViewModels that should appear in the context menu.</returns>
        public IEnumerable<IUiActionViewModel> GetContextMenuItems()
        {
            yield return UiActionViewModel.Copy;
            yield return UiActionViewModel.Paste;
            yield return Separator;
            yield return UiActionViewModel.FromUiCommand(ApplicationCommands.ReferenceSearch);
            yield return Separator;
            yield return UiActionViewModel.FromUiCommand(ApplicationCommands.Rename);
            yield return UiActionViewModel.FromUiCommand(ApplicationCommands.RenameGlobal, "Icon.GlobalRename-S");
            yield return UiActionViewModel.Delete;
        }

        /// <summary>
        /// Builds the context menu to create an event parameter
        /// </summary>
        /// <param name="command">the command to create an event parameter</param>
        /// <param name="eventParameterTypes">The current selectable types for event parameters</param>
        /// <returns>the UiAction that should appear in the context menu</returns>
        public IEnumerable<IUiActionViewModel> GetCreationalEventParameters(ICommand command, IEnumerable<IType> eventParameterTypes)
        {
            return eventParameterTypes.Select(
                type => type == null ? Separator : CreateEventParameterMenuItem(type, command)
                );
        }

        private IUiActionViewModel CreateEventParameterMenuItem(IType type, ICommand command)
        {
            return new UiActionViewModel
            {
                Text = type.DefaultName,
                Command = command,
                CommandParameter = type
            };
        }
    }
}
