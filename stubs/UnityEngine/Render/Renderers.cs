// Stand-in for UnityEngine.Mesh, MeshFilter, Renderer, MeshRenderer, SpriteRenderer,
// LineRenderer, Material and Shader: they keep their values (with the engine's copy-on-access
// of .material) and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];

		public Bounds bounds { get; set; }

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); }
		}
		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set { tris = (int[])value.Clone(); RecalculateBounds(); }
		}
		public Vector2[] uv
		{
			get { return (Vector2[])uvs.Clone(); }
			set { uvs = (Vector2[])value.Clone(); }
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Renderer : Component
	{
		bool on = true;
		Material current;
		[NonSerialized] bool ownsMaterial;

		public bool enabled { get { return on; } set { on = value; } }

		// As in the engine, the first read of .material gives this renderer its own copy of the
		// shared material (a default one when none is set).
		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					// The copy keeps the shared material's name unchanged, whereas Unity appends "
					// (Instance)" to the name of a renderer's own material.
					current = current == null ? new Material(Shader.Find("Standard")) : new Material(current);
					ownsMaterial = true;
				}
				return current;
			}
			set { current = value; ownsMaterial = true; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] points = { Vector3.zero, new Vector3(0, 0, 1) };

		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		public int positionCount
		{
			get { return points.Length; }
			set { Array.Resize(ref points, value); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= points.Length)
			{
				Debug.LogWarning("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			points[index] = position;
		}
		public void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			// Any name yields a shader, made and cached on its first request, whereas Unity's
			// Shader.Find returns null for a shader it cannot find.
			if (!known.TryGetValue(name, out Shader s))
			{
				s = new Shader { name = name };
				known[name] = s;
			}
			return s;
		}
	}
}
