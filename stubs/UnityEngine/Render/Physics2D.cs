// Stand-in for UnityEngine's 2D physics: Collider2D, PolygonCollider2D, CircleCollider2D,
// BoxCollider2D, Rigidbody2D, Collision2D, RaycastHit2D and Physics2D. Nothing is simulated:
// colliders keep their shapes (in world space through their transforms) for point tests and
// CircleCast, AddForce changes the velocity, and contacts come from Physics2D.SimulateContact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		// Distance from a world point to the shape's edge, negative inside; closest is the edge point.
		internal abstract float Distance(Vector2 point, out Vector2 closest);

		internal Vector2 ToWorld(Vector2 local) { return transform.TransformPoint(local + offset); }

		public bool OverlapPoint(Vector2 point)
		{
			return Distance(point, out Vector2 _) <= 0f;
		}

		public Bounds bounds
		{
			get
			{
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				foreach (Vector2 p in Outline())
				{
					minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
					minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
				}
				if (minX > maxX) return new Bounds(transform.position, Vector3.zero);
				return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0));
			}
		}

		internal abstract IEnumerable<Vector2> Outline();

		// Shared by the polygon shapes: edge distance, negated when the point is inside (even-odd).
		internal static float PolygonDistance(List<Vector2[]> paths, Vector2 p, out Vector2 closest)
		{
			float best = float.MaxValue;
			bool inside = false;
			closest = p;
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
					if (d < best) { best = d; closest = q; }
				}
			}
			return inside ? -best : best;
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		Vector2[][] paths = { new Vector2[0] };

		public int pathCount
		{
			get { return paths.Length; }
			set
			{
				Array.Resize(ref paths, value);
				for (int i = 0; i < paths.Length; i++) if (paths[i] == null) paths[i] = new Vector2[0];
			}
		}
		public Vector2[] points
		{
			get { return (Vector2[])paths[0].Clone(); }
			set { paths[0] = (Vector2[])value.Clone(); }
		}
		public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }
		public void SetPath(int index, Vector2[] points)
		{
			if (index >= paths.Length) pathCount = index + 1;
			paths[index] = (Vector2[])points.Clone();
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

		internal override float Distance(Vector2 point, out Vector2 closest) { return PolygonDistance(WorldPaths(), point, out closest); }
		internal override IEnumerable<Vector2> Outline() { foreach (Vector2[] p in WorldPaths()) foreach (Vector2 v in p) yield return v; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		Vector2[] Corners()
		{
			Vector2 h = size * 0.5f;
			return new[] { ToWorld(new Vector2(-h.x, -h.y)), ToWorld(new Vector2(h.x, -h.y)), ToWorld(new Vector2(h.x, h.y)), ToWorld(new Vector2(-h.x, h.y)) };
		}

		internal override float Distance(Vector2 point, out Vector2 closest) { return PolygonDistance(new List<Vector2[]> { Corners() }, point, out closest); }
		internal override IEnumerable<Vector2> Outline() { return Corners(); }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		Vector2 Center { get { return ToWorld(Vector2.zero); } }
		float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}

		internal override float Distance(Vector2 point, out Vector2 closest)
		{
			Vector2 c = Center, d = point - c;
			float r = WorldRadius;
			closest = c + (d.magnitude > 0 ? d.normalized : Vector2.right) * r;
			return d.magnitude - r;
		}
		internal override IEnumerable<Vector2> Outline()
		{
			Vector2 c = Center;
			float r = WorldRadius;
			yield return c - new Vector2(r, r);
			yield return c + new Vector2(r, r);
		}
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass;
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public Rigidbody2D otherRigidbody { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Vector2 centroid { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		const float FarAway = 100000f;

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction) { return CircleCast(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance) { return CircleCast(origin, radius, direction, distance, DefaultRaycastLayers); }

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
					float gap = c.Distance(origin + dir * t, out Vector2 closest) - radius;
					if (gap <= 1e-4f)
					{
						if (t < bestT || t == bestT && gap < bestGap)
						{
							bestT = t;
							bestGap = gap;
							Vector2 centre = origin + dir * t;
							Vector2 away = centre - closest;
							best = new RaycastHit2D
							{
								collider = c,
								point = closest,
								normal = away.magnitude > 0 ? away.normalized : -dir,
								centroid = centre,
								distance = t,
								fraction = length > 0 ? t / length : 0f,
							};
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
		// (or OnCollisionExit2D) with a Collision2D describing the other. Objects without an enabled
		// collider, or inactive ones, take no part.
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
			string name = leave ? "OnCollisionExit2D" : "OnCollisionEnter2D";
			a.SendMessage(name, Describe(cb, ca));
			b.SendMessage(name, Describe(ca, cb));
		}

		static Collision2D Describe(Collider2D other, Collider2D self)
		{
			Rigidbody2D rOther = other.attachedRigidbody, rSelf = self.attachedRigidbody;
			Vector2 vOther = rOther != null ? rOther.velocity : Vector2.zero;
			Vector2 vSelf = rSelf != null ? rSelf.velocity : Vector2.zero;
			return new Collision2D { collider = other, otherCollider = self, rigidbody = rOther, otherRigidbody = rSelf, relativeVelocity = vOther - vSelf };
		}
	}
}
