/*
 * Virtual list entry for one datapool item that hands setup of its row view model to the component
 * controller. The base class receives the item, project context, task manager, dispatcher and
 * parent, and only the controller is stored here. ControlAnchor is a property that raises change
 * notification through SetProperty.
 */
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
    internal class VirtualDpListItem : VirtualDatapoolListItem<DpItemViewModel>
    {
        private readonly IDatapoolComponentController _datapoolComponentController;
        private IControlAnchor _controlAnchor;

        public IControlAnchor ControlAnchor
        {
            get => _controlAnchor;
            set => SetProperty(ref _controlAnchor, value);
        }

        public VirtualDpListItem(
            IDpItem item,
            IProjectContext projectContext,
            IDatapoolComponentController datapoolComponentController,
            TaskManager.ITaskManager taskManager,
            IDispatcher dispatcher,
            IViewModel parent
        ) : base(item, projectContext, taskManager, dispatcher, parent)
        {
            _datapoolComponentController = datapoolComponentController;
        }

        /// <summary>
        /// Instead of configuring the view model itself, passes this entry, the view model and
        /// ProjectContext to the controller, which then sets up the row.
        /// </summary>
        protected override void Init(DpItemViewModel viewModel)
        {
            _datapoolComponentController.Init(this, viewModel, ProjectContext);
        }
    }
}
