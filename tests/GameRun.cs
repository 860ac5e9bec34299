// The tests' one helper: a fresh game on its own data folder, booted through the example's
// builders and driven with the example's typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	public readonly Player Player = new Player();
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	// The editor saves under the Desktop folder, which it reads once per process: one temp folder
	// serves every test, made before the editor is touched and emptied after each test.
	public static readonly string Desktop = Path.Combine(Path.GetTempPath(), "game-desktop-" + Environment.ProcessId);
	static GameRun() { Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Desktop); }

	// progress and agreed preset the saved state, as a returning player's device would hold it.
	public GameRun(string scene = null, int progress = 0, bool agreed = true)
	{
		Engine.Reset();
		Directory.CreateDirectory(Desktop);
		Application.persistentDataPath = DataPath;
		UserData.StageProgress = progress;
		UserData.IsAgreedTerms = agreed;
		if (scene != null) Boot(scene);
	}

	public void Boot(string scene) { Player.Boot(scene); }

	public GameRun Do(params string[] commands)
	{
		foreach (string c in commands) Player.Execute(c);
		Assert.Empty(Engine.Errors);
		return this;
	}

	// Stages 4 to last, copies of stage 3 under their own numbers, so that the list has rows to
	// scroll to; called before the list opens, they last until the next reset.
	public static void AddStages(int last)
	{
		string stage3 = Resources.Load<TextAsset>("Stages/stage3/meta").text;
		for (int n = 4; n <= last; n++)
			Resources.Register("Stages/stage" + n + "/meta", new TextAsset(stage3.Replace("\"stageNo\": 3", "\"stageNo\": " + n)));
	}

	public static GameObject Find(string name) { return Player.Find(name); }
	public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	public static bool Has(string name) { return Engine.LiveObjects().Any(go => go.name == name && go.activeInHierarchy); }
	public static string ActiveScene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
	public static bool Asked(string prefix) { return Engine.Reports.Any(r => r.StartsWith(prefix)); }

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		Directory.Delete(Desktop, true);
	}
}
