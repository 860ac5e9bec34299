// Stand-in for the native dialog plugin's DialogManager: instead of an OS dialog it reports the
// dialog and keeps its callback until the example's input answers through DialogManager.Answer.
using System;
using UnityEngine;

public class DialogManager : SingletonMonoBehaviour<DialogManager>
{
	public string decideLabel = "";
	public string cancelLabel = "";
	public string closeLabel = "";

	Action<bool> pending;

	public bool IsOpen { get { return pending != null; } }

	public void SetLabel(string decide, string cancel, string close)
	{
		decideLabel = decide;
		cancelLabel = cancel;
		closeLabel = close;
		Engine.Report("[dialog] SetLabel " + decide + " / " + cancel + " / " + close);
	}

	public void ShowSelectDialog(string message, bool cancelable, Action<bool> callback)
	{
		pending = callback;
		Engine.Report("[dialog] ShowSelectDialog " + message + " (" + decideLabel + " / " + cancelLabel + ")");
	}

	public void ShowSubmitDialog(string message, bool cancelable, Action<bool> callback)
	{
		pending = callback;
		Engine.Report("[dialog] ShowSubmitDialog " + message + " (" + closeLabel + ")");
	}

	// Stand-in hook: the person's answer to the open dialog (yes = the decide or submit button).
	// The dialog closes and its callback runs now.
	public static void Answer(bool yes)
	{
		var manager = Instance;
		if (!manager.IsOpen) {
			Engine.Report("[dialog] no dialog is open");
			return;
		}
		var callback = manager.pending;
		manager.pending = null;
		Engine.Report("[dialog] answer " + (yes ? "yes" : "no"));
		callback(yes);
	}
}
