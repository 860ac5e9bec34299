// Runs the game the way the engine would, one typed command at a time: frames, pointer, clicks,
// keys, text, dialog answers and contacts. The tests send their input through it too.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps no per-instance state: Boot and Execute only call the engine, and every helper below is
/// static, so one Player can replay any number of scripts.
/// </summary>
public class Player
{
	/// <summary>
	/// Every simulated frame advances by this step, 1/60 s; "wait" runs frames at it, and "key"
	/// advances exactly one.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	// Registers the scenes and the project's settings, then loads the first scene.
	public void Boot(string scene)
	{
		Engine.Reset();
		// Scene builders must be registered before Start looks the scene up by name.
		Scenes.Register();
		Engine.Start(scene);
	}

	public void Execute(string line)
	{
		// Splits on single spaces and drops empty entries, so "press  10 20" gives
		// ["press","10","20"]; blank lines and lines starting with # are skipped. Missing words
		// throw when indexed, which Program catches and prints.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
			// "wait 30" runs 30 frames; the count is parsed as a float with the invariant culture,
			// so "1.5" reads the same on any locale.
			case "wait": Engine.Run(Number(w[1]), FrameTime); break;
			// "press 10 20 right" uses the right button; any other or missing fourth word means
			// left.
			case "press": Pointer(w, p => EventSystem.PointerDown(p, Button(w))); break;
			case "move": Pointer(w, p => EventSystem.PointerMove(p)); break;
			case "release": Pointer(w, p => EventSystem.PointerUp(p, Button(w))); break;
			case "tap":
				// Down and up go through two separate Engine.Input calls at the same point.
				Pointer(w, p => EventSystem.PointerDown(p, Button(w)));
				Pointer(w, p => EventSystem.PointerUp(p, Button(w)));
				break;
			// Find runs inside the delivered action, so a missing name throws when Engine.Input
			// runs it.
			case "click": Engine.Input(() => EventSystem.Click(Find(w[1]))); break;
			case "key":
				// Key names parse case-insensitively: "key space" gives KeyCode.Space.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Engine.Step(FrameTime);
				break;
			// Words from the third on are joined with single spaces, so "type Field a  b" sets "a
			// b".
			case "type": Engine.Input(() => Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2))); break;
			case "pick": Engine.Input(() => Find(w[1]).GetComponent<Dropdown>().value = int.Parse(w[2])); break;
			// Only "on" checks the toggle; any other word unchecks it, as only "yes" answers yes
			// below.
			case "check": Engine.Input(() => Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"); break;
			case "answer": Engine.Input(() => DialogManager.Answer(w[1] == "yes")); break;
			// "hit" and "leave" make the same call, differing only in the last argument.
			case "hit": Engine.Input(() => Physics2D.SimulateContact(Find(w[1]), Find(w[2]), false)); break;
			case "leave": Engine.Input(() => Physics2D.SimulateContact(Find(w[1]), Find(w[2]), true)); break;
			case "show": Console.Write(Show()); break;
			default: throw new ArgumentException("unknown command: " + w[0]);
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static PointerEventData.InputButton Button(string[] w)
	{
		return w.Length > 3 && w[3] == "right" ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;
	}
	static void Pointer(string[] w, Action<Vector2> deliver)
	{
		// Both coordinates are parsed before anything is queued, so a bad number leaves the input
		// untouched.
		var p = new Vector2(Number(w[1]), Number(w[2]));
		Engine.Input(() => deliver(p));
	}

	// NAME, or NAME#N for the Nth object of that name (from 1), among the loaded scenes' objects.
	public static GameObject Find(string name)
	{
		string[] parts = name.Split('#');
		// "Ball#2" gives index 1, the second match; plain "Ball" gives 0, and "Ball#0" gives -1,
		// which Skip treats as 0.
		int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
		GameObject found = Engine.LiveObjects().Where(go => go.name == parts[0]).Skip(index).FirstOrDefault();
		// Uses Unity's null comparison, so a destroyed object counts as not found.
		if (found == null) throw new ArgumentException("no object named " + name);
		return found;
	}

	// The screen as text: each loaded scene's active objects with what they show, then what the
	// stand-ins were asked.
	public static string Show()
	{
		var s = new StringBuilder();
		for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
		{
			var scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
			s.AppendLine("scene " + scene.name);
			foreach (GameObject root in scene.GetRootGameObjects()) Describe(root, 1, s);
		}
		return s.ToString();
	}

	static void Describe(GameObject go, int depth, StringBuilder s)
	{
		// An inactive object is skipped together with its whole subtree.
		if (!go.activeSelf) return;
		Vector3 p = go.transform.position;
		// Indents two spaces per level, so roots get two; (12.34, -5) prints as "@(12.3,-5)".
		s.Append(new string(' ', depth * 2)).Append(go.name).AppendFormat(CultureInfo.InvariantCulture, " @({0:0.#},{1:0.#})", p.x, p.y);
		if (go.GetComponent<Text>() is Text text && text) s.Append(" \"").Append(text.text).Append('"');
		// Text is a Graphic too, so labels print both their text and their colour.
		if (go.GetComponent<Graphic>() is Graphic g && g) s.Append(" color=").Append(ColorUtility(g.color));
		if (go.GetComponent<Button>() is Button b && b && !b.interactable) s.Append(" (inactive)");
		if (go.GetComponent<Toggle>() is Toggle t && t) s.Append(t.isOn ? " [x]" : " [ ]");
		if (go.GetComponent<InputField>() is InputField f && f) s.Append(" \"").Append(f.text).Append('"');
		s.AppendLine();
		foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, s);
	}

	static string ColorUtility(Color c)
	{
		// At most two decimals per channel: opaque white prints "(1,1,1,1)".
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a);
	}
}
