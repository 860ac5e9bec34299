// Stand-in for the Unity player loop: it keeps the live objects, calls the scripts' lifecycle
// messages by reflection, runs coroutines, destroys at the end of the frame, and records what the
// stand-ins were asked. The example and the tests drive it with Step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> inputQueue = new List<Action>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static int Suspend;
		internal static bool InFrame;

		// Fires once a frame after every Update: tweens, timers and frame counts of the stand-ins.
		public static event Action FrameUpdate;
		public static TextWriter Out = Console.Out;
		public static readonly List<string> Reports = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static bool HasQuit { get; internal set; }

		public static void Report(string line)
		{
			Reports.Add(line);
			Out.WriteLine(line);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static bool IsLive(GameObject go) { return !go.destroyed && go.transform.root.gameObject.ownScene.loaded; }
		public static List<GameObject> LiveObjects() { return objects.Where(IsLive).ToList(); }

		// Builds a scene's contents from the builder registered for its name, then wakes them.
		public static void RegisterScene(string name, Action builder) { SceneManager.builders[name] = builder; }

		// An object kept out of every scene, as a prefab asset: no lifecycle, not found by look-ups.
		public static GameObject NewPrefab(string name, params Type[] types)
		{
			SceneData previous = SceneManager.building;
			SceneManager.building = SceneManager.assets;
			try { return new GameObject(name, types); }
			finally { SceneManager.building = previous; }
		}

		// Loads the first scene and runs its first frame.
		public static void Start(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
			Step(1f / 60f);
		}

		// Input arrives inside a frame, as the engine's event system handles it during Update.
		public static void Input(Action deliver)
		{
			inputQueue.Add(deliver);
			Step(1f / 60f);
		}

		public static void Run(float seconds, float step = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f && !HasQuit; t += step) Step(step);
		}

		public static void Step(float dt)
		{
			InFrame = true;
			Time.Advance(dt);
			SceneManager.ProcessAsyncOperations();
			List<Component> live = LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToList()).ToList();
			foreach (Component c in live)
				if (Runnable(c) && !c.started) { c.started = true; Call(c, "Start"); }
			foreach (Action deliver in inputQueue.ToList()) Guard(deliver);
			inputQueue.Clear();
			// Each frame this loop sends only Start and Update and resumes coroutines. FixedUpdate
			// and LateUpdate, which Unity also calls every frame, are never sent.
			foreach (Component c in live)
				if (Runnable(c) && c.started) Call(c, "Update");
			foreach (MonoBehaviour mb in live.OfType<MonoBehaviour>())
			{
				foreach (Coroutine co in mb.coroutines.ToList())
					if (mb && mb.gameObject.activeInHierarchy && !co.finished && !co.Waiting()) Guard(co.MoveNext);
			}
			if (FrameUpdate != null)
				foreach (Action a in FrameUpdate.GetInvocationList().Cast<Action>()) Guard(a);
			foreach (var pair in destroyQueue.ToList())
			{
				if (pair.Value > Time.time + 1e-5f) continue;
				destroyQueue.Remove(pair);
				if (pair.Key) DestroyNow(pair.Key);
			}
			SceneManager.ProcessPendingLoad();
			UnityEngine.Input.EndFrame();
			InFrame = false;
		}

		static bool Runnable(Component c) { return c && c.awoken && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy && IsLive(c.gameObject); }

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Errors.Add(e.ToString());
				Out.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
			}
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (messages.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return messages[key] = found;
		}

		internal static void Call(Component c, string name)
		{
			MethodInfo m = FindMessage(c.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return;
			object result = null;
			Guard(() => result = m.Invoke(c, null));
			if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (c && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void WakeHierarchy(GameObject go)
		{
			if (!go.activeInHierarchy || !IsLive(go)) return;
			foreach (Component c in go.components.ToList()) if (c) Wake(c);
			foreach (Transform child in go.transform.children.ToList()) WakeHierarchy(child.gameObject);
		}

		internal static void SleepHierarchy(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (c.awoken && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) SleepHierarchy(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToList()) Remove(c, active);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else go.ownScene.roots.Remove(go);
				objects.Remove(go);
			}
			else if (obj is Component comp)
			{
				Remove(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.RemoveComponent(comp);
			}
			else obj.destroyed = true;
		}

		static void Remove(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c.awoken && active && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
			if (c.awoken) Call(c, "OnDestroy");
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			c.destroyed = true;
		}

		internal static void Quit()
		{
			// Only OnApplicationQuit is sent and HasQuit is set; the objects stay alive. Unity
			// follows OnApplicationQuit with OnDisable and OnDestroy on the scene's objects as it
			// shuts down.
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.components.ToList()) Call(c, "OnApplicationQuit");
			HasQuit = true;
		}

		// Clears every scene and object, for a fresh start (the tests start each case from here).
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			inputQueue.Clear();
			Reports.Clear();
			Errors.Clear();
			HasQuit = false;
			FrameUpdate = null;
			DG.Tweening.DOTween.KillAll();
			SceneManager.Reset();
			Time.Reset();
			Screen.SetResolution(640, 1136, true);
			Resources.Reset();
		}
	}
}
