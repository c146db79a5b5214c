// Stand-in for UniRx: frame-driven streams and the operators the scripts chain, plain, for running the scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx.Triggers;

namespace UniRx
{
	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}

	public static class Observable
	{
		/// <summary>Frame counts (0, 1, 2, ... per subscription), pushed after every Update.</summary>
		public static IObservable<long> EveryUpdate()
		{
			return Frames(false);
		}

		/// <summary>Frame counts pushed after every LateUpdate.</summary>
		public static IObservable<long> EveryLateUpdate()
		{
			return Frames(true);
		}

		static IObservable<long> Frames(bool late)
		{
			return new Stream<long>(o => {
				long n = 0;
				bool live = true;
				Action tick = () => { if (live) o.OnNext(n++); };
				if (late) Engine.LateUpdating += tick; else Engine.Updating += tick;
				return new Disp(() => {
					live = false;
					if (late) Engine.LateUpdating -= tick; else Engine.Updating -= tick;
				});
			});
		}

		/// <summary>Pushes 0 once dueTime of scaled time has passed, then 1, 2, ... every period.</summary>
		public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period)
		{
			return new Stream<long>(o => {
				double time = 0, next = dueTime.TotalSeconds;
				long n = 0;
				return Frames(false).Subscribe(new Sink<long>(_ => {
					time += Time.deltaTime;
					if (time >= next)
					{
						next += period.TotalSeconds;
						o.OnNext(n++);
					}
				}, o.OnError, o.OnCompleted));
			});
		}

		public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
		{
			return new Stream<R>(o => source.Subscribe(new Sink<T>(v => o.OnNext(selector(v)), o.OnError, o.OnCompleted)));
		}

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return new Stream<T>(o => source.Subscribe(new Sink<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));
		}

		public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
		{
			return new Stream<T>(o => {
				int seen = 0;
				return source.Subscribe(new Sink<T>(v => { if (seen >= count) o.OnNext(v); else seen++; }, o.OnError, o.OnCompleted));
			});
		}

		/// <summary>Passes values while the predicate holds; the first that fails ends the stream.</summary>
		public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return Ending<T, T>(source, (o, end) => v => {
				if (predicate(v)) o.OnNext(v);
				else end();
			});
		}

		/// <summary>The first value (or default when the source ends empty), then the end.</summary>
		public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source)
		{
			return new Stream<T>(o => {
				var up = new Slot();
				up.Set(source.Subscribe(new Sink<T>(v => {
					if (up.disposed) return;
					up.Dispose();
					o.OnNext(v);
					o.OnCompleted();
				}, e => { up.Dispose(); o.OnError(e); }, () => {
					if (up.disposed) return;
					up.Dispose();
					o.OnNext(default(T));
					o.OnCompleted();
				})));
				return up;
			});
		}

		/// <summary>Passes values until other pushes its first value, then ends.</summary>
		public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
		{
			return new Stream<T>(o => {
				var up = new Slot();
				var stop = new Slot();
				Action end = () => {
					if (up.disposed) return;
					up.Dispose();
					stop.Dispose();
					o.OnCompleted();
				};
				stop.Set(other.Subscribe(new Sink<TOther>(_ => end(), e => { up.Dispose(); o.OnError(e); }, () => { })));
				if (!up.disposed)
				{
					up.Set(source.Subscribe(new Sink<T>(v => { if (!up.disposed) o.OnNext(v); },
						e => { up.Dispose(); stop.Dispose(); o.OnError(e); }, end)));
				}
				return new Disp(() => { up.Dispose(); stop.Dispose(); });
			});
		}

		/// <summary>Lists of count values, a new one starting every skip values; lists still open at the end are pushed as they are.</summary>
		public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip)
		{
			return new Stream<IList<T>>(o => {
				var open = new List<List<T>>();
				int index = 0;
				return source.Subscribe(new Sink<T>(v => {
					if (index++ % skip == 0) open.Add(new List<T>());
					foreach (var b in open) b.Add(v);
					if (open.Count > 0 && open[0].Count >= count)
					{
						var full = open[0];
						open.RemoveAt(0);
						o.OnNext(full);
					}
				}, o.OnError, () => {
					foreach (var b in open) o.OnNext(b);
					open.Clear();
					o.OnCompleted();
				}));
			});
		}

		/// <summary>Runs action once, after the stream ends or when the subscription is disposed.</summary>
		public static IObservable<T> Finally<T>(this IObservable<T> source, Action action)
		{
			return new Stream<T>(o => {
				bool done = false;
				Action run = () => { if (!done) { done = true; action(); } };
				var up = new Slot();
				up.Set(source.Subscribe(new Sink<T>(o.OnNext,
					e => { try { o.OnError(e); } finally { run(); } },
					() => { try { o.OnCompleted(); } finally { run(); } })));
				return new Disp(() => { up.Dispose(); run(); });
			});
		}

		/// <summary>Subscribes again each time the source ends, until the object is destroyed.</summary>
		public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, GameObject target)
		{
			return new Stream<T>(o => {
				var current = new Slot();
				bool stopped = false;
				Action next = null;
				next = () => {
					if (stopped) return;
					if (target == null)
					{
						stopped = true;
						o.OnCompleted();
						return;
					}
					current = new Slot();
					current.Set(source.Subscribe(new Sink<T>(o.OnNext, o.OnError, () => next())));
				};
				var all = new Disp(() => { stopped = true; current.Dispose(); });
				if (target != null) ObservableDestroyTrigger.Of(target).Add(all);
				next();
				return all;
			});
		}

		/// <summary>Pushes selector(source) at once and then each change, polled every frame; ends when an engine object source is destroyed.</summary>
		public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> selector)
			where TSource : class
		{
			var unityObject = source as UnityEngine.Object;
			Func<bool> gone = () => (object)unityObject != null && unityObject == null;
			return new Stream<TProperty>(o => {
				if (gone())
				{
					o.OnCompleted();
					return new Disp(null);
				}
				var last = selector(source);
				o.OnNext(last);
				return Ending<long, TProperty>(Frames(false), (x, end) => _ => {
					if (gone())
					{
						end();
						return;
					}
					var v = selector(source);
					if (!EqualityComparer<TProperty>.Default.Equals(v, last))
					{
						last = v;
						x.OnNext(v);
					}
				}).Subscribe(o);
			});
		}

		/// <summary>Pushes Unit on each click of the button.</summary>
		public static IObservable<Unit> OnClickAsObservable(this Button button)
		{
			return new Stream<Unit>(o => {
				UnityAction call = () => o.OnNext(Unit.Default);
				button.onClick.AddListener(call);
				return new Disp(() => button.onClick.RemoveListener(call));
			});
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new Sink<T>(onNext, e => { throw e; }, () => { }));
		}

		/// <summary>Disposes the subscription when the object is destroyed.</summary>
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null)
			{
				disposable.Dispose();
				return disposable;
			}
			ObservableDestroyTrigger.Of(gameObject).Add(disposable);
			return disposable;
		}

		// An operator whose onNext may end the stream: end() drops the source and completes.
		static IObservable<R> Ending<T, R>(IObservable<T> source, Func<IObserver<R>, Action, Action<T>> make)
		{
			return new Stream<R>(o => {
				var up = new Slot();
				Action end = () => {
					if (up.disposed) return;
					up.Dispose();
					o.OnCompleted();
				};
				var onNext = make(o, end);
				up.Set(source.Subscribe(new Sink<T>(v => { if (!up.disposed) onNext(v); },
					e => { up.Dispose(); o.OnError(e); }, end)));
				return up;
			});
		}
	}

	sealed class Stream<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;

		public Stream(Func<IObserver<T>, IDisposable> subscribe)
		{
			this.subscribe = subscribe;
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			return subscribe(observer);
		}
	}

	sealed class Sink<T> : IObserver<T>
	{
		readonly Action<T> next;
		readonly Action<Exception> error;
		readonly Action completed;

		public Sink(Action<T> next, Action<Exception> error, Action completed)
		{
			this.next = next;
			this.error = error;
			this.completed = completed;
		}

		public void OnNext(T value) { next(value); }
		public void OnError(Exception e) { error(e); }
		public void OnCompleted() { completed(); }
	}

	// Runs its action once, on the first Dispose.
	sealed class Disp : IDisposable
	{
		Action action;

		public Disp(Action action)
		{
			this.action = action;
		}

		public void Dispose()
		{
			var a = action;
			action = null;
			if (a != null) a();
		}
	}

	// Holds a subscription that may be disposed before it is set (when a stream ends while subscribing).
	sealed class Slot : IDisposable
	{
		IDisposable inner;
		public bool disposed;

		public void Set(IDisposable d)
		{
			if (disposed) d.Dispose(); else inner = d;
		}

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			var d = inner;
			inner = null;
			if (d != null) d.Dispose();
		}
	}
}
