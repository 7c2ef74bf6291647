/*
 * Preview view models shown for a selected search result. A state preview pairs the state's editor
 * with a breadcrumb that the path controller fills in. An event preview copies the event's name
 * and follows later changes. A datapool preview holds the item's type name and a value editor.
 * Dispose releases what each one holds: the breadcrumb or the event subscription.
 */
using System.ComponentModel;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The preview of a state: the state's editor, below its breadcrumb.
    /// </summary>
    internal class StatePreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        public StatePreviewViewModel(IStateBase state, IProjectContext projectContext,
            IEditorFactoryService editorFactoryService, IModelPathController modelPathController)
        {
            State = state;
            Editor = editorFactoryService.CreateEditor(projectContext, state);
            BreadCrumb = new ModelPathViewModel();
            // The breadcrumb is created here and filled by the controller for this state; Dispose
            // releases it.
            modelPathController.Init(BreadCrumb, projectContext, state);
        }

        public IStateBase State { get; }

        public IEditorViewModel Editor { get; }

        public ModelPathViewModel BreadCrumb { get; }

        public void Dispose()
        {
            BreadCrumb.Dispose();
        }
    }

    /// <summary>
    /// The preview of an event: its name and parameters, following renames.
    /// </summary>
    internal class EventPreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        private readonly IDispatcher _dispatcher;
        private string _name;

        public EventPreviewViewModel(IEvent @event, IProjectContext projectContext, IDispatcher dispatcher)
        {
            Event = @event;
            _dispatcher = dispatcher;
            _name = @event.Name;
            // The subscription keeps this preview attached to the event until Dispose removes it,
            // so each preview must be disposed when it is replaced.
            Event.PropertyChanged += OnEventChanged;
        }

        public IEvent Event { get; }

        public string Name
        {
            get => _name;
            private set => SetProperty(ref _name, value);
        }

        public void Dispose()
        {
            Event.PropertyChanged -= OnEventChanged;
        }

        private void OnEventChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change re-reads the name, and the setter runs through the dispatcher,
            // so it can raise change notifications whichever thread the event fires on.
            _dispatcher.InvokeAsync(() => Name = Event.Name);
        }
    }

    /// <summary>
    /// The preview of a datapool item: its name, type and value (in the value editor the datapool panel shows).
    /// </summary>
    internal class DatapoolPreviewViewModel : ViewModel, ISearchPreviewViewModel
    {
        public DatapoolPreviewViewModel(IDpItem item, IProjectContext projectContext, IValueEditorProvider valueEditorProvider)
        {
            Item = item;
            // The declared ItemType is used first, and the type resolved in the project only when
            // ItemType is null; the result is null if neither exists.
            TypeName = item.ItemType?.Name ?? item.ResolveType(projectContext)?.Name;
            Value = valueEditorProvider.CreateEditor(projectContext, item);
        }

        public IDpItem Item { get; }

        public string TypeName { get; }

        public IValueEditorViewModel Value { get; }

        /// <summary>
        /// Nothing here holds a subscription, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
