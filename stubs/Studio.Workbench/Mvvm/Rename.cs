// Stand-in for the Studio editor (host program, not in this repository): renaming of model elements in
// the Studio's lists and trees. A local rename changes the name; a global rename also changes the
// references to the element, which the stand-in's model does not hold, so both change the name alone.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Mvvm
{
    public enum RenameMode
    {
        None,
        Off = None,
        Local,
        Global,
        RenameDeactivateOnFocusLoss,
        Rename,
        GlobalRename,
        Single,
        Multi,

        /// <summary>A new element: its name is shown for renaming, highlighted.</summary>
        ForceHighlight
    }

    public class RenameInfo
    {
        public RenameInfo(string name, RenameMode mode)
        {
            Name = name;
            Mode = mode;
        }

        public string Name { get; }

        public RenameMode Mode { get; }
    }

    /// <summary>The name cell of an element in a list: shows the name and renames through the rename controller when an edit is committed.</summary>
    public class RenameableViewModel : ViewModel, IEditableCell
    {
        private readonly IModelElement _element;
        private readonly INamedElement _namedElement;
        private readonly IProjectContext _projectContext;
        private readonly Func<IEnumerable<INamedElement>> _siblings;
        private readonly IRenameController _renameController;
        private string _name;
        private string _editName;
        private IReadOnlyList<string> _nameHighlightParts;
        private RenameMode _mode = RenameMode.Local;

        public RenameableViewModel(IModelElement element, INamedElement namedElement, IProjectContext projectContext,
            Func<IEnumerable<INamedElement>> siblings, IRenameController renameController, IDispatcher dispatcher)
        {
            _element = element;
            _namedElement = namedElement;
            _projectContext = projectContext;
            _siblings = siblings;
            _renameController = renameController;
            ActivateRenameCommand = new DelegateCommand(() => ActivateRename(RenameMode.Local));
            ActivateGlobalRenameCommand = new DelegateCommand(() => ActivateRename(RenameMode.Global));
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>The text in the cell's editor.</summary>
        public string EditName
        {
            get => _editName;
            set => SetProperty(ref _editName, value);
        }

        /// <summary>The parts of the name a filter matched.</summary>
        public IReadOnlyList<string> NameHighlightParts
        {
            get => _nameHighlightParts;
            set => SetProperty(ref _nameHighlightParts, value);
        }

        public RenameMode Mode
        {
            get => _mode;
            private set => SetProperty(ref _mode, value);
        }

        /// <summary>Called with the new name after a rename.</summary>
        public Action<string> OnRename { get; set; }

        /// <summary>Asks the list to open the name cell's editor.</summary>
        public Action RequestRename { get; set; }

        public ICommand ActivateRenameCommand { get; }

        public ICommand ActivateGlobalRenameCommand { get; }

        public void ActivateRename(RenameMode mode)
        {
            Mode = mode;
            RequestRename?.Invoke();
        }

        public void BeginEdit(RoutedEventArgs args)
        {
            EditName = Name;
        }

        public bool CommitEdit()
        {
            string newName = EditName;
            RenameMode mode = Mode;
            Mode = RenameMode.Local;
            if (newName != Name)
            {
                RenameAsync(newName, mode).FireAndForget();
            }

            return true;
        }

        public void CancelEdit()
        {
            EditName = Name;
            Mode = RenameMode.Local;
        }

        private async Task RenameAsync(string newName, RenameMode mode)
        {
            await _renameController.RenameAsync(_projectContext, _siblings(), _element, _namedElement, newName, mode,
                () => Name = _namedElement.Name, () => ActivateRename(mode));
            if (_namedElement.Name == newName)
            {
                Name = newName;
                OnRename?.Invoke(newName);
            }
        }
    }
}
