// Stand-in for UnityEngine.Rect and UnityEngine.Bounds: an axis-aligned 2D rectangle and an
// axis-aligned 3D box.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		float m_X, m_Y, m_Width, m_Height;

		public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

		/// <summary>
		/// These are read-only in this stub, unlike Unity's Rect, where x, y, width, height and the
		/// min and max edges can also be set.
		/// </summary>
		public float x { get => m_X; }
		public float y { get => m_Y; }
		public float width { get => m_Width; }
		public float height { get => m_Height; }

		public Vector2 position { get => new Vector2(m_X, m_Y); }
		public Vector2 size { get => new Vector2(m_Width, m_Height); }

		public float xMin { get => m_X; }
		public float yMin { get => m_Y; }
		public float xMax { get => m_X + m_Width; }
		public float yMax { get => m_Y + m_Height; }

		public static bool operator ==(Rect a, Rect b) => a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
		public static bool operator !=(Rect a, Rect b) => !(a == b);

		public bool Equals(Rect other) => this == other;
		public override bool Equals(object other) => other is Rect r && this == r;
		public override int GetHashCode() => m_X.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_Y.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
		public override string ToString() =>
			string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_Width, m_Height);
	}

	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		/// <summary>
		/// Read-only here, unlike Unity's Bounds, which lets center and extents be set.
		/// </summary>
		public Vector3 center { get => m_Center; }
		public Vector3 extents { get => m_Extents; }

		public bool Equals(Bounds other) => m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents);
		public override bool Equals(object other) => other is Bounds b && Equals(b);
		public override int GetHashCode() => m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
		public override string ToString() => string.Format("Center: {0}, Extents: {1}", m_Center, m_Extents);
	}
}
