// Stand-in for UniRx (reactive extensions for Unity): the few observables the game uses, over the
// System IObservable/IObserver/IProgress interfaces. Coroutines run on a hidden engine object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    /// <summary>Pushes each reported value to its subscribers.</summary>
    public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void Report(T value)
        {
            foreach (var observer in observers.ToArray()) observer.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }
    }

    public static class Observable
    {
        /// <summary>On each subscription, runs the coroutine on the engine; an exception in it goes to OnError.</summary>
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine) =>
            new AnonymousObservable<T>(observer =>
            {
                var cancel = new CancellationTokenSource();
                CoroutineHost.Run(Guard(coroutine(observer, cancel.Token), observer, cancel.Token));
                return new Disposable(cancel.Cancel);
            });

        /// <summary>Hands an error of type TException to errorAction and ends the sequence quietly.</summary>
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction)
            where TException : Exception =>
            new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(observer.OnNext, error =>
            {
                if (error is TException e)
                {
                    errorAction(e);
                    observer.OnCompleted();
                }
                else observer.OnError(error);
            }, observer.OnCompleted)));

        static IEnumerator Guard<T>(IEnumerator inner, IObserver<T> observer, CancellationToken token)
        {
            while (true)
            {
                object current;
                try
                {
                    if (token.IsCancellationRequested || !inner.MoveNext()) yield break;
                    current = inner.Current;
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                yield return current;
            }
        }
    }

    public static class ObservableExtensions
    {
        /// <summary>Subscribes with an OnNext action; an error is thrown on.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new AnonymousObserver<T>(onNext, e => throw e, () => { }));
    }

    class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        bool stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) { if (!stopped) onNext(value); }
        public void OnError(Exception error) { if (stopped) return; stopped = true; onError(error); }
        public void OnCompleted() { if (stopped) return; stopped = true; onCompleted(); }
    }

    class Disposable : IDisposable
    {
        Action dispose;
        public Disposable(Action dispose) { this.dispose = dispose; }
        public void Dispose() { dispose?.Invoke(); dispose = null; }
    }

    /// <summary>The hidden engine object whose coroutines run UniRx's coroutines.</summary>
    class CoroutineHost : MonoBehaviour
    {
        static CoroutineHost s_host;

        public static void Run(IEnumerator routine)
        {
            if (s_host == null)
            {
                var go = new GameObject("UniRx");
                DontDestroyOnLoad(go);
                s_host = go.AddComponent<CoroutineHost>();
            }
            s_host.StartCoroutine(routine);
        }
    }
}
