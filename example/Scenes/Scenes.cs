// The project's settings (layers, version, native classes, shared prefabs) and the scene
// builders, registered with the engine stand-in by scene name. Each builder makes what the scene
// file would hold; the scene's scripts do the rest.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Register()
	{
		foreach (FieldInfo f in typeof(LayerDefine).GetFields())
			if (!f.Name.StartsWith("Mask_")) LayerMask.Define((int)f.GetValue(null), f.Name);
		Application.version = ProjectDefine.BUNDLE_VERSION;
		NativePlugins.RegisterJavaClasses();
		Resources.Register("Prefabs/ScreenMask", Engine.NewPrefab("ScreenMask", typeof(SpriteRenderer)));
		// Blank clips stand in for the sound art.
		foreach (SoundPlayer.AudioType type in System.Enum.GetValues(typeof(SoundPlayer.AudioType)))
			Resources.Register("Sound/" + type, new AudioClip { name = type.ToString() });
		Engine.RegisterScene("StartScene", StartScene);
		Engine.RegisterScene("StageSelectScene", StageSelectScene);
		Engine.RegisterScene("MenuScene", MenuScene);
		Engine.RegisterScene("WebViewScene", WebViewScene);
		Engine.RegisterScene("SweepEfectScene", SweepEfectScene);
		Engine.RegisterScene("PlayScene", PlayScene);
		Engine.RegisterScene("PlayResultScene", PlayResultScene);
		Engine.RegisterScene("EditScene", EditScene);
	}

	// What every scene has: its camera, drawing the scene's layer and fitted to the design aspect,
	// and an event system.
	static void Common(int layer)
	{
		var camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.cullingMask = 1 << layer;
		camera.gameObject.layer = layer;
		camera.transform.position = new Vector3(0, 0, -500f);
		camera.gameObject.AddComponent<AspectFitableCamera>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
	}

	// A root canvas filling the design space, on the scene's layer.
	static RectTransform Canvas(string name, int layer)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.layer = layer;
		((RectTransform)go.transform).sizeDelta = new Vector2(320f, 568f);
		return (RectTransform)go.transform;
	}

	// Stretches a UI object over its parent, as a full-screen trigger or background.
	static T Fill<T>(T c) where T : Component
	{
		var rect = (RectTransform)c.transform;
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		rect.sizeDelta = Vector2.zero;
		return c;
	}
}
