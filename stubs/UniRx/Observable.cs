// Stand-in for UniRx's Observable factories and operators, Subscribe, AddTo and
// ObserveEveryValueChanged. Time and frames come from the engine stand-in: a timer checks
// Time.time / Time.frameCount on Engine.FrameUpdate, never on another thread.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx.Triggers;

namespace UniRx
{
	public static class Observable
	{
		// ---- factories ----

		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
		{
			return new AnonymousObservable<T>(subscribe);
		}

		// One 0 after dueTime, then completes.
		public static IObservable<long> Timer(TimeSpan dueTime) { return MakeTimer(dueTime, null); }

		// 0 after dueTime, then 1, 2, ... every period.
		public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) { return MakeTimer(dueTime, period); }

		static IObservable<long> MakeTimer(TimeSpan dueTime, TimeSpan? period)
		{
			return Create<long>(o =>
			{
				int startFrame = Time.frameCount;
				double next = Time.time + dueTime.TotalSeconds;
				long count = 0;
				FrameHook hook = null;
				hook = new FrameHook(() =>
				{
					// Never in the frame of the subscription, as a coroutine's first wait.
					if (Time.frameCount <= startFrame || Time.time + 1e-5 < next) return;
					if (period == null)
					{
						hook.Dispose();
						o.OnNext(0);
						o.OnCompleted();
						return;
					}
					next += period.Value.TotalSeconds;
					o.OnNext(count++);
				});
				return hook;
			});
		}

		// One 0 after dueFrameCount frames, then completes.
		public static IObservable<long> TimerFrame(int dueFrameCount)
		{
			return Create<long>(o =>
			{
				int target = Time.frameCount + dueFrameCount;
				if (dueFrameCount <= 0)
				{
					o.OnNext(0);
					o.OnCompleted();
					return Disposable.Empty;
				}
				FrameHook hook = null;
				hook = new FrameHook(() =>
				{
					if (Time.frameCount < target) return;
					hook.Dispose();
					o.OnNext(0);
					o.OnCompleted();
				});
				return hook;
			});
		}

		// Each subscription runs the coroutine on the hidden dispatcher object; disposing stops it.
		public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
		{
			return Create<T>(o =>
			{
				bool cancelled = false;
				MainThreadDispatcher.Run(Cancellable(coroutine(o), () => cancelled));
				return Disposable.Create(() => cancelled = true);
			});
		}

		static IEnumerator Cancellable(IEnumerator inner, Func<bool> cancelled)
		{
			while (!cancelled() && inner.MoveNext()) yield return inner.Current;
		}

		// The sources one after the other: the next is subscribed when the previous completes.
		public static IObservable<T> Concat<T>(params IObservable<T>[] sources)
		{
			return Create<T>(o =>
			{
				var subscriptions = new List<IDisposable>();
				int index = 0;
				bool disposed = false;
				Action next = null;
				next = () =>
				{
					if (disposed) return;
					if (index >= sources.Length)
					{
						o.OnCompleted();
						return;
					}
					subscriptions.Add(sources[index++].Subscribe(new ActionObserver<T>(o.OnNext, o.OnError, next)));
				};
				next();
				return Disposable.Create(() =>
				{
					disposed = true;
					foreach (IDisposable d in subscriptions) d.Dispose();
				});
			});
		}

