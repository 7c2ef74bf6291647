/*
 * Row view model for one datapool item that extends the value view model with a rename editor, an
 * editability flag, a context menu, action menu items and a focus trigger. NameEditor and
 * IsEditable raise change notifications through SetProperty, while ContextMenu is a plain
 * auto-property whose setter raises none itself.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
    internal class DpItemViewModel : DpItemValueViewModel, ISourceIndicatorActionsViewModel, IFocusable
    {
        private RenameableViewModel _nameEditor;
        private bool _isEditable;

        public IEnumerable ContextMenu { get; set; }
        public ObservableCollection<IMenuItemViewModel> Actions { get; }
        public FocusTrigger FocusTrigger { get; }

        public RenameableViewModel NameEditor
        {
            get => _nameEditor;
            set => SetProperty(ref _nameEditor, value);
        }

        public bool IsEditable
        {
            get => _isEditable;
            set => SetProperty(ref _isEditable, value);
        }

        /// <summary>
        /// Actions and FocusTrigger are get-only and created here, so callers fill the same Actions
        /// collection rather than replacing it.
        /// </summary>
        public DpItemViewModel()
        {
            Actions = new ObservableCollection<IMenuItemViewModel>();
            FocusTrigger = new FocusTrigger();
        }
    }
}
