// What a scene file holds, made in code: objects with their components, and the serialized fields
// of the scripts wired by name through reflection. A field that the builder does not hand a value
// gets what its type asks for: the object's own component of that type, else a child object named
// after the field; a component field named "...Prefab" gets a prefab object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Wiring
{
	static readonly BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// A scene object (or a child of parent) carrying a component of type T, with its fields wired.
	public static T Make<T>(string name, Transform parent = null, params object[] values) where T : Component
	{
		var go = new GameObject(name, IsUI(typeof(T)) ? new[] { typeof(RectTransform) } : new Type[0]);
		if (parent != null) go.transform.SetParent(parent, false);
		return Add<T>(go, values);
	}

	// A prefab: kept out of the scene until a script instantiates it.
	public static T Prefab<T>(string name, params object[] values) where T : Component
	{
		GameObject go = Engine.NewPrefab(name, IsUI(typeof(T)) ? new[] { typeof(RectTransform) } : new Type[0]);
		return Add<T>(go, values);
	}

	public static T Add<T>(GameObject go, params object[] values) where T : Component
	{
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		Wire(c, values);
		return c;
	}

	// values: field name, value, field name, value...; every other serialized field is filled by type.
	public static void Wire(Component c, params object[] values)
	{
		var given = new Dictionary<string, object>();
		for (int i = 0; i + 1 < values.Length; i += 2) given[(string)values[i]] = values[i + 1];
		foreach (FieldInfo f in SerializedFields(c.GetType()))
		{
			if (given.TryGetValue(f.Name, out object value)) { f.SetValue(c, value); continue; }
			if (f.GetValue(c) is UnityEngine.Object o && o) continue;
			object made = MakeFor(c, f);
			if (made != null) f.SetValue(c, made);
		}
	}

	static IEnumerable<FieldInfo> SerializedFields(Type type)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsStatic) yield return f;
	}

	static object MakeFor(Component owner, FieldInfo f)
	{
		Type type = f.FieldType;
		if (type == typeof(GameObject))
			return f.Name.EndsWith("Prefab") ? Engine.NewPrefab(f.Name) : Child(owner, f.Name, false);
		if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract && type != typeof(Component)) return null;
		if (f.Name.EndsWith("Prefab"))
		{
			GameObject prefab = Engine.NewPrefab(f.Name, IsUI(type) ? new[] { typeof(RectTransform) } : new Type[0]);
			return Complete(prefab.AddComponent(type));
		}
		Component own = owner.GetComponent(type);
		if (own != null && type != typeof(Transform)) return own;
		GameObject child = Child(owner, f.Name, IsUI(type) || owner.transform is RectTransform);
		if (type == typeof(Transform) || type == typeof(RectTransform)) return child.transform;
		return Complete(child.GetComponent(type) ?? child.AddComponent(type));
	}

	static GameObject Child(Component owner, string name, bool ui)
	{
		var go = new GameObject(name, ui ? new[] { typeof(RectTransform) } : new Type[0]);
		go.transform.SetParent(owner.transform, false);
		go.layer = owner.gameObject.layer;
		return go;
	}

	// The project's own scripts made by type get their own fields wired in turn.
	static Component Complete(Component c)
	{
		if (c.GetType().Assembly == typeof(BaseSceneManager).Assembly && c.GetType().Namespace == null) Wire(c);
		return c;
	}

	static bool IsUI(Type t)
	{
		return t == typeof(RectTransform) || (t.Namespace ?? "").StartsWith("UnityEngine.UI") || (t.Namespace ?? "").StartsWith("UnityEngine.EventSystems")
			|| t.Name.EndsWith("Canvas") || t.Name.EndsWith("View") || t.Name.EndsWith("Dialog");
	}
}
