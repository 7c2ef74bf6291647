/*
 * Defines the collection that holds a node's children and the three ways a tree builder feeds
 * model elements into it; each subclass decides how an element becomes a node and whether it is
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal abstract class NodeListBase : ObservableCollection<INavigationTreeNodeViewModel>
    {
        public abstract void AddProperty(string propertyName, Func<IModelElement> valueGetter);

        public abstract void AddList<TModelElement>(IEnumerable<TModelElement> list)
            where TModelElement : IModelElement;

        public abstract void AddList<TModelElement>(IEnumerable<TModelElement> list, Func<TModelElement, bool> predicate)
            where TModelElement : IModelElement;
    }
}
