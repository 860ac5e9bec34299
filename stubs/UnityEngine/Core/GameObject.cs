// Stand-in for UnityEngine.GameObject: components (honouring [RequireComponent]), active state
// with the lifecycle calls it triggers, layer, scene membership, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Find here compares only the object's own name, so a name containing '/' never matches,
	/// unlike Unity, which treats such a name as a path through the hierarchy.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal SceneData ownScene;
		bool active = true;

		public Transform transform { get; private set; }
		public int layer { get; set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.Bind(this);
			components.Add(transform);
			ownScene = SceneManager.SceneForNewObjects;
			ownScene.roots.Add(this);
			Engine.Register(this);
			foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Scene scene { get { return new Scene(transform.root.gameObject.ownScene); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (Engine.Suspend > 0 || !Engine.IsLive(this)) return;
			if (!was && activeInHierarchy) Engine.WakeHierarchy(this);
			else if (was && !activeInHierarchy) Engine.SleepHierarchy(this);
		}
		internal void SetActiveSilently(bool value) { active = value; }

		internal void UseRectTransform()
		{
			var rect = new RectTransform();
			rect.CopyFrom(transform);
			rect.Bind(this);
			transform.ReplaceWith(rect);
			components[components.IndexOf(transform)] = rect;
			transform = rect;
		}

		internal void MoveToScene(SceneData target)
		{
			if (transform.parent != null) return;
			ownScene.roots.Remove(this);
			ownScene = target;
			target.roots.Add(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in req.types)
					if (GetComponent(t) == null) AddComponent(t);
			if (type == typeof(RectTransform))
			{
				if (!(transform is RectTransform)) UseRectTransform();
				return transform;
			}
			Component c = AddComponentRaw(type);
			if (Engine.Suspend == 0 && activeInHierarchy && Engine.IsLive(this)) Engine.Wake(c);
			return c;
		}
		internal Component AddComponentRaw(Type type)
		{
			if (type == typeof(RectTransform)) { if (!(transform is RectTransform)) UseRectTransform(); return transform; }
			var c = (Component)Activator.CreateInstance(type, true);
			c.Bind(this);
			components.Add(c);
			return c;
		}
		internal void RemoveComponent(Component c) { components.Remove(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && c).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.FirstOrDefault();
		}
		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, found);
		}

		/// <summary>
		/// A message no component receives is skipped silently here, whereas Unity's default
		/// SendMessage logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToList())
			{
				if (!c) continue;
				MethodInfo m = Engine.FindMessage(c.GetType(), methodName);
				if (m == null) continue;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.activeInHierarchy && go.name == name) return go;
			}
			return null;
		}
	}
}
