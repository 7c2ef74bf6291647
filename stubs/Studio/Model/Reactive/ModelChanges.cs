// Stand-in for the Studio editor (host program, not in this repository): the stream of property changes
// of a project's model elements.
using System;
using System.ComponentModel;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Reactive
{
    public class ModelChange
    {
        public ModelChange(IModelElement element, string propertyName)
        {
            Element = element;
            PropertyName = propertyName;
        }

        public IModelElement Element { get; }

        public string PropertyName { get; }
    }

    public static class ModelChanges
    {
        /// <summary>The property changes of the project's elements.</summary>
        public static IObservable<ModelChange> OnModelChanged(this IProject project)
        {
            return new Observable(observer =>
            {
                PropertyChangedEventHandler handler = (sender, args) =>
                {
                    if (sender is IModelElement element && element.ToHierarchy().Any(e => ReferenceEquals(e, project)))
                    {
                        observer(new ModelChange(element, args.PropertyName));
                    }
                };
                ModelElement.ModelChanged += handler;
                return new Subscription(() => ModelElement.ModelChanged -= handler);
            });
        }

        public static IObservable<ModelChange> WherePropertyChanged<T>(this IObservable<ModelChange> changes, string propertyName)
        {
            return changes.Where(change => change.Element is T && change.PropertyName == propertyName);
        }

        public static IDisposable Subscribe(this IObservable<ModelChange> changes, Action onChange)
        {
            return changes.Subscribe(new Observer(change => onChange()));
        }

        internal sealed class Observable : IObservable<ModelChange>
        {
            private readonly Func<Action<ModelChange>, IDisposable> _subscribe;

            public Observable(Func<Action<ModelChange>, IDisposable> subscribe)
            {
                _subscribe = subscribe;
            }

            public IDisposable Subscribe(IObserver<ModelChange> observer)
            {
                return _subscribe(observer.OnNext);
            }
        }

        internal sealed class Observer : IObserver<ModelChange>
        {
            private readonly Action<ModelChange> _onNext;

            public Observer(Action<ModelChange> onNext)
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

        internal sealed class Subscription : IDisposable
        {
            private Action _dispose;

            public Subscription(Action dispose)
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
