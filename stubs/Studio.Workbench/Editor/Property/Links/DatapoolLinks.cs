// Stand-in for the Studio editor (host program, not in this repository): linking a datapool item's value
// to another datapool item. The link overlay lists the project's other items of the same type; on accept
// the controller sets the link through the callback the caller gave.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Editor.Property.Links
{
    /// <summary>A view model with source indicator actions for a datapool item.</summary>
    public interface ISourceIndicatorActionsViewModel : IViewModel
    {
        IDpItem DatapoolItem { get; }

        IProjectContext ProjectContext { get; }
    }

    /// <summary>The item whose value is to be linked.</summary>
    public class DatapoolLinkSource
    {
        public DatapoolLinkSource(IDpItem item)
        {
            Item = item;
        }

        public IDpItem Item { get; }
    }

    public abstract class AbstractLinkViewModel : OverlayDialogViewModel
    {
        private readonly DelegateCommand _acceptCommand;

        protected AbstractLinkViewModel(IProjectContext projectContext)
        {
            ProjectContext = projectContext;
            _acceptCommand = new DelegateCommand(Accept, CanAccept);
            DiscardCommand = new DelegateCommand(() => DiscardCallback?.Invoke(this));
        }

        public IProjectContext ProjectContext { get; }

        public Action<AbstractLinkViewModel> DiscardCallback { get; set; }

        public ICommand AcceptCommand => _acceptCommand;

        public ICommand DiscardCommand { get; }

        protected abstract bool CanAccept();

        protected abstract void Accept();

        protected void RaiseCanAcceptChanged() => _acceptCommand.RaiseCanExecuteChanged();
    }

    public class DatapoolLinkViewModel : AbstractLinkViewModel
    {
        private IDpItem _selectedItem;

        public DatapoolLinkViewModel(DatapoolLinkSource source, IProjectContext projectContext) : base(projectContext)
        {
            Source = source;
            Title = "Link " + source.Item.Name;
            Items = projectContext.Project.GetAllDpItems()
                .Where(item => !ReferenceEquals(item, source.Item) && item.ItemType.Name == source.Item.ItemType.Name)
                .OrderBy(item => item.Name).ToList();
            if (source.Item.Value is DatapoolLinkModelValue link)
            {
                _selectedItem = link.Item;
            }
        }

        public DatapoolLinkSource Source { get; }

        /// <summary>The items the value may link to.</summary>
        public IReadOnlyList<IDpItem> Items { get; }

        public IDpItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                RaiseCanAcceptChanged();
            }
        }

        /// <summary>The index into a list item; null: the whole item.</summary>
        public ModelValue Index { get; set; }

        public Action<DatapoolLinkViewModel> AcceptCallback { get; set; }

        internal Action<DatapoolLinkViewModel, IDpItem, ModelValue> SetLink { get; set; }

        protected override bool CanAccept() => SelectedItem != null;

        protected override void Accept() => AcceptCallback?.Invoke(this);
    }

    public interface IDatapoolLinkController
    {
        DatapoolLinkViewModel CreateOverlayToLink(DatapoolLinkSource source, IProjectContext projectContext,
            Action<DatapoolLinkViewModel, IDpItem, ModelValue> setLink);

        /// <summary>Sets the link the overlay's selection names.</summary>
        void SetLinkValue(DatapoolLinkViewModel viewModel);
    }

    [Export(typeof(IDatapoolLinkController))]
    public class DatapoolLinkController : IDatapoolLinkController
    {
        public DatapoolLinkViewModel CreateOverlayToLink(DatapoolLinkSource source, IProjectContext projectContext,
            Action<DatapoolLinkViewModel, IDpItem, ModelValue> setLink)
        {
            return new DatapoolLinkViewModel(source, projectContext) { SetLink = setLink };
        }

        public void SetLinkValue(DatapoolLinkViewModel viewModel)
        {
            if (viewModel.SelectedItem != null)
            {
                viewModel.SetLink(viewModel, viewModel.SelectedItem, viewModel.Index);
            }
        }
    }
}
