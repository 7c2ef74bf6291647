/*
 * Builds the normal, unfiltered navigation tree. Unlike the filtering builder, it passes true as
 * the last base argument. It also gives every node a SynchronizedNodeList that receives the node's
 * own model element, whereas the filtering list ignores that element.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal class DefaultNavigationTreeBuilder : NavigationTreeBuilderBase
    {
        private readonly IDispatcher _dispatcher;

        public DefaultNavigationTreeBuilder(NavigationTreeViewModel tree,
                                            INavigationTreeController treeController,
                                            IWorkbenchViewModel workbench,
                                            IMenuFactory menuFactory,
                                            IDispatcher dispatcher)
            : base(tree, treeController, workbench, dispatcher, menuFactory, true)
        {
            _dispatcher = dispatcher;
        }

        internal override NodeListBase CreateNodeList(IModelElement modelElement, INavigationTreeNodeViewModel parent)
        {
            // The same dispatcher given to the base is handed to each list.
            return new SynchronizedNodeList(modelElement, parent, this, _dispatcher);
        }
    }
}
