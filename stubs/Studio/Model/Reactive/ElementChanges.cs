// Stand-in for the Studio editor (host program, not in this repository): the stream of changes of one model
// element and the elements below it, and the filters on it.
using System;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Reactive
{
    public static class ElementChanges
    {
        /// <summary>The property name of a change that adds or removes the element.</summary>
        public const string ADDED_OR_REMOVED = "Parent";

        /// <summary>The property changes of the element and of the elements below it; none for null.</summary>
        public static IObservable<ModelChange> OnModelChanged(this IModelElement element)
        {
            return new ModelChanges.Observable(onChange =>
            {
                System.ComponentModel.PropertyChangedEventHandler handler = (sender, args) =>
                {
                    if (element != null && sender is IModelElement changed && changed.ToHierarchy().Any(e => ReferenceEquals(e, element)))
                    {
                        onChange(new ModelChange(changed, args.PropertyName));
                    }
                };
                ModelElement.ModelChanged += handler;
                return new ModelChanges.Subscription(() => ModelElement.ModelChanged -= handler);
            });
        }

        public static IObservable<ModelChange> WhereSource(this IObservable<ModelChange> changes, IModelElement source)
        {
            return changes.Where(change => ReferenceEquals(change.Element, source));
        }

        public static IObservable<ModelChange> WherePropertyChanged(this IObservable<ModelChange> changes, IModelElement source, string propertyName)
        {
            return changes.Where(change => ReferenceEquals(change.Element, source) && change.PropertyName == propertyName);
        }

        public static IObservable<ModelChange> WhereAddOrRemove<T>(this IObservable<ModelChange> changes)
        {
            return changes.Where(change => change.Element is T && change.PropertyName == ADDED_OR_REMOVED);
        }

        public static IDisposable Subscribe(this IObservable<ModelChange> changes, Action<ModelChange> onChange)
        {
            return changes.Subscribe(new ModelChanges.Observer(onChange));
        }

        internal static IObservable<ModelChange> Where(this IObservable<ModelChange> changes, Func<ModelChange, bool> predicate)
        {
            return new ModelChanges.Observable(onChange => changes.Subscribe(new ModelChanges.Observer(change =>
            {
                if (predicate(change))
                {
                    onChange(change);
                }
            })));
        }
    }
}
