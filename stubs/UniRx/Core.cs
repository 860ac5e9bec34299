// Stand-in for UniRx's basic types: Unit, Subject<T>, ReactiveProperty<T> and Disposable, plus the
// small observers and the per-frame hook the operators are built from. IObservable<T> and
// IObserver<T> are System's.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
	// The value of a stream that only says "something happened".
	public struct Unit
	{
		public static readonly Unit Default = new Unit();

		public override string ToString() { return "()"; }
	}

	// Hands every value to the observers subscribed at that moment; OnCompleted or OnError ends it,
	// and later subscribers get the end at once.
	public sealed class Subject<T> : IObservable<T>, IObserver<T>
	{
		sealed class Entry : IDisposable
		{
			public IObserver<T> observer;
			public Subject<T> owner;
			public bool active = true;

			public void Dispose()
			{
				if (!active) return;
				active = false;
				owner.entries.Remove(this);
			}
		}

		readonly List<Entry> entries = new List<Entry>();
		bool stopped;
		Exception error;

		public void OnNext(T value)
		{
			if (stopped) return;
			foreach (Entry e in entries.ToArray())
				if (e.active) e.observer.OnNext(value);
		}

		public void OnError(Exception exception)
		{
			if (stopped) return;
			stopped = true;
			error = exception;
			foreach (Entry e in Drain()) e.observer.OnError(exception);
		}

		public void OnCompleted()
		{
			if (stopped) return;
			stopped = true;
			foreach (Entry e in Drain()) e.observer.OnCompleted();
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (stopped)
			{
				if (error != null) observer.OnError(error);
				else observer.OnCompleted();
				return Disposable.Empty;
			}
			var entry = new Entry { observer = observer, owner = this };
			entries.Add(entry);
			return entry;
		}

		Entry[] Drain()
		{
			Entry[] all = entries.ToArray();
			entries.Clear();
			foreach (Entry e in all) e.active = false;
			return all;
		}
	}

	// A value that can be watched: a subscriber gets the current value at once, then every change
	// (setting an equal value notifies nobody).
	public class ReactiveProperty<T> : IObservable<T>
	{
		readonly Subject<T> changes = new Subject<T>();
		T value;

		public T Value
		{
			get { return value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
				this.value = value;
				changes.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			observer.OnNext(value);
			return changes.Subscribe(observer);
		}
	}

	public static class Disposable
	{
		internal static readonly IDisposable Empty = new ActionDisposable(null);

		// The action runs on the first Dispose only.
		public static IDisposable Create(Action disposeAction) { return new ActionDisposable(disposeAction); }
	}

	sealed class ActionDisposable : IDisposable
	{
		Action action;

		public ActionDisposable(Action action) { this.action = action; }

		public void Dispose()
		{
			Action a = action;
			action = null;
			if (a != null) a();
		}
	}

	// The observer behind Subscribe(onNext, ...): it stops after the first OnError/OnCompleted. With
	// no onError given, an error is thrown again where it arrives.
	sealed class ActionObserver<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;
		bool stopped;

		public ActionObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			this.onNext = onNext;
			this.onError = onError;
			this.onCompleted = onCompleted;
		}

		public void OnNext(T value)
		{
			if (!stopped && onNext != null) onNext(value);
		}

		public void OnError(Exception error)
		{
			if (stopped) return;
			stopped = true;
			if (onError != null) onError(error);
			else ExceptionDispatchInfo.Capture(error).Throw();
		}

		public void OnCompleted()
		{
			if (stopped) return;
			stopped = true;
			if (onCompleted != null) onCompleted();
		}
	}

	// The observer handed to Observable.Create's subscribe function: it passes values on until the
	// stream ends or the subscription is disposed, and disposes what the function returned as soon
	// as the stream ends.
	sealed class CreateObserver<T> : IObserver<T>, IDisposable
	{
		readonly IObserver<T> downstream;
		IDisposable resource;
		bool stopped;
		bool disposed;

		public CreateObserver(IObserver<T> downstream) { this.downstream = downstream; }

		public void SetResource(IDisposable d)
		{
			if (disposed) d?.Dispose();
			else resource = d;
		}

		public void OnNext(T value)
		{
			if (!stopped && !disposed) downstream.OnNext(value);
		}

		public void OnError(Exception error)
		{
			if (stopped || disposed) return;
			stopped = true;
			try { downstream.OnError(error); }
			finally { Dispose(); }
		}

		public void OnCompleted()
		{
			if (stopped || disposed) return;
			stopped = true;
			try { downstream.OnCompleted(); }
			finally { Dispose(); }
		}

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			IDisposable r = resource;
			resource = null;
			r?.Dispose();
		}
	}

	// Calls tick once a frame, after every Update, until disposed (Engine.FrameUpdate).
	sealed class FrameHook : IDisposable
	{
		readonly Action tick;
		bool active = true;

		public FrameHook(Action tick)
		{
			this.tick = tick;
			Engine.FrameUpdate += OnFrame;
		}

		void OnFrame()
		{
			if (active) tick();
		}

		public void Dispose()
		{
			if (!active) return;
			active = false;
			Engine.FrameUpdate -= OnFrame;
		}
	}
}
