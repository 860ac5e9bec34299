// Stand-in for UnityEngine.EventSystems.EventSystem with its mouse input module: the enabled event
// systems (current), and the pointer delivery that the example and the tests call as static hooks
// (PointerDown, PointerMove, PointerUp, Click, Raycast). Delivery follows Unity's input module:
// press, release, click, enter/exit and drag go to the handlers of the topmost object under the
// pointer, found up the hierarchy; nothing is delivered while no event system is enabled.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		static readonly PointerEventData[] pointers = new PointerEventData[2];
		static Vector2 lastPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

		// Unity's default: the pointer has to move this many pixels from the press before a drag begins.
		public int pixelDragThreshold { get; set; } = 10;

		public static EventSystem current
		{
			get
			{
				systems.RemoveAll(s => s == null);
				return systems.Count > 0 ? systems[0] : null;
			}
		}

		void OnEnable() { systems.Add(this); }
		void OnDisable() { systems.Remove(this); }

		// ---- Hooks for the example and the tests: a pointer at a screen pixel (origin bottom left) ----

		public static void PointerDown(Vector2 screenPixel, PointerEventData.InputButton button)
		{
			Input.SimulatePointer(screenPixel, (int)button, true);
			if (current == null) return;
			GameObject over = MoveTo(screenPixel);
			Press(Pointer(button), over);
			EnterAndExit(over);
		}

		public static void PointerMove(Vector2 screenPixel)
		{
			Input.SimulatePointer(screenPixel, 0, null);
			if (current == null) return;
			GameObject over = MoveTo(screenPixel);
			EnterAndExit(over);
			foreach (PointerEventData data in pointers)
				if (data != null) Drag(data);
		}

		public static void PointerUp(Vector2 screenPixel, PointerEventData.InputButton button)
		{
			Input.SimulatePointer(screenPixel, (int)button, false);
			if (current == null) return;
			GameObject over = MoveTo(screenPixel);
			Release(Pointer(button), over);
			EnterAndExit(over);
		}

		// A left click on the object: OnPointerClick to the first object up from it that handles
		// clicks (a Button then fires onClick only when interactable, active and enabled).
		// Returns whether any handler was called.
		public static bool Click(GameObject go)
		{
			if (current == null) return false;
			GameObject target = HandlerOf<IPointerClickHandler>(go);
			var data = new PointerEventData(current)
			{
				button = PointerEventData.InputButton.Left, position = lastPosition,
				pressPosition = lastPosition, eligibleForClick = true, pointerPress = target
			};
			return Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
		}

		// The topmost object under the screen pixel that takes pointer events, or null.
		public static GameObject Raycast(Vector2 screenPixel)
		{
			Vector2 world = ScreenToWorld(screenPixel);
			Hit best = null;
			foreach (Graphic g in FindObjectsOfType<Graphic>())
			{
				if (!g.raycastTarget || !g.isActiveAndEnabled || !g.ContainsWorldPoint(world)) continue;
				best = Best(best, new Hit(g.gameObject, 0, g.transform.root.position.z));
			}
			foreach (Collider2D c in FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || !HandlesAnything(c.gameObject) || !c.OverlapPoint(world)) continue;
				best = Best(best, new Hit(c.gameObject, 1, c.transform.position.z));
			}
			foreach (MonoBehaviour m in FindObjectsOfType<MonoBehaviour>())
			{
				if (!(m is IEventSystemHandler) || m is UIBehaviour || !m.isActiveAndEnabled) continue;
				GameObject go = m.gameObject;
				if (go.GetComponent<Graphic>() != null || go.GetComponent<Collider2D>() != null) continue;
				var rect = go.transform as RectTransform;
				if (rect != null && !Graphic.RectContains(rect, world)) continue;
				best = Best(best, new Hit(go, 2, 0f));
			}
			return best?.go;
		}

		// ---- The input module ----

		static PointerEventData Pointer(PointerEventData.InputButton button)
		{
			int i = (int)button;
			if (pointers[i] == null)
				pointers[i] = new PointerEventData(current) { button = button, position = lastPosition };
			return pointers[i];
		}

		// Moves every button's pointer to the pixel and returns the object now under it.
		static GameObject MoveTo(Vector2 screenPixel)
		{
			for (int i = 0; i < pointers.Length; i++)
			{
				PointerEventData data = Pointer((PointerEventData.InputButton)i);
				data.delta = screenPixel - data.position;
				data.position = screenPixel;
			}
			lastPosition = screenPixel;
			return Raycast(screenPixel);
		}

		static void Press(PointerEventData data, GameObject over)
		{
			data.eligibleForClick = true;
			data.delta = Vector2.zero;
			data.dragging = false;
			data.useDragThreshold = true;
			data.pressPosition = data.position;
			GameObject press = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(data));
			if (press == null) press = HandlerOf<IPointerClickHandler>(over);
			data.pointerPress = press;
			data.pointerDrag = HandlerOf<IDragHandler>(over);
		}

		static void Release(PointerEventData data, GameObject over)
		{
			Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
			GameObject clickHandler = HandlerOf<IPointerClickHandler>(over);
			if (data.eligibleForClick && data.pointerPress != null && data.pointerPress == clickHandler)
				Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
			data.eligibleForClick = false;
			data.pointerPress = null;
			data.dragging = false;
			data.pointerDrag = null;
		}

		static void Drag(PointerEventData data)
		{
			if (data.pointerDrag == null || !data.IsPointerMoving()) return;
			if (!data.dragging)
			{
				float threshold = current.pixelDragThreshold;
				if (data.useDragThreshold && (data.pressPosition - data.position).sqrMagnitude < threshold * threshold) return;
				data.dragging = true;
			}
			// A drag taken by another object than the pressed one ends the press without a click.
			if (data.pointerPress != data.pointerDrag)
			{
				Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
				data.eligibleForClick = false;
				data.pointerPress = null;
			}
			Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
		}

		// Exit goes to the objects left (from the old one up to the root shared with the new one),
		// enter to the objects entered, each on its own components.
		static void EnterAndExit(GameObject over)
		{
			PointerEventData data = Pointer(PointerEventData.InputButton.Left);
			if (over == null || data.pointerEnter == null)
			{
				foreach (GameObject go in data.hovered.ToArray()) Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
				data.hovered.Clear();
				if (over == null) { data.pointerEnter = null; return; }
			}
			if (data.pointerEnter == over) return;
			Transform common = CommonRoot(data.pointerEnter, over);
			if (data.pointerEnter != null)
			{
				for (Transform t = data.pointerEnter.transform; t != null && t != common; t = t.parent)
				{
					Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
					data.hovered.Remove(t.gameObject);
				}
			}
			data.pointerEnter = over;
			for (Transform t = over.transform; t != null && t != common; t = t.parent)
			{
				Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
				data.hovered.Add(t.gameObject);
			}
		}

		static Transform CommonRoot(GameObject a, GameObject b)
		{
			if (a == null || b == null) return null;
			for (Transform t = a.transform; t != null; t = t.parent)
				for (Transform u = b.transform; u != null; u = u.parent)
					if (t == u) return t;
			return null;
		}

		// ---- Finding and calling handlers (the role of Unity's ExecuteEvents) ----

		static List<T> Handlers<T>(GameObject go)
		{
			var found = new List<T>();
			if (go == null || !go.activeInHierarchy) return found;
			foreach (Component c in go.GetComponents<Component>())
				if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) found.Add(h);
			return found;
		}

		static bool Execute<T>(GameObject go, Action<T> call)
		{
			List<T> handlers = Handlers<T>(go);
			foreach (T h in handlers) Engine.Guard(() => call(h));
			return handlers.Count > 0;
		}

		static GameObject HandlerOf<T>(GameObject go)
		{
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}

		static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
		{
			GameObject target = HandlerOf<T>(go);
			Execute(target, call);
			return target;
		}

		static bool HandlesAnything(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (Handlers<IEventSystemHandler>(t.gameObject).Count > 0) return true;
			return false;
		}

		// ---- Hit-testing ----

		static Vector2 ScreenToWorld(Vector2 screenPixel)
		{
			Camera cam = Camera.main;
			if (cam != null) return cam.ScreenToWorldPoint(new Vector3(screenPixel.x, screenPixel.y, 0f));
			// Without a camera the canvases still map the screen onto the 320 x 568 design space.
			float scale = 568f / Screen.height;
			return new Vector2((screenPixel.x - Screen.width * 0.5f) * scale, (screenPixel.y - Screen.height * 0.5f) * scale);
		}

		// kind: 0 a UI graphic, 1 a collider, 2 a handler with neither (full screen, or its rect).
		sealed class Hit
		{
			public readonly GameObject go;
			public readonly int kind;
			public readonly float z;
			public readonly List<int> order;

			public Hit(GameObject go, int kind, float z)
			{
				this.go = go;
				this.kind = kind;
				this.z = z;
				order = HierarchyOrder(go);
			}
		}

		// Which hit is on top: full-screen handlers lie under everything; otherwise the nearer to the
		// camera (smaller z; a graphic counts at its root canvas's z), then a graphic over a collider,
		// then the one later in the hierarchy (a child over its parent, a later sibling, root, scene).
		static Hit Best(Hit a, Hit b)
		{
			if (a == null) return b;
			if ((a.kind == 2) != (b.kind == 2)) return a.kind == 2 ? b : a;
			if (a.kind != 2 && a.z != b.z) return a.z < b.z ? a : b;
			if (a.kind != b.kind) return a.kind < b.kind ? a : b;
			return Later(b.order, a.order) ? b : a;
		}

		static List<int> HierarchyOrder(GameObject go)
		{
			var order = new List<int>();
			for (Transform t = go.transform; t != null; t = t.parent) order.Insert(0, t.GetSiblingIndex());
			string scene = go.scene.name;
			int sceneIndex = SceneManagement.SceneManager.sceneCount;
			for (int i = 0; i < SceneManagement.SceneManager.sceneCount; i++)
				if (SceneManagement.SceneManager.GetSceneAt(i).name == scene) { sceneIndex = i; break; }
			order.Insert(0, sceneIndex);
			return order;
		}

		static bool Later(List<int> a, List<int> b)
		{
			for (int i = 0; i < a.Count && i < b.Count; i++)
				if (a[i] != b[i]) return a[i] > b[i];
			return a.Count > b.Count;
		}
	}
}
