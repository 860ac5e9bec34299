// Stand-in for UnityEngine.Transform and RectTransform: a parent/child hierarchy with local
// position, rotation and scale, world values derived through the parents, and a RectTransform
// whose anchored position is measured from its anchors inside the parent's rect.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		protected Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		internal virtual void CopyFrom(Transform other)
		{
			localPos = other.localPos;
			localRot = other.localRot;
			scale = other.scale;
		}

		// Puts a replacement transform (a RectTransform) into this one's place in the hierarchy.
		internal void ReplaceWith(Transform other)
		{
			other.parentTransform = parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
			foreach (Transform child in children) { child.parentTransform = other; other.children.Add(child); }
			children.Clear();
		}

		// Attaches under a parent keeping the local values, as Instantiate and SetParent(p, false) do.
		internal void AttachTo(Transform newParent)
		{
			GameObject go = gameObject;
			SceneManagement.SceneData scene = root.gameObject.ownScene;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else scene.roots.Remove(go);
			parentTransform = newParent;
			go.ownScene = scene;
			if (newParent != null) newParent.children.Add(this);
			else scene.roots.Add(go);
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 lossy = lossyScale;
			AttachTo(newParent);
			if (!worldPositionStays) return;
			rotation = rot;
			Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
			localScale = new Vector3(Div(lossy.x, parentScale.x), Div(lossy.y, parentScale.y), Div(lossy.z, parentScale.z));
			position = pos;
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int GetSiblingIndex() { return parentTransform == null ? gameObject.ownScene.roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this); }
		public Transform Find(string childName)
		{
			Transform t = this;
			foreach (string part in childName.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public virtual Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		/// <summary>
		/// Read-only here, unlike Unity, whose eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }

		public Vector3 TransformPoint(Vector3 local) { return position + rotation * Vector3.Scale(lossyScale, local); }
		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 s = lossyScale;
			Vector3 p = Quaternion.Inverse(rotation) * (world - position);
			return new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
		}

		public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }
	}

	public sealed class RectTransform : Transform
	{
		Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), pivotPoint = new Vector2(0.5f, 0.5f);
		Vector2 size = new Vector2(100f, 100f);

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform r) { min = r.min; max = r.max; pivotPoint = r.pivotPoint; size = r.size; }
		}

		// A root RectTransform is a canvas filling the design space: its rect is the design size.
		Rect ParentRect
		{
			get
			{
				var p = parent as RectTransform;
				// A root RectTransform's parent rect is fixed at 320 by 568 around the origin,
				// whatever Screen.width and Screen.height are set to, unlike Unity, which sizes a
				// root canvas from the screen.
				return p != null ? p.rect : new Rect(-160f, -284f, 320f, 568f);
			}
		}
		Vector2 AnchorReference
		{
			get
			{
				Rect r = ParentRect;
				Vector2 a = new Vector2(Mathf.Lerp(min.x, max.x, pivotPoint.x), Mathf.Lerp(min.y, max.y, pivotPoint.y));
				return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y);
			}
		}

		public Vector2 anchorMin { get { return min; } set { min = value; } }
		public Vector2 anchorMax { get { return max; } set { max = value; } }
		public Vector2 pivot { get { return pivotPoint; } set { pivotPoint = value; } }
		public Vector2 sizeDelta { get { return size; } set { size = value; } }
		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPos - AnchorReference; }
			set { localPos = new Vector3(value.x + AnchorReference.x, value.y + AnchorReference.y, localPos.z); }
		}
		public Rect rect
		{
			get
			{
				Rect p = ParentRect;
				float w = p.width * (max.x - min.x) + size.x, h = p.height * (max.y - min.y) + size.y;
				return new Rect(-pivotPoint.x * w, -pivotPoint.y * h, w, h);
			}
		}
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
		}
	}
}