		// ---- operators ----

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return Relay<T, T>(source, (o, x) => { if (predicate(x)) o.OnNext(x); });
		}

		public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
		{
			return Relay<T, TResult>(source, (o, x) => o.OnNext(selector(x)));
		}

		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
		{
			return Relay<T, T>(source, (o, x) => { onNext(x); o.OnNext(x); });
		}

		// Running totals: accumulator(total, value) for every value, starting from seed.
		public static IObservable<TAccumulate> Scan<T, TAccumulate>(this IObservable<T> source, TAccumulate seed, Func<TAccumulate, T, TAccumulate> accumulator)
		{
			return Create<TAccumulate>(o =>
			{
				TAccumulate total = seed;
				return source.Subscribe(new ActionObserver<T>(x =>
				{
					total = accumulator(total, x);
					o.OnNext(total);
				}, o.OnError, o.OnCompleted));
			});
		}

		// The first count values, then completes (and unsubscribes from the source).
		public static IObservable<T> Take<T>(this IObservable<T> source, int count)
		{
			return Create<T>(o =>
			{
				int left = count;
				if (left <= 0)
				{
					o.OnCompleted();
					return Disposable.Empty;
				}
				return source.Subscribe(new ActionObserver<T>(x =>
				{
					if (left <= 0) return;
					left--;
					o.OnNext(x);
					if (left == 0) o.OnCompleted();
				}, o.OnError, o.OnCompleted));
			});
		}

		// Every value opens a stream whose values are all passed on; completes when the source and
		// every opened stream have completed.
		public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
		{
			return Create<TResult>(o =>
			{
				var subscriptions = new List<IDisposable>();
				int running = 1;
				Action done = () => { if (--running == 0) o.OnCompleted(); };
				subscriptions.Add(source.Subscribe(new ActionObserver<T>(x =>
				{
					running++;
					subscriptions.Add(selector(x).Subscribe(new ActionObserver<TResult>(o.OnNext, o.OnError, done)));
				}, o.OnError, done)));
				return Disposable.Create(() =>
				{
					foreach (IDisposable d in subscriptions.ToArray()) d.Dispose();
				});
			});
		}

		// Passes a value, then drops everything until dueTime has passed.
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return Create<T>(o =>
			{
				bool passed = false;
				double last = 0;
				return source.Subscribe(new ActionObserver<T>(x =>
				{
					if (passed && Time.time + 1e-5 < last + dueTime.TotalSeconds) return;
					passed = true;
					last = Time.time;
					o.OnNext(x);
				}, o.OnError, o.OnCompleted));
			});
		}

		// Passes a value, then drops everything until frameCount frames have passed.
		public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount)
		{
			return Create<T>(o =>
			{
				bool passed = false;
				int last = 0;
				return source.Subscribe(new ActionObserver<T>(x =>
				{
					if (passed && Time.frameCount - last < frameCount) return;
					passed = true;
					last = Time.frameCount;
					o.OnNext(x);
				}, o.OnError, o.OnCompleted));
			});
		}

		// Passes the latest value once frameCount frames have gone by without a newer one.
		public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount)
		{
			return Create<T>(o =>
			{
				T latest = default(T);
				bool pending = false;
				int lastFrame = 0;
				FrameHook hook = null;
				Action stopHook = () =>
				{
					hook?.Dispose();
					hook = null;
				};
				Action tick = () =>
				{
					if (Time.frameCount - lastFrame < frameCount) return;
					stopHook();
					pending = false;
					o.OnNext(latest);
				};
				IDisposable subscription = source.Subscribe(new ActionObserver<T>(x =>
				{
					latest = x;
					pending = true;
					lastFrame = Time.frameCount;
					if (hook == null) hook = new FrameHook(tick);
				}, e =>
				{
					stopHook();
					o.OnError(e);
				}, () =>
				{
					stopHook();
					if (pending)
					{
						pending = false;
						o.OnNext(latest);
					}
					o.OnCompleted();
				}));
				return Disposable.Create(() =>
				{
					subscription.Dispose();
					stopHook();
				});
			});
		}

		// Every value, and the completion, frameCount frames later.
		public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount)
		{
			return Create<T>(o =>
			{
				var queue = new Queue<KeyValuePair<int, Action>>();
				FrameHook hook = null;
				Action tick = () =>
				{
					while (queue.Count > 0 && Time.frameCount >= queue.Peek().Key) queue.Dequeue().Value();
					if (queue.Count == 0 && hook != null)
					{
						hook.Dispose();
						hook = null;
					}
				};
				Action<Action> later = a =>
				{
					queue.Enqueue(new KeyValuePair<int, Action>(Time.frameCount + frameCount, a));
					if (hook == null) hook = new FrameHook(tick);
				};
				IDisposable subscription = source.Subscribe(new ActionObserver<T>(
					x => later(() => o.OnNext(x)),
					o.OnError,
					() => later(o.OnCompleted)));
				return Disposable.Create(() =>
				{
					subscription.Dispose();
					hook?.Dispose();
					queue.Clear();
				});
			});
		}

		static IObservable<TResult> Relay<T, TResult>(IObservable<T> source, Action<IObserver<TResult>, T> onNext)
		{
			return Create<TResult>(o => source.Subscribe(new ActionObserver<T>(x => onNext(o, x), o.OnError, o.OnCompleted)));
		}
	}

	sealed class AnonymousObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;

		public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }

		public IDisposable Subscribe(IObserver<T> observer)
		{
			var sink = new CreateObserver<T>(observer);
			sink.SetResource(subscribe(sink));
			return sink;
		}
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new ActionObserver<T>(onNext, null, null));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
		{
			return source.Subscribe(new ActionObserver<T>(onNext, null, onCompleted));
		}
	}

	public static class DisposableExtensions
	{
		// Disposes the subscription when the GameObject is destroyed (at once if it already is).
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null)
			{
				disposable.Dispose();
				return disposable;
			}
			ObservableTriggerExtensions.GetOrAdd<ObservableDestroyTrigger>(gameObject).AddDisposableOnDestroy(disposable);
			return disposable;
		}
	}

	public static class ObserveExtensions
	{
		// The selected value at once, then again on every frame where it differs from the last one;
		// completes once a watched UnityEngine.Object is destroyed.
		public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class
		{
			return Observable.Create<TProperty>(o =>
			{
				UnityEngine.Object unityObject = source as UnityEngine.Object;
				Func<bool> gone = () => unityObject is not null && unityObject == null;
				if (gone())
				{
					o.OnCompleted();
					return Disposable.Empty;
				}
				TProperty previous = propertySelector(source);
				o.OnNext(previous);
				FrameHook hook = null;
				hook = new FrameHook(() =>
				{
					if (gone())
					{
						hook.Dispose();
						o.OnCompleted();
						return;
					}
					TProperty current = propertySelector(source);
					if (EqualityComparer<TProperty>.Default.Equals(current, previous)) return;
					previous = current;
					o.OnNext(current);
				});
				return hook;
			});
		}
	}

	// Hidden host of the coroutines started by Observable.FromCoroutine; it survives scene loads.
	public sealed class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher instance;

		internal static void Run(IEnumerator routine)
		{
			if (instance == null)
			{
				var host = new GameObject("MainThreadDispatcher");
				instance = host.AddComponent<MainThreadDispatcher>();
				DontDestroyOnLoad(host);
			}
			instance.StartCoroutine(routine);
		}
	}
}
