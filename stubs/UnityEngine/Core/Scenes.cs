// Stand-in for UnityEngine.SceneManagement: loaded scenes, single and additive loads, unloads and
// the active scene. A scene's contents come from the builder the example registers for its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public sealed class SceneData
	{
		public readonly string name;
		internal readonly List<GameObject> roots = new List<GameObject>();
		internal bool loaded;
		internal SceneData(string name, bool loaded) { this.name = name; this.loaded = loaded; }
	}

	public struct Scene
	{
		readonly SceneData data;
		internal Scene(SceneData data) { this.data = data; }
		public string name { get { return data?.name; } }
		public GameObject[] GetRootGameObjects() { return data.roots.Where(go => go).ToArray(); }
		internal SceneData Data { get { return data; } }
	}

	public enum LoadSceneMode { Additive = 1 }

	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<SceneData> loaded = new List<SceneData>();
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		static SceneData active;
		static string pendingLoad;
		internal static SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad", true);
		internal static readonly SceneData assets = new SceneData("", false);
		internal static SceneData building;

		internal static SceneData SceneForNewObjects
		{
			get
			{
				if (building != null) return building;
				if (active == null) { active = new SceneData("Untitled", true); loaded.Add(active); }
				return active;
			}
		}

		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
		public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }
		public static Scene GetActiveScene() { return new Scene(active); }

		public static void LoadScene(string sceneName)
		{
			if (Engine.InFrame) pendingLoad = sceneName;
			else Load(sceneName, true);
		}

		/// <summary>
		/// The mode is ignored and the scene is always loaded additively, unlike Unity, where a
		/// Single load unloads the other scenes.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation { sceneName = sceneName };
			operations.Add(op);
			return op;
		}

		/// <summary>
		/// The scene is torn down at once and a finished operation is returned, whereas Unity
		/// unloads over later frames.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			SceneData scene = loaded.FirstOrDefault(s => s.name == sceneName);
			if (scene != null) Unload(scene);
			return new AsyncOperation { progress = 1f };
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene) { go.MoveToScene(scene.Data); }

		internal static void ProcessAsyncOperations()
		{
			foreach (AsyncOperation op in operations.ToList())
			{
				if (!op.allowSceneActivation) { op.progress = Mathf.Min(0.9f, op.progress + 0.45f); continue; }
				operations.Remove(op);
				Load(op.sceneName, false);
				op.progress = 1f;
			}
		}

		internal static void ProcessPendingLoad()
		{
			if (pendingLoad == null) return;
			string name = pendingLoad;
			pendingLoad = null;
			Load(name, true);
		}

		static void Load(string sceneName, bool single)
		{
			if (!builders.TryGetValue(sceneName, out Action builder)) throw new ArgumentException("Scene '" + sceneName + "' has no builder");
			if (single) foreach (SceneData s in loaded.ToList()) Unload(s);
			var scene = new SceneData(sceneName, true);
			loaded.Add(scene);
			if (single || active == null) active = scene;
			building = scene;
			Engine.Suspend++;
			try { builder(); }
			finally { Engine.Suspend--; building = null; }
			foreach (GameObject root in scene.roots.ToList()) Engine.WakeHierarchy(root);
		}

		static void Unload(SceneData scene)
		{
			foreach (GameObject root in scene.roots.ToList()) Engine.DestroyNow(root);
			scene.loaded = false;
			loaded.Remove(scene);
			if (active == scene) active = loaded.FirstOrDefault();
		}

		internal static void Reset()
		{
			foreach (SceneData s in loaded.ToList()) Unload(s);
			foreach (GameObject root in dontDestroyScene.roots.ToList()) Engine.DestroyNow(root);
			operations.Clear();
			pendingLoad = null;
			active = null;
		}
	}
}
