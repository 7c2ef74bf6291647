// Stand-in for the Studio editor (host program, not in this repository): sets up the value editor of a
// datapool item's view model.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Editor.Property.Controller
{
    public interface IDatapoolItemController
    {
        void Init(IProjectContext projectContext, DpItemValueViewModel viewModel);
    }

    [Export(typeof(IDatapoolItemController))]
    public class DatapoolItemController : IDatapoolItemController
    {
        /// <summary>Gives the view model an editor of its item's value; an editor it has already shows the present value.</summary>
        public void Init(IProjectContext projectContext, DpItemValueViewModel viewModel)
        {
            if (viewModel.Editor?.Item == viewModel.DatapoolItem)
            {
                viewModel.Editor.Refresh();
                return;
            }

            viewModel.Editor = new ValueEditorViewModel(viewModel.DatapoolItem) { Parent = viewModel };
        }
    }
}
