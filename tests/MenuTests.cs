/*
 * Drives the menu-side scenes end to end. Each test boots StartScene in a fresh GameRun, feeds
 * typed commands through Do, and then checks the active scene, the live objects, the saved
 * UserData and the lines logged in Engine.Reports. The report prefixes such as [fox], [ads],
 * [webview] and [url] are the only way these tests see requests to outside services. The quit test
 * alone runs the example as a separate process and talks to it over standard input and output.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start, the stage list, the terms, opening a stage, quit, the menu, web pages.
public class MenuTests
{
	/// <summary>
	/// Reads activeInHierarchy, so an object under an inactive parent counts as hidden here.
	/// GameRun.Has answers the same question by searching every live object instead.
	/// </summary>
	static bool Shown(string name) { return GameRun.Find(name).activeInHierarchy; }

	[Fact]
	public void StartTracksShowsAdsAndReachesTheStageList()
	{
		using (var run = new GameRun("StartScene"))
		{
			run.Do("wait 2");
			// Two seconds is enough for the start scene to send its tracking and ad requests and
			// to move on to the stage list.
			Assert.True(GameRun.Asked("[fox] activate"));
			Assert.True(GameRun.Asked("[fox] trackInstall"));
			Assert.True(GameRun.Asked("[fox] trackSession"));
			Assert.True(GameRun.Asked("[ads] ShowFooterBanner"));
			Assert.True(GameRun.Asked("[ads] Preload movie"));
			Assert.Equal("StageSelectScene", GameRun.ActiveScene);
			// The next start on this device tracks the session only.
			run.Boot("StartScene");
			run.Do("wait 2");
			Assert.True(GameRun.Asked("[fox] trackSession"));
			// The first boot's trackInstall line was found above, so this check can only pass if
			// the second Boot starts Engine.Reports afresh.
			Assert.False(GameRun.Asked("[fox] trackInstall"));
		}
	}

	[Fact]
	public void StageListShowsOpenedNextAndLockedCellsAndScrollsToTheNext()
	{
		using (var run = new GameRun("StartScene", progress: 4))
		{
			// The added stages must be registered before the list builds its rows. With nine
			// stages the list holds three rows of three.
			GameRun.AddStages(9);
			run.Do("wait 2");
			// Judging by the "005" checked below, each name picks a column, and #2 picks the
			// second object with that name. With three cells to a row, StageCell2#2 is stage 5 and
			// StageCell3#2 is stage 6.
			GameObject stage1 = GameRun.Find("StageCell1"), stage5 = GameRun.Find("StageCell2#2"), stage6 = GameRun.Find("StageCell3#2");
			Assert.True(stage1.transform.Find("container/monsterContainer").gameObject.activeSelf);
			Assert.Equal((Color)UISettings.lightThumbBackColor, stage1.transform.Find("container/monsterContainer").GetComponent<Image>().color);
			Assert.Equal((Color)UISettings.lightStageNumberColor, stage1.GetComponentInChildren<Text>().color);
			// With progress 4, stage 5 is the next stage to play, so only its cell gets the edge
			// indicator.
			Assert.True(stage5.transform.Find("container/edgeIndicator").gameObject.activeSelf);
			Assert.Equal("005", stage5.GetComponentInChildren<Text>().text);
			// Stage 6 lies beyond the next stage, so it gets the locked layer tinted with the dark
			// colour.
			Transform locked = stage6.transform.Find("container/lockdedIndicator");
			Assert.True(locked.gameObject.activeSelf);
			Assert.Equal((Color)UISettings.darkLockedLayerColor, locked.GetComponent<Image>().color);
			// Stage 5 is in the second row of three.
			Assert.Equal(1, GameRun.Get<EnhancedUI.EnhancedScroller.EnhancedScroller>("stageList").JumpedDataIndex);
		}
	}

	[Fact]
	public void FirstRunTermsNeedTheBoxShowTheTermsAndAgreeOpensStageOne()
	{
		using (var run = new GameRun("StartScene", agreed: false))
		{
			// While the box is unchecked, clicking agree saves nothing and the button stays
			// non-interactable.
			run.Do("wait 2", "click agreeTermsButton");
			Assert.False(UserData.IsAgreedTerms);
			Assert.False(GameRun.Get<Button>("agreeTermsButton").interactable);
			run.Do("click showTermsButton", "wait 0.5");
			Assert.True(GameRun.Asked("[webview] LoadURL file://"));
			Assert.EndsWith("terms.html", Engine.Reports.Last(r => r.StartsWith("[webview] LoadURL")));
			// Once the terms page is closed and the box is ticked, agree saves the flag and goes
			// straight to stage 1 in PlayScene, skipping the list.
			run.Do("click backButton", "check checkBox on", "click agreeTermsButton", "wait 2");
			Assert.True(UserData.IsAgreedTerms);
			Assert.Equal("PlayScene", GameRun.ActiveScene);
			Assert.Equal("001", GameRun.Get<Text>("stageNumberText").text);
		}
	}

	[Fact]
	public void CellsOpenTheirStageLockedOnesNothingAndTheMenuButtonTheMenu()
	{
		using (var run = new GameRun("StartScene", progress: 1))
		{
			// With progress 1, stage 3 is locked, so clicking its cell leaves the list in place.
			run.Do("wait 2", "click StageCell3", "wait 1");
			Assert.Equal("StageSelectScene", GameRun.ActiveScene);
			run.Do("click StageCell1", "wait 2");
			Assert.Equal("PlayScene", GameRun.ActiveScene);
			Assert.True(Shown("MonsterPictureCanvas"));
		}
		using (var run = new GameRun("StartScene"))
		{
			run.Do("wait 2", "click menuButton", "wait 2");
			Assert.Equal("MenuScene", GameRun.ActiveScene);
		}
	}

	// Quitting ends the process's game for good, so it runs in the example's own process.
	[Fact]
	public void EscapeOnTheListAsksAndYesQuits()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-quit-" + System.Guid.NewGuid().ToString("N"));
		// GAME_DATA gives the child process its own data folder, which is deleted once the process
		// exits.
		var start = new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = System.AppContext.BaseDirectory };
		start.Environment["GAME_DATA"] = data;
		using (Process game = Process.Start(start))
		{
			// The whole script is written at once and then stdin is closed, so the first Escape is
			// answered no and the second is answered yes.
			game.StandardInput.Write(string.Join("\n", "wait 2", "key Escape", "answer no", "wait 1.5", "key Escape", "answer yes", "wait 1") + "\n");
			game.StandardInput.Close();
			string output = game.StandardOutput.ReadToEnd();
			game.WaitForExit();
			Directory.Delete(data, true);
			string[] lines = output.Split('\n');
			// The line just before "answer no" must be the dialog opening, and no quit may appear
			// up to that point.
			int no = System.Array.FindIndex(lines, l => l.StartsWith("[dialog] answer no"));
			Assert.True(no > 0 && lines[no - 1].StartsWith("[dialog] ShowSelectDialog"));
			Assert.DoesNotContain("[app] quit", lines.Take(no + 1).Aggregate("", (a, b) => a + b));
			Assert.Contains("[dialog] answer yes", output);
			Assert.EndsWith("[app] quit", output.Trim());
		}
	}

	[Fact]
	public void MenuOpensEachPageContactsBannersAndHome()
	{
		using (var run = new GameRun("StartScene"))
		{
			run.Do("wait 2", "click menuButton", "wait 2");
			// Each entry packs a button name, the expected title text and the page file, split on
			// colons.
			foreach (var page in new[] { "helpButton:ヘルプ:help.html", "termsButton:利用規約:terms.html", "privacyPolicyButton:プライバシーポリシー:privacypolicy.html", "licenseButton:ライセンス:license.html" }.Select(p => p.Split(':')))
			{
				run.Do("click " + page[0], "wait 2");
				Assert.Equal("WebViewScene", GameRun.ActiveScene);
				Assert.Equal(page[1], GameRun.Get<Text>("text").text);
				Assert.EndsWith("/" + page[2], Engine.Reports.Last(r => r.StartsWith("[webview] LoadURL")));
				run.Do("click backButton", "wait 2");
				Assert.Equal("MenuScene", GameRun.ActiveScene);
			}
			run.Do("click contactButton", "click adBanner1", "click adBanner2");
			// Single requires exactly one mailto line, and that line must carry the device model
			// in URL-escaped form.
			string mail = Engine.Reports.Single(r => r.StartsWith("[url] mailto:"));
			Assert.Contains(System.Uri.EscapeDataString(SystemInfo.deviceModel), mail);
			Assert.True(GameRun.Asked("[url] " + AppCmSetting.famchattyBanner));
			Assert.True(GameRun.Asked("[url] " + AppCmSetting.onomaBanner));
			run.Do("click homeButton", "wait 2");
			Assert.Equal("StageSelectScene", GameRun.ActiveScene);
		}
	}

	[Fact]
	public void WebPagesAreCopiedAndLoadedAndHelpAddsTheMovieButtonAndMargin()
	{
		using (var run = new GameRun("StartScene"))
		{
			run.Do("wait 2", "click menuButton", "wait 2", "click termsButton", "wait 2");
			Assert.False(Shown("helpMoviePlayButton"));
			string url = Engine.Reports.Last(r => r.StartsWith("[webview] LoadURL")).Substring("[webview] LoadURL ".Length);
			// The web view loads a local copy of the page, and its text must match the original in
			// streamingAssetsPath.
			Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "terms.html")), File.ReadAllText(new System.Uri(url).LocalPath));
			run.Do("key Escape", "wait 2", "click helpButton", "wait 2");
			Assert.True(Shown("helpMoviePlayButton"));
			Assert.Contains("[webview] SetMargins left=0 top=460 right=0 bottom=0", Engine.Reports);
			run.Do("click helpMoviePlayButton");
			Assert.True(GameRun.Asked("[movie] HelpMovie.mp4"));
			run.Do("key Escape", "wait 2");
			Assert.Equal("MenuScene", GameRun.ActiveScene);
		}
		// On a screen taller than the design, the page keeps off the camera's letterbox bars.
		using (var run = new GameRun("StartScene"))
		{
			Screen.SetResolution(640, 1236, true);
			run.Do("wait 2", "click menuButton", "wait 2", "click termsButton", "wait 2");
			Assert.Equal("[webview] SetMargins left=0 top=170 right=0 bottom=50", Engine.Reports.Last(r => r.StartsWith("[webview] SetMargins")));
		}
	}
}
