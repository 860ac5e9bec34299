using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The desktop stage editor and its rules, and the stage list's rules.
public class EditorTests
{

	static string Meta { get { return EditSceneManager.basePath + "/data/stage1/meta.json"; } }
	// The saved file with its numbers rounded, as angles and markers pick up float noise.
	static string SavedText { get { return Regex.Replace(File.ReadAllText(Meta), @"-?\d+\.\d+(E-?\d+)?", m => Math.Round(double.Parse(m.Value, CultureInfo.InvariantCulture), 3).ToString(CultureInfo.InvariantCulture)); } }
	static StageData Saved { get { return JsonUtility.FromJson<StageData>(File.ReadAllText(Meta)); } }

	// A pointer command at grid point (h, v), or offset by (dx, dy) pixels.
	static string At(string command, float h, float v, float dx = 0, float dy = 0)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, 320 + (h - 6) * 46.667f + dx, 568 + (v - 11) * 46.667f + dy);
	}

	static List<GameObject> Blocks { get { return Engine.LiveObjects().Where(go => go.name == "EditBlock(Clone)" && go.activeInHierarchy).ToList(); } }
	static void Near(Vector2 expected, Vector3 actual) { Assert.True((expected - (Vector2)actual).magnitude < 0.01f, expected + " <> " + actual); }
	static Color ColorOf(GameObject block) { return block.GetComponent<MeshRenderer>().material.color; }

	static void InEditor(Action<GameRun> body)
	{
		using (var run = new GameRun("EditScene"))
		{
			Assert.StartsWith(GameRun.Desktop, EditSceneManager.basePath);
			body(run.Do("wait 0.5"));
		}
	}

	static readonly string[] Square = { "tap 226 521", "tap 413 521", "tap 413 708", "tap 226 708", "tap 226 521" };
	// On the bottom row, where the grid points pick up float noise.
	static readonly string[] BottomSquare = { At("tap", 0, 0), At("tap", 2, 0), At("tap", 2, 2), At("tap", 0, 2), At("tap", 0, 0) };

	[Fact]
	public void EditorSavesLoadsAndPreviewsAStage()
	{
		InEditor(run =>
		{
			run.Do(Square).Do("tap 320 241", "tap 320 241", "press 320 614", "move 420 614", "release 420 614",
				"press 473 614 right", "move 413 674 right", "release 413 674 right", "tap 320 241",
				"move 420 600", "key M", "key R").Do(BottomSquare).Do("click MetaEditButton", "type MonsterName Gobu", "pick StageCost 2", "pick MonsterMove 1",
				"click BackButton", "type StageNoInputField", "type StageNoInputField x", "click SaveButton");
			// The screenshot carries each block's number at its centre.
			var numbers = Engine.LiveObjects().Where(go => go.name == "BlockNo(Clone)").ToList();
			Assert.Equal(new[] { "0", "1", "2" }, numbers.Select(n => n.GetComponentInChildren<Text>().text));
			Near(new Vector2(46.667f, 23.333f), numbers[0].transform.position);
			run.Do("wait 2");
			string shot = EditSceneManager.basePath + "/screenshots/stage1.png";
			Assert.True(File.Exists(shot) && GameRun.Asked("[screenshot] " + shot));
			Assert.False(GameRun.Has("BlockNo(Clone)"));

			// The stage number field was left empty, then non-numeric: the save keeps stage 1.
			StageData data = Saved;
			Assert.Equal((1, 3, 2, "Gobu"), (data.stageNo, data.stageCost, data.monsterMotionType, data.monsterName));
			BlockData square = data.blocks[0], circle = data.blocks[1];
			Assert.Equal(new[] { new Vector2(6, 10), new Vector2(10, 10), new Vector2(10, 14), new Vector2(6, 14) }, square.verticesOnGrid);
			Assert.Equal((0, BlockData.BlockType.Normal, BlockData.RotatingType.Clockwise), (square.blockNo, square.type, square.rotatingType));
			Assert.Equal(90f, square.rotatedDegree, 3);
			Near(new Vector2(0, 5), square.moveToOnGrid);
			Assert.Equal((1, BlockData.BlockType.Bound, 100), (circle.blockNo, circle.type, circle.verticesOnGrid.Length));
			// The outline keeps its fractional grid points, one cell around the tapped point.
			Assert.All(circle.verticesOnGrid, p => Assert.Equal(1f, (p - new Vector2(6, 4)).magnitude, 3));
			Assert.NotEqual(Mathf.Round(circle.verticesOnGrid[0].x), circle.verticesOnGrid[0].x);
			Assert.Equal(new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) }, data.blocks[2].verticesOnGrid);

			// A change after the save is undone by loading; the loaded stage saves back the same.
			string json = SavedText;
			run.Do("tap 320 241", "click LoadButton", "wait 0.5", "click SaveButton", "wait 2");
			Assert.Equal(json, SavedText);
			Assert.Equal(3, Blocks.Count);

			// The preview gets an unsaved circle too, and its Back hands the stage back to the editor.
			run.Do(At("tap", 10, 18), At("tap", 10, 18), "key P", "wait 1");
			Assert.Equal("PlayScene", GameRun.ActiveScene);
			Assert.True(GameRun.Has("NormalBlock(Clone)") && GameRun.Has("BoundBlock(Clone)"));
			Assert.Equal("Gobu", GameRun.Get<Text>("monsterName").text);
			run.Do("click backButton", "wait 1");
			Assert.Equal("EditScene", GameRun.ActiveScene);
			Assert.Equal(4, Blocks.Count);
			Near(new Vector2(93.333f, 163.333f), Blocks.Last().transform.position);
		});
	}

	[Fact]
	public void EditorDrawsCirclesAndPolygonsFromTappedCells()
	{
		InEditor(run =>
		{
			// Releasing again on the only chosen cell makes a circle there.
			run.Do(At("tap", 2, 2), At("tap", 2, 2));
			Near(new Vector2(-93.333f, -210f), Blocks.Single().transform.position);
			// A repeated tap on the last cell adds no vertex, and nothing is made until the first cell closes the outline.
			run.Do(At("tap", 6, 16), At("tap", 9, 16), At("tap", 9, 16), At("tap", 9, 19));
			Assert.Single(Blocks);
			run.Do(At("tap", 6, 16), "click SaveButton", "wait 0.1");
			Assert.Equal(2, Blocks.Count);
			StageData data = Saved;
			Assert.Equal(100, data.blocks[0].verticesOnGrid.Length);
			Assert.Equal(new[] { new Vector2(6, 16), new Vector2(9, 16), new Vector2(9, 19) }, data.blocks[1].verticesOnGrid);
		});
	}

	[Fact]
	public void EditorMovesRotatesRetypesAndDeletesBlocks()
	{
		InEditor(run =>
		{
			run.Do(Square);
			GameObject block = Blocks.Single();
			// A drag of 2.14 cells moves the block two whole cells.
			run.Do("press 320 614", "move 420 614", "release 420 614");
			Near(new Vector2(46.667f, 23.333f), block.transform.position);
			// Right-drags snap to 15-degree steps, short of the pointer: 40 degrees turn 30, then -20 turn back 15.
			Vector2 c = new Vector2(413.33f, 614.67f);
			Func<string, float, string> turn = (cmd, deg) => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} right", cmd, c.x + 60 * Mathf.Cos(deg * Mathf.Deg2Rad), c.y + 60 * Mathf.Sin(deg * Mathf.Deg2Rad));
			run.Do(turn("press", 0), turn("move", 40), turn("release", 40));
			Assert.Equal(30f, block.transform.eulerAngles.z, 2);
			run.Do(turn("press", 0), turn("move", -20), turn("release", -20));
			Assert.Equal(15f, block.transform.eulerAngles.z, 2);
			// Clicks cycle normal, bound, double-through, hole and back; a hole shows only its outline.
			var seen = new List<(Color, bool)>();
			for (int i = 0; i < 4; i++)
			{
				run.Do("tap 420 614");
				seen.Add((ColorOf(block), block.transform.Find("Outline").gameObject.activeSelf));
			}
			Assert.Equal(new[] { (Color.black, false), (new Color(1, 1, 1, 0.5f), false), (new Color(1, 1, 1, 0), true), (Color.white, false) }, seen);
			// Dragged past the grid's edge the block fades, back inside it recovers, and released outside it is deleted.
			run.Do("press 420 614", "move 560 614");
			Assert.Equal(new Color(1, 1, 1, 0.3f), ColorOf(block));
			run.Do("move 420 614");
			Assert.Equal(Color.white, ColorOf(block));
			run.Do("move 560 614", "release 560 614", "wait 0.1");
			Assert.Empty(Blocks);
		});
	}

	[Fact]
	public void EditorKeepsBlockNumbersAndFillsTheFreeOnes()
	{
		InEditor(run =>
		{
			run.Do(At("tap", 2, 2), At("tap", 2, 2), At("tap", 10, 4), At("tap", 10, 4)).Do(Square).Do("click SaveButton", "wait 0.1");
			Assert.Equal(new[] { 0, 1, 2 }, Saved.blocks.Select(b => b.blockNo));
			// Block 1 is dragged off the grid; a new circle takes the free 1 while the others keep 0 and 2.
			run.Do(At("press", 10, 4), At("move", 10, 4, 100), At("release", 10, 4, 100), At("tap", 2, 18), At("tap", 2, 18), "click SaveButton", "wait 0.1");
			StageData data = Saved;
			Assert.Equal(new[] { 0, 1, 2 }, data.blocks.Select(b => b.blockNo));
			Assert.Equal(1f, (data.blocks[0].verticesOnGrid[0] - new Vector2(2, 2)).magnitude, 3);
			Assert.Equal(1f, (data.blocks[1].verticesOnGrid[0] - new Vector2(2, 18)).magnitude, 3);
			Assert.Equal(4, data.blocks[2].verticesOnGrid.Length);
		});
	}

	[Fact]
	public void StageListEndsAtAGapAndTakesPromotionsAtTheirIndex()
	{
		string root = Resources.Root, temp = Path.Combine(Path.GetTempPath(), "stages-" + Guid.NewGuid().ToString("N"));
		try
		{
			foreach (int n in new[] { 1, 2, 4 })
			{
				Directory.CreateDirectory(temp + "/Stages/stage" + n);
				File.WriteAllText(temp + "/Stages/stage" + n + "/meta.json", "{\"stageNo\":" + n + "}");
			}
			Resources.Root = temp;
			using (new GameRun())
				Assert.Equal(new[] { 1, 2 }, StageListDataLoader.Instance.MakeData(1).Select(c => c.stageNumber));
		}
		finally
		{
			Resources.Root = root;
			Directory.Delete(temp, true);
		}
		AppCmSetting.CellDataList.AddRange(new[] { new AppCmCellData(1, "a", "http://a"), new AppCmCellData(3, "b", "http://b") });
		try
		{
			using (new GameRun())
			{
				var cells = StageListDataLoader.Instance.MakeData(1);
				Assert.Equal(new[] { "1", "http://a", "2", "http://b", "3" }, cells.Select(c => c.isCmCell ? c.appCmCellData.url : c.stageNumber.ToString()));
			}
		}
		finally { AppCmSetting.CellDataList.Clear(); }
	}
}
