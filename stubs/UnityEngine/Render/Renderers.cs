// Stand-in for UnityEngine.Mesh, MeshFilter, Renderer, MeshRenderer, SpriteRenderer,
// LineRenderer, Material and Shader: they keep their values (with the engine's copy-on-access
// of .mesh and .material) and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];

		public Bounds bounds { get; set; }
		public int vertexCount { get { return verts.Length; } }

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
		public Vector3[] normals
		{
			get { return (Vector3[])norms.Clone(); }
			set { norms = (Vector3[])value.Clone(); }
		}

		public void Clear()
		{
			verts = new Vector3[0];
			norms = new Vector3[0];
			uvs = new Vector2[0];
			tris = new int[0];
			bounds = new Bounds(Vector3.zero, Vector3.zero);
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

		public void RecalculateNormals()
		{
			var sum = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a);
				sum[tris[i]] += n;
				sum[tris[i + 1]] += n;
				sum[tris[i + 2]] += n;
			}
			for (int i = 0; i < sum.Length; i++) sum[i] = sum[i].normalized;
			norms = sum;
		}

		internal Mesh Copy()
		{
			return new Mesh { name = name, verts = verts, norms = norms, uvs = uvs, tris = tris, bounds = bounds };
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh current;
		[NonSerialized] bool ownsMesh;

		// As in the engine, the first read of .mesh gives this filter its own copy of a shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!ownsMesh)
				{
					current = current == null ? new Mesh() : current.Copy();
					ownsMesh = true;
				}
				return current;
			}
			set { current = value; ownsMesh = true; }
		}
		public Mesh sharedMesh
		{
			get { return current; }
			set { current = value; ownsMesh = false; }
		}
	}

	public class Renderer : Component
	{
		bool on = true;
		Material current;
		[NonSerialized] bool ownsMaterial;

		public bool enabled { get { return on; } set { on = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		// As in the engine, the first read of .material gives this renderer its own copy of the
		// shared material (a default one when none is set).
		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					current = current == null ? new Material(Shader.Find("Standard")) : new Material(current);
					ownsMaterial = true;
				}
				return current;
			}
			set { current = value; ownsMaterial = true; }
		}
		public Material sharedMaterial
		{
			get { return current; }
			set { current = value; ownsMaterial = false; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] points = { Vector3.zero, new Vector3(0, 0, 1) };

		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public int positionCount
		{
			get { return points.Length; }
			set { Array.Resize(ref points, value); }
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= points.Length)
			{
				Debug.LogWarning("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			points[index] = position;
		}
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
		}
		public int GetPositions(Vector3[] positions)
		{
			int n = Math.Min(positions.Length, points.Length);
			Array.Copy(points, positions, n);
			return n;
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
			if (!known.TryGetValue(name, out Shader s))
			{
				s = new Shader { name = name };
				known[name] = s;
			}
			return s;
		}
	}
}
