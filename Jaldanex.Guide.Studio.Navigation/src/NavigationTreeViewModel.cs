/*
 * Holds the state a navigation tree view binds to: the root node, the selected node and a set of
 * commands that are assigned from outside and only stored here. Each settable property goes
 * through SetProperty, so a view rebinds when a builder swaps the root or a command. Selecting a
 * different node also raises SelectedNodeChanged, so listeners can react without watching property
 * notifications. Disposing the view model disposes whatever root node is current at that moment,
 * so the tree it heads is owned by this object.
 */
using Prism.Mvvm;
using System;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    public class NavigationTreeViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// The focus trigger is created once and exposed read-only, so the view always binds to the
        /// same instance.
        /// </summary>
        public NavigationTreeViewModel()
        {
            FocusTrigger = new FocusTrigger();
        }

        /// <summary>
        /// Disposes the root that is current when this runs; a null root is skipped.
        /// </summary>
        public void Dispose()
        {
            _rootNode?.Dispose();
        }

        private INavigationTreeNodeViewModel _rootNode;
        public INavigationTreeNodeViewModel RootNode
        {
            get => _rootNode;
            set
            {
                SetProperty(ref _rootNode, value);
            }
        }

        private INavigationTreeNodeViewModel _selectedNode;
        public INavigationTreeNodeViewModel SelectedNode
        {
            get => _selectedNode;
            set
            {
                // SetProperty returns true only when the value actually changed, so assigning the
                // same node again raises no SelectedNodeChanged.
                if (SetProperty(ref _selectedNode, value))
                {
                    RaiseSelectedNodeChanged();
                }
            }
        }

        /// <summary>
        /// Commands are supplied by whoever builds the tree; this class never runs them itself.
        /// </summary>
        private ICommand _openCommand;
        public ICommand OpenCommand
        {
            get => _openCommand;
            set
            {
                SetProperty(ref _openCommand, value);
            }
        }

        private ICommand _deleteCommand;
        public ICommand DeleteCommand
        {
            get => _deleteCommand;
            set
            {
                SetProperty(ref _deleteCommand, value);
            }
        }
        
        private ICommand _activateRenameCommand;
        public ICommand ActivateRenameCommand
        {
            get => _activateRenameCommand;
            set
            {
                SetProperty(ref _activateRenameCommand, value);
            }
        }
        
        private ICommand _activateGlobalRenameCommand;
        public ICommand ActivateGlobalRenameCommand
        {
            get => _activateGlobalRenameCommand;
            set
            {
                SetProperty(ref _activateGlobalRenameCommand, value);
            }
        }

        private ICommand _copyCommand;
        public ICommand CopyCommand
        {
            get => _copyCommand;
            set
            {
                SetProperty(ref _copyCommand, value);
            }
        }

        private ICommand _pasteCommand;
        public ICommand PasteCommand
        {
            get => _pasteCommand;
            set
            {
                SetProperty(ref _pasteCommand, value);
            }
        }

        private ICommand _dragCommand;
        public ICommand DragCommand
        {
            get => _dragCommand;
            set
            {
                SetProperty(ref _dragCommand, value);
            }
        }

        private ICommand _dropCommand;
        public ICommand DropCommand
        {
            get => _dropCommand;
            set
            {
                SetProperty(ref _dropCommand, value);
            }
        }
        
        private ICommand _expandCommand;
        public ICommand ExpandCommand
        {
            get => _expandCommand;
            set
            {
                SetProperty(ref _expandCommand, value);
            }
        }

        private ICommand _selectCommand;
        public ICommand SelectCommand
        {
            get => _selectCommand;
            set
            {
                SetProperty(ref _selectCommand, value);
            }
        }

        private ICommand _convertToElseTransitionCommand;
        public ICommand ConvertToElseTransitionCommand
        {
            get => _convertToElseTransitionCommand;
            set
            {
                SetProperty(ref _convertToElseTransitionCommand, value);
            }
        }

        private ICommand _jumpToOriginTemplateCommand;
        public ICommand JumpToOriginTemplateCommand
        {
            get => _jumpToOriginTemplateCommand;
            set
            {
                SetProperty(ref _jumpToOriginTemplateCommand, value);
            }
        }

        /// <summary>
        /// A plain auto-property without change notification, so setting it does not update
        /// bindings by itself.
        /// </summary>
        public IModelElement ElementToSelect { get; set; }

        public FocusTrigger FocusTrigger { get; }

        /// <summary>
        /// Raised after SelectedNode has been stored, so handlers that read SelectedNode see the
        /// new value.
        /// </summary>
        public event EventHandler SelectedNodeChanged;

        private void RaiseSelectedNodeChanged()
        {
            // The null-conditional invoke skips raising when nobody has subscribed.
            SelectedNodeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
