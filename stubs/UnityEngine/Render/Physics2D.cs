// Stand-in for UnityEngine's 2D physics: Collider2D, PolygonCollider2D, CircleCollider2D,
// BoxCollider2D, Rigidbody2D, Collision2D, RaycastHit2D and Physics2D. Nothing is simulated:
// colliders keep their shapes (in world space through their transforms) for point tests and
// CircleCast, AddForce changes the velocity, and contacts come from Physics2D.SimulateContact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Impulse = 1 }

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		// Distance from a world point to the shape's edge, negative inside.
		internal abstract float Distance(Vector2 point);

		internal Vector2 ToWorld(Vector2 local) { return transform.TransformPoint(local + offset); }

		public bool OverlapPoint(Vector2 point)
		{
			return Distance(point) <= 0f;
		}

		// Shared by the polygon shapes: edge distance, negated when the point is inside (even-odd).
		internal static float PolygonDistance(List<Vector2[]> paths, Vector2 p)
		{
			float best = float.MaxValue;
			bool inside = false;
			foreach (Vector2[] path in paths)
			{
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
				{
					Vector2 a = path[j], b = path[i];
					if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
					Vector2 ab = b - a;
					float len = Vector2.Dot(ab, ab);
					float t = len > 0 ? Math.Clamp(Vector2.Dot(p - a, ab) / len, 0f, 1f) : 0f;
					Vector2 q = a + ab * t;
					float d = Vector2.Distance(p, q);
					if (d < best) best = d;
				}
			}
			return inside ? -best : best;
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		Vector2[][] paths = { new Vector2[0] };

		public Vector2[] points
		{
			get { return (Vector2[])paths[0].Clone(); }
			set { paths[0] = (Vector2[])value.Clone(); }
		}

		List<Vector2[]> WorldPaths()
		{
			var world = new List<Vector2[]>();
			foreach (Vector2[] path in paths)
			{
				var w = new Vector2[path.Length];
				for (int i = 0; i < path.Length; i++) w[i] = ToWorld(path[i]);
				world.Add(w);
			}
			return world;
		}

		internal override float Distance(Vector2 point) { return PolygonDistance(WorldPaths(), point); }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		Vector2[] Corners()
		{
			Vector2 h = size * 0.5f;
			return new[] { ToWorld(new Vector2(-h.x, -h.y)), ToWorld(new Vector2(h.x, -h.y)), ToWorld(new Vector2(h.x, h.y)), ToWorld(new Vector2(-h.x, h.y)) };
		}

		internal override float Distance(Vector2 point) { return PolygonDistance(new List<Vector2[]> { Corners() }, point); }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		Vector2 Center { get { return ToWorld(Vector2.zero); } }
		float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}

		internal override float Distance(Vector2 point)
		{
			Vector2 c = Center, d = point - c;
			float r = WorldRadius;
			return d.magnitude - r;
		}
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += force / mass;
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		const float FarAway = 100000f;

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction) { return CircleCast(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers); }

		// The circle is swept from origin along direction; the first enabled collider it touches is
		// reported (those already touching at the origin first, the deepest of them first).
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.magnitude > 0 ? direction.normalized : Vector2.zero;
			float length = dir == Vector2.zero ? 0f : Math.Min(distance, FarAway);
			var best = new RaycastHit2D();
			float bestT = float.MaxValue, bestGap = float.MaxValue;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = 0f;
				for (int step = 0; step < 1000 && t <= length; step++)
				{
					float gap = c.Distance(origin + dir * t) - radius;
					if (gap <= 1e-4f)
					{
						if (t < bestT || t == bestT && gap < bestGap)
						{
							bestT = t;
							bestGap = gap;
							best = new RaycastHit2D { collider = c };
						}
						break;
					}
					if (length == 0f) break;
					t += gap;
				}
			}
			return best;
		}

		// Stand-in hook for the physics the engine would run: a contact between a and b begins (or,
		// with leave, ends). Where either collider is a trigger both objects get OnTriggerEnter2D and
		// OnTriggerStay2D (or OnTriggerExit2D) with the other's collider; otherwise OnCollisionEnter2D
		// with a Collision2D describing the other (the end of a collision calls nothing). Objects
		// without an enabled collider, or inactive ones, take no part.
		public static void SimulateContact(GameObject a, GameObject b, bool leave)
		{
			if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy) return;
			var ca = a.GetComponent<Collider2D>();
			var cb = b.GetComponent<Collider2D>();
			if (ca == null || cb == null || !ca.enabled || !cb.enabled) return;
			if (ca.isTrigger || cb.isTrigger)
			{
				string message = leave ? "OnTriggerExit2D" : "OnTriggerEnter2D";
				a.SendMessage(message, cb);
				b.SendMessage(message, ca);
				if (!leave)
				{
					if (a) a.SendMessage("OnTriggerStay2D", cb);
					if (b) b.SendMessage("OnTriggerStay2D", ca);
				}
				return;
			}
			if (leave) return;
			a.SendMessage("OnCollisionEnter2D", Describe(cb));
			b.SendMessage("OnCollisionEnter2D", Describe(ca));
		}

		static Collision2D Describe(Collider2D other)
		{
			return new Collision2D { collider = other };
		}
	}
}
