/*
 * Lists the operations of the namespaces panel. Every member takes the panel's
 * NamespaceComponentViewModel as an argument, and most operations have a matching Can… query, such
 * as CanDeleteNamespace for DeleteNamespaceAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// The actions of the namespaces panel (<see cref="NamespaceComponentViewModel"/>).
    /// </summary>
    internal interface INamespaceComponentController
    {
        void Init(NamespaceComponentViewModel viewModel);

        void SetSelectedNamespace(NamespaceComponentViewModel viewModel, INamespace @namespace);

        bool CanRenameNamespace(NamespaceComponentViewModel viewModel);

        Task RenameNamespaceAsync(NamespaceComponentViewModel viewModel, RenameInfo info);

        bool CanActivateRename(NamespaceComponentViewModel viewModel);

        bool CanActivateGlobalRename(NamespaceComponentViewModel viewModel);

        void ActivateRename(NamespaceComponentViewModel viewModel, RenameMode mode);

        Task CreateNamespaceAsync(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel parentNode);

        bool CanDeleteNamespace(NamespaceComponentViewModel viewModel);

        Task DeleteNamespaceAsync(NamespaceComponentViewModel viewModel);

        void OnSelectionChanged(NamespaceComponentViewModel viewModel);

        bool CanMoveModelParts(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel targetNode, IEnumerable<IModelPart> modelParts);

        /// <summary>
        /// Performs the move onto targetNode that CanMoveModelParts checks with the same arguments,
        /// and returns namespaces as its result.
        /// </summary>
        Task<IEnumerable<INamespace>> MoveModelPartsAsync(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel targetNode, IEnumerable<IModelPart> modelParts);

        bool CanDragNamespace(NamespaceComponentViewModel componentViewModel, NamespaceTreeNodeViewModel nodeToDrag);

        /// <summary>
        /// Receives the drop target node and the DependencyObject where the drag started, a WPF
        /// type from the view.
        /// </summary>
        void DragNamespace(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel targetNode, DependencyObject source);
    }
}
