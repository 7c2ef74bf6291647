/*
 * Declares the operations a datapool component view model hands to its controller: initialization,
 * editability and item refresh, namespace selection, moving, deleting, copying and pasting items,
 * text and namespace filtering, navigation and opening model parts. Almost every member takes the
 * component view model as an argument, so the controller is given the view model to act on with
 * each call. Move, delete, copy and paste each pair a synchronous Can check with an asynchronous
 * action.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
    internal interface IDatapoolComponentController
    {
        void Init(DatapoolComponentViewModel viewModel);

        /// <summary>
        /// Per-row overload: VirtualDpListItem calls it from its Init override, passing itself, the
        /// row view model and its project context.
        /// </summary>
        void Init(VirtualDpListItem listItem, DpItemViewModel viewModel, IProjectContext projectContext);

        void UpdateEditable(DatapoolComponentViewModel datapoolComponentViewModel);

        void RefreshItems(DatapoolComponentViewModel datapoolComponentViewModel);

        void SelectNamespace(DatapoolComponentViewModel viewModel, INamespace selectedNamespace);

        bool CanMoveItems(
            DatapoolComponentViewModel viewModel,
            IEnumerable<IDpItem> items,
            INamespace targetNamespace);

        /// <summary>
        /// Completes with the moved items as an enumerable; dialogAnchor is optional and defaults
        /// to null.
        /// </summary>
        Task<IEnumerable<IDpItem>> MoveItemsAsync(
            DatapoolComponentViewModel viewModel,
            IEnumerable<IDpItem> items,
            INamespace targetNamespace,
            IControlAnchor dialogAnchor = null);

        bool CanDeleteDatapoolItem(DatapoolComponentViewModel datapoolComponentViewModel);

        Task DeleteDatapoolItemAsync(DatapoolComponentViewModel datapoolComponentViewModel);

        bool CanCopyDatapoolItem(DatapoolComponentViewModel datapoolComponentViewModel);

        Task CopyDatapoolItemAsync(DatapoolComponentViewModel datapoolComponentViewModel);

        bool CanPasteDatapoolItem(DatapoolComponentViewModel datapoolComponentViewModel);

        Task PasteDatapoolItemAsync(DatapoolComponentViewModel datapoolComponentViewModel);

        /// <summary>
        /// Two separate filter predicates for one model part, one keyed on text and one on
        /// namespace, each taking the component view model.
        /// </summary>
        bool IsTextFiltered(IModelPart modelPart, DatapoolComponentViewModel viewModel);

        bool IsNamespaceFiltered(IModelPart modelPart, DatapoolComponentViewModel viewModel);

        void NavigateToModelPart(IModelPart modelPart, DatapoolComponentViewModel viewModel);

        void ResetFilter(DatapoolComponentViewModel datapoolComponentViewModel);

        void OpenInNew(IModelPart modelPart, DatapoolComponentViewModel viewModel);
    }
}
