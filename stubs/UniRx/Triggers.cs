// Stand-in for UniRx.Triggers: components that turn Unity messages (Update, 2D collisions and
// triggers, OnDestroy, pointer events) into streams, added to a GameObject on demand by the
// extension methods. Every stream of a trigger completes when its object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
	public class ObservableUpdateTrigger : MonoBehaviour
	{
		Subject<Unit> update;

		void Update() { update?.OnNext(Unit.Default); }

		void OnDestroy() { update?.OnCompleted(); }

		public IObservable<Unit> UpdateAsObservable() { return update ??= new Subject<Unit>(); }
	}

	public class ObservableCollision2DTrigger : MonoBehaviour
	{
		Subject<Collision2D> enter;

		void OnCollisionEnter2D(Collision2D collision) { enter?.OnNext(collision); }

		void OnDestroy() { enter?.OnCompleted(); }

		public IObservable<Collision2D> OnCollisionEnter2DAsObservable() { return enter ??= new Subject<Collision2D>(); }
	}

	public class ObservableTrigger2DTrigger : MonoBehaviour
	{
		Subject<Collider2D> enter;
		Subject<Collider2D> exit;

		void OnTriggerEnter2D(Collider2D other) { enter?.OnNext(other); }

		void OnTriggerExit2D(Collider2D other) { exit?.OnNext(other); }

		void OnDestroy()
		{
			enter?.OnCompleted();
			exit?.OnCompleted();
		}

		public IObservable<Collider2D> OnTriggerEnter2DAsObservable() { return enter ??= new Subject<Collider2D>(); }

		public IObservable<Collider2D> OnTriggerExit2DAsObservable() { return exit ??= new Subject<Collider2D>(); }
	}

	// Fires once when its object is destroyed, and disposes what AddTo gave it.
	public class ObservableDestroyTrigger : MonoBehaviour
	{
		bool destroyed;
		Subject<Unit> onDestroy;
		List<IDisposable> disposeOnDestroy;

		void OnDestroy()
		{
			if (destroyed) return;
			destroyed = true;
			if (disposeOnDestroy != null)
				foreach (IDisposable d in disposeOnDestroy.ToArray()) d.Dispose();
			disposeOnDestroy = null;
			if (onDestroy != null)
			{
				onDestroy.OnNext(Unit.Default);
				onDestroy.OnCompleted();
			}
		}

		// After the destruction a subscriber is told at once.
		public IObservable<Unit> OnDestroyAsObservable()
		{
			if (destroyed) return ObservableTriggerExtensions.DestroyedAlready();
			return onDestroy ??= new Subject<Unit>();
		}

		internal void AddDisposableOnDestroy(IDisposable disposable)
		{
			if (destroyed)
			{
				disposable.Dispose();
				return;
			}
			(disposeOnDestroy ??= new List<IDisposable>()).Add(disposable);
		}
	}

	// Pointer events the event system sends to this object (it must be a raycast target).
	public class ObservableEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDragHandler
	{
		/// <summary>
		/// This stub has only these five pointer streams. UniRx's ObservableEventTrigger also
		/// handles scroll, select and deselect, drop, begin and end drag, submit, cancel and the
		/// other event system messages.
		/// </summary>
		Subject<PointerEventData> pointerDown;
		Subject<PointerEventData> pointerUp;
		Subject<PointerEventData> pointerEnter;
		Subject<PointerEventData> pointerExit;
		Subject<PointerEventData> drag;

		public void OnPointerDown(PointerEventData eventData) { pointerDown?.OnNext(eventData); }
		public void OnPointerUp(PointerEventData eventData) { pointerUp?.OnNext(eventData); }
		public void OnPointerEnter(PointerEventData eventData) { pointerEnter?.OnNext(eventData); }
		public void OnPointerExit(PointerEventData eventData) { pointerExit?.OnNext(eventData); }
		public void OnDrag(PointerEventData eventData) { drag?.OnNext(eventData); }

		void OnDestroy()
		{
			pointerDown?.OnCompleted();
			pointerUp?.OnCompleted();
			pointerEnter?.OnCompleted();
			pointerExit?.OnCompleted();
			drag?.OnCompleted();
		}

		public IObservable<PointerEventData> OnPointerDownAsObservable() { return pointerDown ??= new Subject<PointerEventData>(); }
		public IObservable<PointerEventData> OnPointerUpAsObservable() { return pointerUp ??= new Subject<PointerEventData>(); }
		public IObservable<PointerEventData> OnPointerEnterAsObservable() { return pointerEnter ??= new Subject<PointerEventData>(); }
		public IObservable<PointerEventData> OnPointerExitAsObservable() { return pointerExit ??= new Subject<PointerEventData>(); }
		public IObservable<PointerEventData> OnDragAsObservable() { return drag ??= new Subject<PointerEventData>(); }
	}

	public class ObservablePointerClickTrigger : MonoBehaviour, IPointerClickHandler
	{
		Subject<PointerEventData> click;

		public void OnPointerClick(PointerEventData eventData) { click?.OnNext(eventData); }

		void OnDestroy() { click?.OnCompleted(); }

		public IObservable<PointerEventData> OnPointerClickAsObservable() { return click ??= new Subject<PointerEventData>(); }
	}

	public static class ObservableTriggerExtensions
	{
		public static IObservable<Unit> UpdateAsObservable(this Component component)
		{
			// A null component throws here, while UniRx returns an empty stream when the component
			// or its gameObject is null; the other Component overloads below, apart from
			// OnDestroyAsObservable, behave the same way.
			return GetOrAdd<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
		}

		public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this Component component)
		{
			return component.gameObject.OnCollisionEnter2DAsObservable();
		}

		public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this GameObject gameObject)
		{
			return GetOrAdd<ObservableCollision2DTrigger>(gameObject).OnCollisionEnter2DAsObservable();
		}

		public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this Component component)
		{
			return GetOrAdd<ObservableTrigger2DTrigger>(component.gameObject).OnTriggerEnter2DAsObservable();
		}

		public static IObservable<Collider2D> OnTriggerExit2DAsObservable(this Component component)
		{
			return GetOrAdd<ObservableTrigger2DTrigger>(component.gameObject).OnTriggerExit2DAsObservable();
		}

		// For an object already destroyed the stream fires at once.
		public static IObservable<Unit> OnDestroyAsObservable(this Component component)
		{
			if (component == null) return DestroyedAlready();
			return component.gameObject.OnDestroyAsObservable();
		}

		public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
		{
			if (gameObject == null) return DestroyedAlready();
			return GetOrAdd<ObservableDestroyTrigger>(gameObject).OnDestroyAsObservable();
		}

		public static IObservable<PointerEventData> OnPointerClickAsObservable(this Component component)
		{
			return GetOrAdd<ObservablePointerClickTrigger>(component.gameObject).OnPointerClickAsObservable();
		}

		internal static T GetOrAdd<T>(GameObject gameObject) where T : Component
		{
			T trigger = gameObject.GetComponent<T>();
			if (trigger == null) trigger = gameObject.AddComponent<T>();
			return trigger;
		}

		internal static IObservable<Unit> DestroyedAlready()
		{
			return Observable.Create<Unit>(o =>
			{
				o.OnNext(Unit.Default);
				o.OnCompleted();
				return Disposable.Empty;
			});
		}
	}
}
