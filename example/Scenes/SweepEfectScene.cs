using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The wipe between scenes, loaded beside them: the "Sweeper" that TransitionManager finds by
	// name, waiting off screen to the right (x 480, 480 wide) as Sweeper.PlayAnimation expects.
	// It brings a camera but no event system: the target scene brings that.
	static void SweepEfectScene()
	{
		int layer = LayerDefine.SweeperScene;
		var camera = new GameObject("SweeperCamera").AddComponent<Camera>();
		camera.cullingMask = 1 << layer;
		camera.clearFlags = CameraClearFlags.Depth;
		camera.depth = 10f;
		camera.transform.position = new Vector3(0f, 0f, -500f);
		camera.gameObject.layer = layer;

		RectTransform canvas = Canvas("SweeperCanvas", layer);
		RawImage rawImage = Widget<RawImage>("Sweeper", canvas, 480f, 0f, 480f, 568f);
		rawImage.raycastTarget = false;
		Wiring.Add<Sweeper>(rawImage.gameObject, "rawImage", rawImage, "rectTransform", rawImage.rectTransform, "duration", 0.5f);
		OnLayer(canvas, layer);
	}
}
