/*
 * Contract through which the event component view model and its virtual list rows delegate their
 * behavior. It covers initialization, editability, refreshing, event and namespace selection,
 * creating events, text and namespace filtering, navigation and opening parts in a new view.
 * Delete, copy, paste and move each pair a synchronous Can query with an asynchronous operation,
 * so callers can check availability before starting work. Every member takes the component view
 * model, which keeps the shared state the operations read and update.
 */
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Ui.Mvvm;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    interface IEventComponentController
    {
        void Init(EventComponentViewModel viewModel);

        /// <summary>
        /// VirtualEventListItem calls this when it creates a row's view model, and again on the
        /// dispatcher each time the model event raises PropertyChanged while the row is loaded.
        /// </summary>
        void Init(VirtualEventListItem listItem, EventViewModel viewModel, EventComponentViewModel componentViewModel);
        void UpdateEditable(EventComponentViewModel viewModel);
        void RefreshEvents(EventComponentViewModel viewModel);
        void SetSelectedEvent(EventComponentViewModel viewModel, IEvent modelElement);
        void SelectNamespace(EventComponentViewModel viewModel, INamespace selectedNamespace);

        /// <summary>
        /// Creates a <see cref="Guide.Studio.Model.Elements.Event.IEvent">event</see> in the <see cref="IEventComponentController"/>
        /// </summary>
        /// <param name="viewModel">The <see cref="EventComponentViewModel"/></param>
        /// <returns>A task indicating whether the operation was successful</returns>
        Task CreateEventAsync(EventComponentViewModel viewModel);

        bool CanDeleteEvents(EventComponentViewModel viewModel);

        Task DeleteEventAsync(EventComponentViewModel viewModel);

        bool CanCopy(EventComponentViewModel viewModel);
        Task CopyEventAsync(EventComponentViewModel viewModel);

        bool CanPaste(EventComponentViewModel viewModel);
        Task PasteEventAsync(EventComponentViewModel viewModel);

        bool CanMoveEvents(EventComponentViewModel viewModel,
            IEnumerable<IEvent> events, INamespace targetNamespace);

        /// <summary>
        /// The dialog anchor is passed so a dialog shown during the move can be placed relative to
        /// a control. The task yields a sequence of events.
        /// </summary>
        Task<IEnumerable<IEvent>> MoveEventsAsync(EventComponentViewModel viewModel,
            IEnumerable<IEvent> events, INamespace targetNamespace, IControlAnchor dialogAnchor);

        /// <summary>
        /// Both filter queries take the part being tested and the component view model that holds
        /// the current filter state.
        /// </summary>
        bool IsTextFiltered(IModelPart modelPart, EventComponentViewModel viewModel);
        
        bool IsNamespaceFiltered(IModelPart modelPart, EventComponentViewModel viewModel);

        void NavigateToModelPart(IModelPart modelPart, EventComponentViewModel viewModel);

        void ResetFilter(EventComponentViewModel viewModel);

        void OpenInNew(IModelPart modelPart, EventComponentViewModel viewModel);
    }
}
