/*
 * Presents one parameter of an event for editing. The constructor builds a name editor seeded with
 * the parameter's current name, a fixed context menu and a remove command. It then subscribes to
 * the parameter's PropertyChanged so the editor keeps showing the model's name. Removal runs
 * through ModelAction.Execute with a write session. Only Dispose() detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    internal class EventParameterViewModel : ViewModel, IFocusable, IDisposable
    {
        private readonly IProjectContext _projectContext;
        private readonly IEventService _eventService;

        public Model.Elements.Event.IEvent Event { get; }
        public Model.Elements.Event.IEventParameter Parameter { get; }

        public RenameableViewModel NameEditor { get; }

        public ICommand RemoveCommand { get; }
        public FocusTrigger FocusTrigger { get; }
        public IEnumerable<IMenuItemViewModel> ContextMenu { get; }

        public EventParameterViewModel(
            IProjectContext projectContext,
            IEventService eventService,
            Model.Elements.Event.IEvent evt,
            Model.Elements.Event.IEventParameter parameter,
            IRenameController renameController,
            IDispatcher dispatcher)
        {
            _projectContext = projectContext;
            _eventService = eventService;

            Event = evt;
            Parameter = parameter;

            // The parameter list is passed as a lambda, so each call reads the event's current
            // Parameters rather than a snapshot taken here.
            NameEditor = new RenameableViewModel(evt, parameter, projectContext, () => evt.Parameters, renameController, dispatcher)
            {
                Parent = this,
                Name = parameter.Name
            };
            ContextMenu = GetEventParameterContextMenu();
            FocusTrigger = new FocusTrigger();
            RemoveCommand = new DelegateCommand(OnRemove);

            // Subscribed last because the handler writes to NameEditor, which must already exist.
            Parameter.PropertyChanged += OnPropertyChanged;
        }

        ~EventParameterViewModel()
        {
            // Passes false, so nothing is detached here.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Unsubscription is already done, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Parameter.PropertyChanged -= OnPropertyChanged;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for any property change, not just the name, and overwrites whatever the editor
            // holds with the model's name.
            NameEditor.Name = Parameter.Name;
        }

        private void OnRemove()
        {
            ModelAction.Execute(_projectContext, (IWriteSession session) =>
            {
                _eventService.RemoveParameter(session, Event, Parameter);
            }, Model.Actions.ExecutionMode.Default);
        }

        /// <summary>
        /// An iterator, so each enumeration of ContextMenu runs it again and yields the same three
        /// shared items in this order.
        /// </summary>
        private IEnumerable<IMenuItemViewModel> GetEventParameterContextMenu()
        {
            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
            yield return DefaultMenuItemViewModels.Delete;
        }
    }
}
