/*
 * Turns model elements into navigation tree node view models and exposes the tree, tree controller
 * and workbench those nodes work with.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    public interface INavigationTreeBuilder
    {
        NavigationTreeViewModel Tree { get; }
        INavigationTreeController TreeController { get; }

        IWorkbenchViewModel Workbench { get; }

        INavigationTreeNodeViewModel BuildTreeNode(IModelElement modelElement);
    }
}
