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
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Views;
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
            // The overlay window closes only once the overlay allows it (OverlayDialogViewModel).
            _acceptCommand = new DelegateCommand(() =>
            {
                SetClosingOverlay();
                Accept();
            }, CanAccept);
            DiscardCommand = new DelegateCommand(() =>
            {
                SetClosingOverlay();
                DiscardCallback?.Invoke(this);
            });
        }

        public IProjectContext ProjectContext { get; }

        private object _additionalContent;

        /// <summary>What the overlay shows beside its list (e.g. the curve types to animate with); a change of its choice may change whether the overlay accepts.</summary>
        public object AdditionalContent
        {
            get => _additionalContent;
            set
            {
                _additionalContent = value;
                if (value is System.ComponentModel.INotifyPropertyChanged notifying)
                {
                    notifying.PropertyChanged += (sender, args) => RaiseCanAcceptChanged();
                }
            }
        }

        public Action<AbstractLinkViewModel> DiscardCallback { get; set; }

        public ICommand AcceptCommand => _acceptCommand;

        public ICommand DiscardCommand { get; }

        protected abstract bool CanAccept();

        protected abstract void Accept();

        protected void RaiseCanAcceptChanged() => _acceptCommand.RaiseCanExecuteChanged();
    }

    [ViewType(typeof(OverlayDialog))]
    public class DatapoolLinkViewModel : AbstractLinkViewModel
    {
        private DatapoolLinkItem _selectedItem;
        private Action<DatapoolLinkViewModel> _discardCallback;

        public DatapoolLinkViewModel(DatapoolLinkSource source, IProjectContext projectContext)
            : this(projectContext, "Link " + source.Item.Name,
                projectContext.Project.GetAllDpItems().Where(item => !ReferenceEquals(item, source.Item) && item.ItemType.Name == source.Item.ItemType.Name),
                (source.Item.Value as DatapoolLinkModelValue)?.Item)
        {
            Source = source;
        }

        /// <summary>An overlay to choose one of the items (e.g. the item an animation curve animates).</summary>
        public DatapoolLinkViewModel(IProjectContext projectContext, string title, IEnumerable<IDpItem> items, IDpItem selected) : base(projectContext)
        {
            Title = title;
            Items = items.OrderBy(item => item.Name).Select(item => new DatapoolLinkItem(item, projectContext)).ToList();
            _selectedItem = Items.FirstOrDefault(item => ReferenceEquals(item.Item, selected));
        }

        public DatapoolLinkSource Source { get; }

        /// <summary>The items the value may link to.</summary>
        public IReadOnlyList<DatapoolLinkItem> Items { get; }

        public new Action<DatapoolLinkViewModel> DiscardCallback
        {
            get => _discardCallback;
            set
            {
                _discardCallback = value;
                base.DiscardCallback = value == null ? (Action<AbstractLinkViewModel>)null : viewModel => value((DatapoolLinkViewModel)viewModel);
            }
        }

        public DatapoolLinkItem SelectedItem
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

        protected override bool CanAccept() => SelectedItem != null && (!(AdditionalContent is CurvesOverlayViewModel curves) || curves.SelectedItem != null);

        protected override void Accept() => AcceptCallback?.Invoke(this);
    }

    public interface IDatapoolLinkController
    {
        /// <summary>An overlay to choose a datapool item to animate (the filter says which), with the additional content beside.</summary>
        DatapoolLinkViewModel CreateOverlayToAnimate(IProjectContext projectContext, Func<IDpItem, bool> filter, object additionalContent);

        /// <summary>An overlay to choose another datapool item for the curves that animate this one.</summary>
        DatapoolLinkViewModel CreateOverlayToChangeAnimate(IProjectContext projectContext, IDpItem animatedItem);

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
                viewModel.SetLink(viewModel, viewModel.SelectedItem.Item, viewModel.Index);
            }
        }

        public DatapoolLinkViewModel CreateOverlayToAnimate(IProjectContext projectContext, Func<IDpItem, bool> filter, object additionalContent)
        {
            return new DatapoolLinkViewModel(projectContext, "Animate datapool item", projectContext.Project.GetAllDpItems().Where(filter), null)
            {
                AdditionalContent = additionalContent
            };
        }

        public DatapoolLinkViewModel CreateOverlayToChangeAnimate(IProjectContext projectContext, IDpItem animatedItem)
        {
            return new DatapoolLinkViewModel(projectContext, "Animate datapool item",
                projectContext.Project.GetAllDpItems().Where(item => item.ItemType.IsAssignableFrom(animatedItem.ItemType)), animatedItem);
        }
    }

    /// <summary>An item of the link overlay's list; its data is the item's view model.</summary>
    public class DatapoolLinkItem : VirtualListItem<DpItemValueViewModel>
    {
        private readonly IProjectContext _projectContext;

        public DatapoolLinkItem(IDpItem item, IProjectContext projectContext)
        {
            Item = item;
            _projectContext = projectContext;
        }

        public IDpItem Item { get; }

        public string Name => Item.Name;

        protected override System.Threading.Tasks.Task<DpItemValueViewModel> LoadDataAsync()
        {
            return System.Threading.Tasks.Task.FromResult(new DpItemValueViewModel { DatapoolItem = Item, ProjectContext = _projectContext });
        }
    }
}
