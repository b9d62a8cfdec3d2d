// Stand-in for UniRx: the few reactive members the game calls (Subscribe(Action<T>), Where,
// Observable.Where, a subject for the event aggregator), on System.IObservable<T>.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniRx
{
    public interface ISubject<T> : IObserver<T>, IObservable<T> { }

    /// <summary>Hands each value to the observers subscribed at that moment.</summary>
    public class Subject<T> : ISubject<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value) { foreach (var o in observers.ToList()) o.OnNext(value); }
        /// <summary>
        /// Unity's UniRx Subject stops after OnError or OnCompleted, ignoring later values and
        /// completing new subscribers at once. This stub keeps its observers and passes every later
        /// OnNext to them.
        /// </summary>
        public void OnError(Exception error) { foreach (var o in observers.ToList()) o.OnError(error); }
        public void OnCompleted() { foreach (var o in observers.ToList()) o.OnCompleted(); }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }

    public static class Disposable
    {
        public static IDisposable Create(Action dispose) { return new ActionDisposable(dispose); }

        class ActionDisposable : IDisposable
        {
            Action dispose;
            public ActionDisposable(Action dispose) { this.dispose = dispose; }
            public void Dispose() { var d = dispose; dispose = null; d?.Invoke(); }
        }
    }

    class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }
    }

    class WhereObservable<T> : IObservable<T>
    {
        readonly IObservable<T> source;
        readonly Func<T, bool> predicate;
        public WhereObservable(IObservable<T> source, Func<T, bool> predicate) { this.source = source; this.predicate = predicate; }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            return source.Subscribe(new ActionObserver<T>(v => { if (predicate(v)) observer.OnNext(v); }));
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }
    }

    public static class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new WhereObservable<T>(source, predicate);
        }
    }
}
