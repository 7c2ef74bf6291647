// Stand-in for the Studio editor (host program, not in this repository): the editors of the workbench.
// The stand-in has one plain editor, which shows a model part, publishes it as its selection and offers the
// services registered on it; the editor controller opens it as the workbench's active editor.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    public interface IEditorViewModel : IViewModel
    {
        /// <summary>The model part the editor shows.</summary>
        IModelPart Content { get; }

        /// <summary>The service the editor registered, or null.</summary>
        T GetService<T>() where T : class;
    }

    public class ActiveEditorChangedEventArgs : EventArgs
    {
        public ActiveEditorChangedEventArgs(IEditorViewModel oldEditor, IEditorViewModel newEditor)
        {
            OldEditor = oldEditor;
            NewEditor = newEditor;
        }

        public IEditorViewModel OldEditor { get; }

        public IEditorViewModel NewEditor { get; }
    }

    public class EditorViewModel : ViewModel, IEditorViewModel
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public EditorViewModel(IModelPart content)
        {
            Content = content;
            RegisterService<ISelectionProducer>(new SelectionProducer("studio_editor") { Selection = ModelSelection.FromParts(content) });
        }

        public IModelPart Content { get; }

        public void RegisterService<T>(T service) where T : class
        {
            _services[typeof(T)] = service;
        }

        public T GetService<T>() where T : class
        {
            return _services.TryGetValue(typeof(T), out object service) ? (T)service : null;
        }
    }
}

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>Creates the editor of one content.</summary>
    public interface IEditorFactoryContext
    {
        IEditorViewModel CreateEditor();
    }
}

namespace Jaldanex.Guide.Studio.Workbench.Controller
{
    public interface IEditorController
    {
        bool CanEdit(IWorkbenchViewModel workbench, IModelPart part);

        void RequestEditor(IWorkbenchViewModel workbench, IModelPart part);
    }

    /// <summary>Opens a model element in the plain editor, which becomes the workbench's active editor.</summary>
    [Export(typeof(IEditorController))]
    public class EditorController : IEditorController
    {
        public bool CanEdit(IWorkbenchViewModel workbench, IModelPart part)
        {
            return workbench != null && part is IModelElement;
        }

        public void RequestEditor(IWorkbenchViewModel workbench, IModelPart part)
        {
            if (CanEdit(workbench, part))
            {
                workbench.ActiveEditor = new EditorViewModel(part);
            }
        }
    }
}
