/*
 * Mirrors a model element's children into this flat node list, which is split into consecutive
 * segments, one per registered config in registration order: a property config owns zero or one
 * node and a list config owns as many nodes as its list has entries. Every insert, remove or move
 * first adds the segment's start offset, found by summing the node counts of the configs before
 * it. Property changes and collection notifications are sent through the dispatcher before nodes
 * change, and Dispose releases the list registrations and the property subscription.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Model.Notification;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using LanguageExt;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal class SynchronizedNodeList : NodeListBase, IDisposable
    {
        private readonly IModelElement _modelElement;
        private readonly INavigationTreeNodeViewModel _parent;
        private readonly INavigationTreeBuilder _treeBuilder;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Registration order fixes the order of the segments in the node list, so configs are only
        /// ever appended here.
        /// </summary>
        private readonly IList<SynchronizeConfig> _synchronizeConfigs;
        /// <summary>
        /// Guards against subscribing more than once, since every property config shares one
        /// PropertyChanged handler.
        /// </summary>
        private bool _isPropertyChangeRegistered;

        public SynchronizedNodeList(IModelElement modelElement, INavigationTreeNodeViewModel parent, INavigationTreeBuilder treeBuilder, IDispatcher dispatcher)
        {
            _modelElement = modelElement;
            _parent = parent;
            _treeBuilder = treeBuilder;
            _dispatcher = dispatcher;
            _synchronizeConfigs = new List<SynchronizeConfig>();
        }

        public void Dispose()
        {
            // unregister all itemssource callbacks
            foreach (SynchronizeConfig cfg in _synchronizeConfigs)
            {
                if (cfg.List != null)
                {
                    // Passes the list in the argument position opposite to the one used when
                    // registering in AddListConfig, with OnListChanged as the same handler.
                    NotificationService.Register(cfg.List, (IEnumerable)null, list => list, OnListChanged);
                }
            }

            // unregister property change callback
            if (_isPropertyChangeRegistered)
            {
                _modelElement.PropertyChanged -= OnPropertyChanged;
            }
        }
        
        /// <summary>
        /// Counts the nodes owned by configs registered before the given one, matched by reference.
        /// For example, with a property config holding a node, then a list config holding 3 nodes,
        /// then config C, the result for C is 1 + 3 = 4. A property config whose Node is null adds
        /// nothing.
        /// </summary>
        private int GetOffsetInList(SynchronizeConfig config)
        {
            int offset = 0;

            foreach (SynchronizeConfig cfg in _synchronizeConfigs)
            {
                if (cfg == config)
                {
                    break;
                }

                if (cfg.List != null)
                {
                    offset += cfg.ListNodeCount;
                }
                else if (cfg.Node != null)
                {
                    offset++;
                }
            }

            return offset;
        }

        /// <summary>
        /// Returns null without inserting anything when the element is null. Parent is assigned
        /// before Insert, so the node already has its parent when it enters the list.
        /// </summary>
        private INavigationTreeNodeViewModel CreateNode(IModelElement modelElement, int index = 0)
        {
            if (modelElement == null)
            {
                return null;
            }

            INavigationTreeNodeViewModel node = _treeBuilder.BuildTreeNode(modelElement);
            node.Parent = _parent;
            Insert(index, node);
            return node;
        }

        #region Property

        /// <summary>
        /// Builds the first node right away on the calling thread, and later rebuilds come through
        /// OnPropertyChanged.
        /// </summary>
        public override void AddProperty(string propertyName, Func<IModelElement> valueGetter)
        {
            var cfg = new SynchronizeConfig
            {
                PropertyName = propertyName,
                ValueGetter = valueGetter
            };

            _synchronizeConfigs.Add(cfg);
            UpdatePropertyNode(propertyName);

            if (!_isPropertyChangeRegistered)
            {
                _modelElement.PropertyChanged += OnPropertyChanged;
                _isPropertyChangeRegistered = true;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // the changes of the property might be related to other methods. ensure to dispatch all updates on the same thread
            _dispatcher.InvokeAsync(() => UpdatePropertyNode(args.PropertyName));
        }

        /// <summary>
        /// Only the first config with a matching name is used, and other property names are
        /// ignored. The old node is always removed and disposed, even when the getter returns the
        /// same element again.
        /// </summary>
        private void UpdatePropertyNode(string propertyName)
        {
            SynchronizeConfig cfg = _synchronizeConfigs.FirstOrDefault(c => c.ValueGetter != null && Equals(c.PropertyName, propertyName));

            if (cfg == null)
            {
                return;
            }

            // remove existing property node
            if (cfg.Node != null)
            {
                Remove(cfg.Node);
                cfg.Node.Dispose();
                cfg.Node = null;
            }

            // get new element from getter
            IModelElement modelElement = cfg.ValueGetter();

            // When the getter returns null the slot stays empty, so later segments move up by one.
            if (modelElement != null)
            {
                // create node at correct index within node list
                int index = GetOffsetInList(cfg);
                cfg.Node = CreateNode(modelElement, index);
            }
        }

        #endregion

        #region List

        public override void AddList<TModelElement>(IEnumerable<TModelElement> list)
        {
            AddListConfig(list);
        }

        public override void AddList<TModelElement>(IEnumerable<TModelElement> list, Func<TModelElement, Boolean> predicate)
        {
            // Wraps the source in an adapter whose conversion returns each element unchanged, so
            // that CollectionViewSource can provide a view that supports a filter.
            ObservableCollectionAdapter<TModelElement, TModelElement> observableCollection = new ObservableCollectionAdapter<TModelElement, TModelElement>(list, (TModelElement x) => x, (TModelElement x) => { });
            CollectionViewSource viewSource = new CollectionViewSource{ Source = observableCollection};
            ICollectionView collectionView = viewSource.View;
            // From here on the config tracks the filtered view, so indices in its change
            // notifications count only the entries that pass the predicate.
            collectionView.Filter = o => predicate((TModelElement) o);

            AddListConfig(collectionView);
        }

        private void AddListConfig(IEnumerable list)
        {
            var cfg = new SynchronizeConfig
            {
                List = list
            };

            _synchronizeConfigs.Add(cfg);
            // Fills this config's segment with the list's current contents before change
            // notifications are registered.
            CreateNodes(cfg, list, 0);

            NotificationService.Register((IEnumerable) null, cfg.List, lst => lst, OnListChanged);
        }

        private void OnListChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Finds the config by reference equality between the sender and the registered list,
            // and drops notifications from any other source.
            SynchronizeConfig config = _synchronizeConfigs.FirstOrDefault(cfg => cfg.List == sender);
            if (config == null)
            {
                return;
            }

            // the changes of the list might be related to other methods. ensure to dispatch all updates on the same thread
            _dispatcher.InvokeAsync(() => OnListChangedDispatched(config, args));
        }

        /// <summary>
        /// Runs on the dispatcher, and the indices in args are relative to this config's own list,
        /// so each helper adds the segment offset itself. Replace is handled as a remove followed
        /// by an insert.
        /// </summary>
        private void OnListChangedDispatched(SynchronizeConfig config, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    CreateNodes(config, args.NewItems, args.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveNodes(config, args.OldStartingIndex, args.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    MoveNodes(config, args.OldItems.Count, args.OldStartingIndex, args.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    RemoveNodes(config, args.OldStartingIndex, args.OldItems.Count);
                    CreateNodes(config, args.NewItems, args.NewStartingIndex);

                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset clears exactly the nodes this config owns according to ListNodeCount,
                    // then rebuilds them from the whole current list.
                    RemoveNodes(config, 0, config.ListNodeCount);
                    CreateNodes(config, config.List, 0);
                    break;
            }
        }

        /// <summary>
        /// Turns the list index into a node list index and inserts the elements one after another.
        /// For example, with offset 4 and index 2, two elements go in at 6 and 7, and ListNodeCount
        /// rises by 2.
        /// </summary>
        private void CreateNodes(SynchronizeConfig cfg, IEnumerable elements, int index)
        {
            int offsetInList = GetOffsetInList(cfg);
            index += offsetInList;
            foreach (IModelElement element in elements)
            {
                CreateNode(element, index);
                cfg.ListNodeCount++;
                index++;
            }
        }

        private void MoveNodes(SynchronizeConfig config, int oldItemsCount, int oldStartingIndex, int newStartingINdex)
        {
            // Only single-item moves are handled, and any other count throws
            // NotSupportedException.
            if (oldItemsCount != 1)
            {
                throw new NotSupportedException();
            }

            int offsetInList = GetOffsetInList(config);
            Move(offsetInList + oldStartingIndex, offsetInList + newStartingINdex);
        }

        /// <summary>
        /// Removes repeatedly at the same position because later nodes shift down after each
        /// removal. For example, with offset 2, index 1 and count 3, RemoveAt(3) runs three times.
        /// </summary>
        private void RemoveNodes(SynchronizeConfig cfg, int index, int count)
        {
            int offsetInList = GetOffsetInList(cfg);
            index += offsetInList;
            for (var i = 0; i < count; i++)
            {
                // The node is read before RemoveAt so it can still be disposed once it has left
                // the list.
                INavigationTreeNodeViewModel node = this[index];
                cfg.ListNodeCount--;
                RemoveAt(index);
                node.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Describes one segment. PropertyName, ValueGetter and Node are set for a property config,
        /// while List and ListNodeCount are set for a list config.
        /// </summary>
        private class SynchronizeConfig
        {
            public string PropertyName { get; set; }
            public INavigationTreeNodeViewModel Node { get; set; }
            public Func<IModelElement> ValueGetter { get; set; }
            public IEnumerable List { get; set; }
            public int ListNodeCount { get; set; }
        }
    }
}
