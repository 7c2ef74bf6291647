/*
 * Builds the tree shown while a search text is active. The constructor makes one FilterQuery from
 * the text, and every FilteringNodeList this builder creates shares it, so all levels match and
 * highlight against the same query. Every built node starts expanded, and category nodes without
 * children are dropped.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal class FilteringNavigationTreeBuilder : NavigationTreeBuilderBase
    {
        private readonly FilterQuery _filterQuery;
        private readonly IDispatcher _dispatcher;

        public string FilterText { get; private set; }

        /// <summary>
        /// Passes false as the last base argument, where the default builder passes true.
        /// </summary>
        public FilteringNavigationTreeBuilder(NavigationTreeViewModel filterTree,
                                              string filterText,
                                              INavigationTreeController treeController,
                                              IWorkbenchViewModel workbench,
                                              IMenuFactory menuFactory,
                                              IDispatcher dispatcher)
            : base(filterTree,
                   treeController,
                   workbench,
                   dispatcher,
                   menuFactory,
                   false)
        {
            FilterText = filterText;
            _filterQuery = new FilterQuery(FilterText);
            _dispatcher = dispatcher;
        }

        public override INavigationTreeNodeViewModel BuildTreeNode(IModelElement modelElement)
        {
            var node = base.BuildTreeNode(modelElement);
            // Expanding every node lets matches deep in the tree show without the user opening
            // their parents.
            node.IsExpanded = true;
            return node;
        }

        protected override IEnumerable<INavigationTreeNodeViewModel> CreateCategoryNodes(INavigationTreeNodeViewModel parent, INamespace nspace)
        {
            var nodes = base.CreateCategoryNodes(parent, nspace);
            // A category whose children were all filtered out would show as an empty heading, so
            // it is left out.
            return nodes.Where(node => node.Children.Any());
        }

        internal override NodeListBase CreateNodeList(IModelElement modelElement, INavigationTreeNodeViewModel parent)
        {
            return new FilteringNodeList(parent, this, _filterQuery, _dispatcher);
        }
    }
}
