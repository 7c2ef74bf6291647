/*
 * Builds the children of one tree node for a filtered search view. The tree builder hands model
 * elements to AddProperty or AddList, and each element becomes a node through the builder. The
 * node is kept only if its header matches the shared FilterQuery or it already has children. Kept
 * nodes are then watched for lifecycle changes, and a change unsubscribes the element and queues
 * removal of its node on the dispatcher. Dispose detaches the handlers of the nodes still in the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal class FilteringNodeList : NodeListBase, IDisposable
    {
        private readonly INavigationTreeNodeViewModel _parent;
        private readonly INavigationTreeBuilder _treeBuilder;
        private readonly FilterQuery _filter;
        private readonly IDispatcher _dispatcher;

        public FilteringNodeList(INavigationTreeNodeViewModel parent, INavigationTreeBuilder treeBuilder, FilterQuery filter, IDispatcher dispatcher)
        {
            _parent = parent;
            _treeBuilder = treeBuilder;
            _filter = filter;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Only nodes still in Items are unhooked here; nodes already removed were unhooked in
        /// OnLifeCycleChanged before their removal was queued.
        /// </summary>
        public void Dispose()
        {
            foreach (var child in Items)
            {
                UnregisterLifeCycleChanged(child);
            }
        }


        private void RegisterLifeCycleChanged(INavigationTreeNodeViewModel node)
        {
            if (node.Element == null)
            {
                return;
            }
            node.Element.LifeCycleChanged += OnLifeCycleChanged;
        }

        private void UnregisterLifeCycleChanged(INavigationTreeNodeViewModel node)
        {
            if (node.Element == null)
            {
                return;
            }
            node.Element.LifeCycleChanged -= OnLifeCycleChanged;
        }

        private void OnLifeCycleChanged(object sender, LifeCycleEventArgs e)
        {
            if (!(sender is IModelElement element))
            {
                return;
            }

            // Unsubscribing first means a later lifecycle change of the same element finds no
            // handler, so its node is queued for removal at most once per registration.
            element.LifeCycleChanged -= OnLifeCycleChanged;

            var elementNode = Items.FirstOrDefault(node => Equals(node.Element, element));

            if (elementNode != null)
            {
                // Removal is posted through the dispatcher, so the collection changes on the
                // dispatcher's thread after this handler has returned.
                _dispatcher.InvokeAsync(() => RemoveNode(elementNode));
            }
        }

        private void RemoveNode(INavigationTreeNodeViewModel elementNode)
        {
            base.Remove(elementNode);
        }

        private void CreateNode(IModelElement modelElement)
        {
            if (modelElement == null)
            {
                return;
            }

            var node = _treeBuilder.BuildTreeNode(modelElement);

           // A rejected node is disposed at once because it is never added, never gets a parent
           // and never gets a lifecycle handler.
           if (!FilterNode(node))
            {
                node.Dispose();
                return;
            }

            node.Parent = _parent;
            Add(node);

            RegisterLifeCycleChanged(node);
        }

        private bool FilterNode(INavigationTreeNodeViewModel node)
        {
            // Headers that cannot be filtered always pass. A non-matching header still passes when
            // the node has any children, so a parent stays in the tree without highlighting; only
            // a direct match is highlighted.
            if (!(node.Header is IFilterableHeader header)) { return true; }

            if (header.Filter(_filter))
            {
                HightlightFilter(node);
                return true;
            }
            return node.Children.Any();
        }

        private void HightlightFilter(INavigationTreeNodeViewModel node)
        {
            if (!(node.Header is IFilterableHeader header)) { return; }
            header.HighlightFilter(_filter);
        }

        public override void AddProperty(string propertyName, Func<IModelElement> valueGetter)
        {
            var element = valueGetter.Invoke();
            CreateNode(element);
        }

        public override void AddList<TModelElement>(IEnumerable<TModelElement> list)
        {
            foreach (var item in list)
            {
                CreateNode(item);
            }
        }

        /// <summary>
        /// The predicate runs on the raw elements, so skipped elements are never built into nodes.
        /// </summary>
        public override void AddList<TModelElement>(IEnumerable<TModelElement> list, Func<TModelElement, bool> predicate)
        {
            AddList(list.Where(predicate));
        }
    }
}
