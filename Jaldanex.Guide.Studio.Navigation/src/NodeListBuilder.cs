/*
 * Produces the child node lists for the navigation tree, one method per kind of model element.
 * Each method asks the tree builder for an empty list bound to the element and its parent node. It
 * then fills the list with the element's collections through AddList, sometimes with a predicate,
 * and its single-valued members through AddProperty under a name. Single values are passed as
 * getter lambdas rather than as values, leaving it to the list when to read them. Template
 * categories also get a live-sorted view.
 */
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.StandardTypes;
using Jaldanex.Guide.Studio.TargetTypes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal static class NodeListBuilder
    {
        /// <summary>
        /// Both state machine category methods read the same nspace.StateMachines collection and
        /// differ only in the predicate, so the main and the dynamic categories each take the
        /// subset that matches the project context.
        /// </summary>
        public static IEnumerable<INavigationTreeNodeViewModel> CreateStateMachineCategoryNodes(NavigationTreeBuilderBase treeBuilder, INamespace nspace, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(nspace, parent);
            list.AddList(
                nspace.StateMachines,
                sm => sm.IsMain(treeBuilder.ProjectContext)
            );
            return list;
        }

        public static IEnumerable<INavigationTreeNodeViewModel> CreateDynamicStateMachineCategoryNodes(NavigationTreeBuilderBase treeBuilder, INamespace nspace, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(nspace, parent);
            list.AddList(
                nspace.StateMachines,
                sm => sm.IsDynamic(treeBuilder.ProjectContext)
            );
            return list;
        }

        /// <summary>
        /// The initial, deep history and shallow history methods are alike: one Transition entry
        /// and no lists.
        /// </summary>
        public static IEnumerable<INavigationTreeNodeViewModel> CreateInitialStateNodes(NavigationTreeBuilderBase treeBuilder, IInitialState initialState, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(initialState, parent);
            list.AddProperty("Transition", () => initialState.Transition);
            return list;
        }

        public static IEnumerable<INavigationTreeNodeViewModel> CreateDeepHistoryStateNodes(NavigationTreeBuilderBase treeBuilder, IDeepHistoryState deepHistoryState, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(deepHistoryState, parent);
            list.AddProperty("Transition", () => deepHistoryState.Transition);
            return list;
        }

        public static IEnumerable<INavigationTreeNodeViewModel> CreateShallowHistoryStateNodes(NavigationTreeBuilderBase treeBuilder, IShallowHistoryState shallowHistoryState, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(shallowHistoryState, parent);
            list.AddProperty("Transition", () => shallowHistoryState.Transition);
            return list;
        }

        /// <summary>
        /// Unlike the compound and dialog states, the list is added here before the named property.
        /// </summary>
        public static IEnumerable<INavigationTreeNodeViewModel> CreateChoiceStateNodes(NavigationTreeBuilderBase treeBuilder, IChoiceState choiceState, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(choiceState, parent);
            list.AddList(choiceState.ChoiceTransitions);
            list.AddProperty("ElseTransition", () => choiceState.ElseTransition);
            return list;
        }

        /// <summary>
        /// The four pseudo-state members are added as named single entries before the state and
        /// transition lists, each read through its own lambda.
        /// </summary>
        public static IEnumerable<INavigationTreeNodeViewModel> CreateCompoundStateNodes(NavigationTreeBuilderBase treeBuilder, ICompoundState compoundState, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(compoundState, parent);
            list.AddProperty("InitialState", () => compoundState.InitialState);
            list.AddProperty("FinalState", () => compoundState.FinalState);
            list.AddProperty("DeepHistoryState", () => compoundState.DeepHistoryState);
            list.AddProperty("ShallowHistoryState", () => compoundState.ShallowHistoryState);
            list.AddList(compoundState.States);
            list.AddList(compoundState.InternalTransitions);
            list.AddList(compoundState.Transitions);
            return list;
        }

        public static IEnumerable<INavigationTreeNodeViewModel> CreateDialogStateNodes(NavigationTreeBuilderBase treeBuilder, IDialogState dialogState, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(dialogState, parent);
            list.AddProperty("Dialog", () => dialogState.Dialog);
            list.AddList(dialogState.InternalTransitions);
            list.AddList(dialogState.Transitions);
            return list;
        }

        /// <summary>
        /// Only this category is sorted; the other lists keep the order in which items were added.
        /// </summary>
        public static IEnumerable<INavigationTreeNodeViewModel> CreateTemplateCategoryNodes(NavigationTreeBuilderBase treeBuilder, INamespace nspace, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(nspace, parent);
            list.AddList(nspace.Templates);
            SortNodes(list);
            return list;
        }

        public static IEnumerable<INavigationTreeNodeViewModel> CreateTemplateNodes(NavigationTreeBuilderBase treeBuilder, IWidgetTemplate template, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(template, parent);
            list.AddProperty("Root", () => template.Root);
            return list;
        }

        /// <summary>
        /// Children whose widget type the project's type manager reports as a curve type are left
        /// out; template instances, by contrast, list all their children.
        /// </summary>
        public static IEnumerable<INavigationTreeNodeViewModel> CreateBaseWidgetNodes(NavigationTreeBuilderBase treeBuilder, IBaseWidget widget, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(widget, parent);
            list.AddList(widget.Children, child => IsNotCurveType(child, treeBuilder.ProjectContext.TypeManager));
            return list;
        }

        /// <summary>
        /// Negates the curve check so it fits the predicate shape AddList takes.
        /// </summary>
        private static bool IsNotCurveType(IWidget widget, TypeSystem.ITypeManager typeManager)
        {
            return !TypeManagerWidgetExtensions.IsCurveType(typeManager, widget.WidgetType);
        }

        public static IEnumerable<INavigationTreeNodeViewModel> CreateTemplateInstanceNodes(NavigationTreeBuilderBase treeBuilder, IWidgetTemplateInstance templateInstance, INavigationTreeNodeViewModel parent)
        {
            var list = treeBuilder.CreateNodeList(templateInstance, parent);
            list.AddList(templateInstance.Children);
            return list;
        }

        #region Helper functions

        /// <summary>
        /// Sorts through the list's default collection view, the one WPF uses for bindings made
        /// directly to the list, so the list itself is not reordered.
        /// </summary>
        private static void SortNodes(NodeListBase list)
        {
            var dataView = CollectionViewSource.GetDefaultView(list);
            // The sort path Header.Comparable is resolved on each node by property name, so nodes
            // are expected to expose a Header with a Comparable member.
            dataView.SortDescriptions.Add(new SortDescription(
                "Header.Comparable",
                ListSortDirection.Ascending
            ));
            // The cast holds when WPF creates a ListCollectionView, which it does for IList
            // sources; live sorting then re-sorts a node when its Header.Comparable raises a
            // change, for example after a rename.
            var listDataView = (ListCollectionView)dataView;
            listDataView.IsLiveSorting = true;
        }

        #endregion
    }
}
