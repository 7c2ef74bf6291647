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
            return new ChangeObservable(onChange =>
            {
                System.ComponentModel.PropertyChangedEventHandler handler = (sender, args) =>
                {
                    if (element != null && sender is IModelElement changed && changed.ToHierarchy().Any(e => ReferenceEquals(e, element)))
                    {
                        onChange(new ModelChange(changed, args.PropertyName));
                    }
                };
                ModelElement.ModelChanged += handler;
                return new ChangeSubscription(() => ModelElement.ModelChanged -= handler);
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
            return changes.Subscribe(new ChangeObserver(onChange));
        }

        private static IObservable<ModelChange> Where(this IObservable<ModelChange> changes, Func<ModelChange, bool> predicate)
        {
            return new ChangeObservable(onChange => changes.Subscribe(new ChangeObserver(change =>
            {
                if (predicate(change))
                {
                    onChange(change);
                }
            })));
        }

        private sealed class ChangeObservable : IObservable<ModelChange>
        {
            private readonly Func<Action<ModelChange>, IDisposable> _subscribe;

            public ChangeObservable(Func<Action<ModelChange>, IDisposable> subscribe)
            {
                _subscribe = subscribe;
            }

            public IDisposable Subscribe(IObserver<ModelChange> observer) => _subscribe(observer.OnNext);
        }

        private sealed class ChangeObserver : IObserver<ModelChange>
        {
            private readonly Action<ModelChange> _onNext;

            public ChangeObserver(Action<ModelChange> onNext)
            {
                _onNext = onNext;
            }

            public void OnNext(ModelChange value) => _onNext(value);

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }

        private sealed class ChangeSubscription : IDisposable
        {
            private Action _dispose;

            public ChangeSubscription(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                _dispose?.Invoke();
                _dispose = null;
            }
        }
    }
}
