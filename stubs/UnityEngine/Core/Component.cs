// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of a
// GameObject, enabled state and coroutines, all run by the frame loop in Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		[NonSerialized] internal bool awoken, started;
		internal void Bind(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (Engine.Suspend > 0 || !gameObject.activeInHierarchy || !Engine.IsLive(gameObject)) return;
				if (value) Engine.Wake(this); else Engine.Call(this, "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.MoveNext();
			return co;
		}
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMessage(GetType(), methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return StartCoroutine(routine);
		}
		public void StopAllCoroutines() { foreach (var co in coroutines.ToArray()) co.Stop(); }
	}

	public class YieldInstruction { }

	// A running coroutine: nested enumerators run inside it; it waits a frame on null, and while a
	// yielded object (a WWW) reports isDone false.
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		internal int lastFrame = -1;
		public bool finished { get; private set; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal void Stop() { finished = true; owner.coroutines.Remove(this); }

		internal bool Waiting()
		{
			if (lastFrame == Time.frameCount) return true;
			if (waitingFor == null) return false;
			var isDone = waitingFor.GetType().GetProperty("isDone");
			// Any yielded object without a public isDone property ends its wait on the next frame,
			// and that includes a Coroutine. Unity instead resumes only after a yielded Coroutine
			// has finished.
			return isDone != null && !(bool)isDone.GetValue(waitingFor);
		}

		internal void MoveNext()
		{
			lastFrame = Time.frameCount;
			while (!finished)
			{
				if (stack.Count == 0) { Stop(); return; }
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				waitingFor = y;
				return;
			}
		}
	}
}
