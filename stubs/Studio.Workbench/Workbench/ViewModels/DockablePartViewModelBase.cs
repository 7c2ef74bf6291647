// Stand-in for the Studio editor (host program, not in this repository): the base of the view models of
// the workbench's parts, and the workbench that holds them. A part registers services (selection, focus,
// navigation) that the Studio looks up on the active part.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    public abstract class DockablePartViewModelBase : ViewModel, IDisposable
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        private string _title;

        protected DockablePartViewModelBase(WorkbenchPartId contentId)
        {
            ContentId = contentId;
        }

        public WorkbenchPartId ContentId { get; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public void RegisterService<T>(T service) where T : class
        {
            _services[typeof(T)] = service;
        }

        /// <summary>The service the part registered, or null.</summary>
        public T GetService<T>() where T : class
        {
            return _services.TryGetValue(typeof(T), out object service) ? (T)service : null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>The Studio's main window: the open project and the open parts.</summary>
    public interface IWorkbenchViewModel : IWindowViewModel
    {
        IProjectContext ProjectContext { get; }

        ObservableCollection<DockablePartViewModelBase> Parts { get; }

        /// <summary>The part in front.</summary>
        DockablePartViewModelBase ActivePart { get; set; }

        /// <summary>The editor in front; setting it raises <see cref="ActiveEditorChanged"/>.</summary>
        IEditorViewModel ActiveEditor { get; set; }

        event EventHandler<ActiveEditorChangedEventArgs> ActiveEditorChanged;

        /// <summary>Whether a model action is running.</summary>
        bool IsBusy { get; }
    }
}
