// Stand-in for DOTween (DG.Tweening): a small tween engine with tweeners, sequences, eases, loops,
// delays and callbacks. Tweens play by themselves (autoplay) and advance once a frame, after every
// Update, by Time.deltaTime through Engine.FrameUpdate. A tween captures its start value when it
// starts (after its delay, or when its sequence reaches it). As in DOTween's safe mode, a tween
// whose target was destroyed is killed quietly, and an error inside a callback is logged as a
// warning while the tween goes on.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad, InOutCubic, OutQuart, OutExpo, OutBounce, InOutElastic }

	public enum RotateMode { Fast, WorldAxisAdd, LocalAxisAdd }

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsedDelay, position;
		internal int loops = 1, completedLoops;
		internal bool started, isComplete, killed;
		internal Sequence parent;
		internal TweenCallback onStart, onUpdate, onComplete;

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

		// Captures the start values (tweeners) when the tween first plays.
		internal virtual void Startup() { }
		// Shows the state at time t inside the current loop.
		internal abstract void Seek(float t);
		// Called when a new loop begins (Restart loops).
		internal virtual void LoopRestarted() { }
		// Puts the start values back (used when an enclosing sequence restarts a loop).
		internal abstract void ApplyStart();

		bool TargetGone() { return target is UnityEngine.Object o && o == null; }

		internal static void Call(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e.Message); }
		}

		// Goes forward to the given time on the whole timeline (all loops, no delay).
		internal void GotoFull(float to)
		{
			if (killed || isComplete) return;
			if (TargetGone()) { Kill(); return; }
			if (!started)
			{
				started = true;
				Startup();
				if (killed) return;
				Call(onStart);
				if (killed) return;
			}
			float full = FullDuration;
			if (to > full) to = full;
			while (duration > 0 && (loops < 0 || completedLoops + 1 < loops) && to >= (completedLoops + 1) * duration)
			{
				Seek(duration);
				completedLoops++;
				if (killed) return;
				LoopRestarted();
				if (killed) return;
			}
			position = to;
			Seek(Math.Min(Math.Max(to - completedLoops * duration, 0f), duration));
			if (killed) return;
			Call(onUpdate);
			if (killed || isComplete) return;
			if (loops >= 0 && to >= full)
			{
				isComplete = true;
				Call(onComplete);
			}
		}

		// A sequence restarting its loop sends its nested tweens back to their start.
		internal void RewindForParent()
		{
			if (!started || killed) return;
			ApplyStart();
			completedLoops = 0;
			position = 0;
			isComplete = false;
		}

		// The frame step of a tween that is not inside a sequence.
		internal void Advance(float dt)
		{
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
			}
			GotoFull(position + dt);
			if (isComplete) Kill();
		}

		// Jumps to the end and fires OnComplete; sequence callbacks on the way are skipped. No effect
		// on infinite loops or on tweens nested in a sequence.
		public void Complete()
		{
			if (killed || parent != null || loops < 0) return;
			bool previous = DOTween.suppressCallbacks;
			DOTween.suppressCallbacks = true;
			try { GotoFull(FullDuration); }
			finally { DOTween.suppressCallbacks = previous; }
			Kill();
		}

		public virtual void Kill()
		{
			killed = true;
		}
	}

	public class Tweener : Tween
	{
		internal Ease ease = Ease.OutQuad;
		readonly Action capture;
		readonly Action<float> apply;

		internal Tweener(object target, float duration, Action capture, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.capture = capture;
			this.apply = apply;
		}

		internal override void Startup() { Safely(capture); }
		internal override void Seek(float t)
		{
			float p = duration > 0 ? EaseCurve.Evaluate(ease, t / duration) : 1f;
			Safely(() => apply(p));
		}
		internal override void ApplyStart() { Safely(() => apply(0f)); }

		// Safe mode: an error while reading or writing the target kills the tween.
		void Safely(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("DOTween: a tween was killed after an error on its target: " + e.Message);
				Kill();
			}
		}
	}

	public sealed class Sequence : Tween
	{
		class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> items = new List<Item>();
		float lastInsert;

		internal Sequence() { }

		// Keeps items ordered by start time, in insertion order for equal times.
		void Add(Item item)
		{
			int i = items.Count;
			while (i > 0 && items[i - 1].at > item.at) i--;
			items.Insert(i, item);
			duration = Math.Max(duration, item.at + (item.tween != null ? item.tween.FullDuration : 0f));
		}

		public Sequence Append(Tween t) { return Insert(duration, t); }
		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		// A nested tween's delay moves its place; infinite loops become a single loop.
		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.Adopt(t);
			t.parent = this;
			atPosition += t.delay;
			t.delay = 0;
			if (t.loops < 0) t.loops = 1;
			lastInsert = atPosition;
			Add(new Item { at = atPosition, tween = t });
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			Add(new Item { at = atPosition, callback = callback });
			return this;
		}

		internal override void Seek(float t)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Item item = items[i];
				if (t < item.at) break;
				if (item.tween != null) item.tween.GotoFull(t - item.at);
				else if (!item.fired)
				{
					item.fired = true;
					if (!DOTween.suppressCallbacks) Call(item.callback);
				}
				if (killed) return;
			}
		}

		internal override void LoopRestarted() { ApplyStart(); }

		internal override void ApplyStart()
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i].tween != null) items[i].tween.RewindForParent();
				else items[i].fired = false;
			}
		}

		public override void Kill()
		{
			base.Kill();
			foreach (Item item in items)
				if (item.tween != null) item.tween.Kill();
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> active = new List<Tween>();
		static bool hooked;
		internal static bool suppressCallbacks;

		// A new tween plays by itself from the next frame step.
		internal static T Launch<T>(T t) where T : Tween
		{
			if (!hooked)
			{
				hooked = true;
				Engine.FrameUpdate += Update;
			}
			active.Add(t);
			return t;
		}

		// A tween added to a sequence is played by the sequence only.
		internal static void Adopt(Tween t) { active.Remove(t); }

		internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			T start = default(T);
			return Launch(new Tweener(target, duration, () => start = get(), p => set(lerp(start, endValue, p))));
		}

		internal static float Lerp(float a, float b, float p) { return a + (b - a) * p; }
		internal static Vector2 Lerp(Vector2 a, Vector2 b, float p) { return new Vector2(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p)); }
		internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p)); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Make(null, () => getter(), v => setter(v), endValue, duration, Lerp);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Make(null, () => getter(), v => setter(v), endValue, duration, Lerp);
		}

		public static Sequence Sequence() { return Launch(new Sequence()); }

		// Completes (shortcut DOComplete) or kills (shortcut DOKill) the playing tweens of a target;
		// returns how many. Completing passes over infinite loops, killing stops them too.
		internal static int EndTarget(object target, bool kill)
		{
			int count = 0;
			foreach (Tween t in active.ToArray())
			{
				if (t.killed || (!kill && t.loops < 0) || !ReferenceEquals(t.target, target)) continue;
				if (kill) t.Kill();
				else t.Complete();
				count++;
			}
			return count;
		}

		// Kills every tween; tests call it to start from a clean state.
		public static int KillAll()
		{
			int count = 0;
			foreach (Tween t in active.ToArray())
			{
				if (t.killed) continue;
				t.Kill();
				count++;
			}
			active.Clear();
			Engine.FrameUpdate -= Update;
			hooked = false;
			return count;
		}

		// Every playing tween moves on by this frame's time.
		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in active.ToArray())
				if (!t.killed) t.Advance(dt);
			active.RemoveAll(t => t.killed);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tweener { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { if (!t.started) t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		// Tweens play by themselves and are never paused here, so Play only hands the tween back.
		public static T Play<T>(this T t) where T : Tween { return t; }
	}

	static class EaseCurve
	{
		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
				case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
				case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutElastic: return InOutElastic(t);
			}
			return t;
		}

		static float OutBounce(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1f / d) return k * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}

		static float InOutElastic(float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			double w = 2 * Math.PI / 4.5;
			double s = Math.Sin((20 * t - 11.125) * w);
			if (t < 0.5f) return (float)(-Math.Pow(2, 20 * t - 10) * s / 2);
			return (float)(Math.Pow(2, -20 * t + 10) * s / 2 + 1);
		}
	}
}
