// Stand-in for UnityEngine.UI's graphics (Graphic, MaskableGraphic, Image, RawImage, Text) and
// for UnityEngine's CanvasGroup, TextGenerator and TextGenerationSettings. Nothing is drawn: the
// components keep their values, a graphic tells whether a world point lies in its rect (for the
// event system's hit test), and text is measured roughly by its characters.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		internal bool ContainsWorldPoint(Vector2 point) { return RectContains(rectTransform, point); }

		// Whether the point lies inside the rect's world corners, seen along the camera's z axis.
		internal static bool RectContains(RectTransform rect, Vector2 point)
		{
			if (rect == null) return false;
			var corners = new Vector3[4];
			rect.GetWorldCorners(corners);
			float area = Cross(corners[2] - corners[0], corners[3] - corners[1]);
			if (Mathf.Abs(area) < 1e-6f) return false;
			bool positive = false, negative = false;
			for (int i = 0; i < 4; i++)
			{
				Vector2 a = corners[i], b = corners[(i + 1) % 4];
				float side = Cross(b - a, point - a);
				if (side > 0f) positive = true;
				if (side < 0f) negative = true;
			}
			return !(positive && negative);
		}

		static float Cross(Vector2 u, Vector2 v) { return u.x * v.y - u.y * v.x; }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		[SerializeField] float m_LineSpacing = 1f;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public float lineSpacing { get { return m_LineSpacing; } }

		// Screen pixels per canvas unit: the 1136-pixel-high screen shows the 568-unit-high design space.
		public float pixelsPerUnit { get { return Screen.height / 568f; } }

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings
			{
				fontSize = fontSize,
				lineSpacing = lineSpacing,
				scaleFactor = pixelsPerUnit,
			};
		}
	}
}

namespace UnityEngine
{
	public struct TextGenerationSettings
	{
		public int fontSize;
		public float lineSpacing;
		public float scaleFactor;
	}

	// Measures text in pixels without a font: a full-width (CJK) character is one font size wide,
	// any other half of it, and a line is one font size times the line spacing high.
	public class TextGenerator
	{
		public float GetPreferredWidth(string str, TextGenerationSettings settings)
		{
			float widest = 0f;
			foreach (string line in Lines(str))
			{
				float width = 0f;
				foreach (char c in line) width += IsFullWidth(c) ? 1f : 0.5f;
				widest = Mathf.Max(widest, width);
			}
			return widest * settings.fontSize * settings.scaleFactor;
		}

		public float GetPreferredHeight(string str, TextGenerationSettings settings)
		{
			return Lines(str).Length * settings.fontSize * settings.lineSpacing * settings.scaleFactor;
		}

		static string[] Lines(string str) { return (str ?? "").Split('\n'); }

		static bool IsFullWidth(char c) { return c >= '\u2E80' && !(c >= '\uFF61' && c <= '\uFFDC'); }
	}

	// The alpha of a group of UI objects.
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;

		public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
	}
}
