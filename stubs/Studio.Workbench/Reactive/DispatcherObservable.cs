// Stand-in for the Studio editor (host program, not in this repository): hands the items of a stream to the
// dispatcher's thread.
using System;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Reactive
{
    public static class DispatcherObservable
    {
        public static IObservable<T> ObserveOn<T>(this IObservable<T> source, IDispatcher dispatcher)
        {
            return new Observable<T>(observer => source.Subscribe(new Observer<T>(item => dispatcher.InvokeAsync(() => observer.OnNext(item)))));
        }

        private sealed class Observable<T> : IObservable<T>
        {
            private readonly Func<IObserver<T>, IDisposable> _subscribe;

            public Observable(Func<IObserver<T>, IDisposable> subscribe)
            {
                _subscribe = subscribe;
            }

            public IDisposable Subscribe(IObserver<T> observer) => _subscribe(observer);
        }

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> _onNext;

            public Observer(Action<T> onNext)
            {
                _onNext = onNext;
            }

            public void OnNext(T value) => _onNext(value);

            /// <summary>
            /// In this stub, the source's errors and completion are dropped and never reach the
            /// subscriber. Only items are passed on through the dispatcher. Rx's ObserveOn, by
            /// contrast, also forwards OnError and OnCompleted.
            /// </summary>
            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}
