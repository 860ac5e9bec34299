// Stand-in for UnityEngine.Camera: keeps its settings, maps screen pixels to world points
// (an orthographic camera showing the 320 x 568 design space, so on the 640 x 1136
// screen one world unit is two pixels), and Render clears its target texture to its background.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 284f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(49 / 255f, 77 / 255f, 121 / 255f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera named "Main Camera", else the first one.
		public static Camera main
		{
			get
			{
				Camera[] all = FindObjectsOfType<Camera>();
				return all.FirstOrDefault(c => c.name == "Main Camera") ?? all.FirstOrDefault();
			}
		}

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}

		public float aspect
		{
			get { return pixelRect.width / pixelRect.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect px = pixelRect;
			float vx = (position.x - px.x) / px.width * 2f - 1f;
			float vy = (position.y - px.y) / px.height * 2f - 1f;
			float half = orthographicSize;
			var local = new Vector3(vx * half * aspect, vy * half, position.z);
			return transform.position + transform.rotation * local;
		}

		// Nothing is drawn: rendering into a target texture only clears it as the clear flags say.
		public void Render()
		{
			if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
				targetTexture.Clear(backgroundColor);
		}
	}
}
