/*
 * Plays stages through typed commands. Press, move and release, given in screen coordinates, aim
 * and shoot the ball, while "hit" and "leave" feed in collisions by object name. StageThree and
 * StageTwo open a stage from the list at a saved progress that makes it the next stage to play.
 * The shared arrays replay one straight shot or a full clear of stage 3. Checks read renderers,
 * colliders, rigidbody velocity, anchored UI positions, UserData and Engine.Reports after fixed
 * waits, so the wait lengths decide how far timed animations and scene changes have run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Play, the in-game menu, hints, tutorials, the result and the play rules: block hits,
// resets, lanes, shot cancel and snap.
public class PlayTests
{
	// Stage 3 from the list (progress 2): no tutorial, Play on the monster picture starts it.
	static GameRun StageThree()
	{
		var run = new GameRun("StartScene", progress: 2);
		run.Do("wait 2", "click StageCell3", "wait 2", "click playButton", "wait 1");
		return run;
	}

	// Stage 2 from the list (progress 1), once its tutorial ball has landed and lets the field go.
	static GameRun StageTwo()
	{
		var run = new GameRun("StartScene", progress: 1);
		// A shorter final wait would leave stage 2's tutorial still holding the field, and the
		// tests built on this helper expect play to be free.
		run.Do("wait 2", "click StageCell2", "wait 2", "click playButton", "wait 2.5");
		return run;
	}

	/// <summary>
	/// A straight upward drag from (320, 195). The first test shows this leaves the ball at (0,
	/// -186.5) moving at (0, 300).
	/// </summary>
	static readonly string[] ShootUpOnStageThree = { "press 320 195", "move 320 500", "release 320 500" };
	/// <summary>
	/// The double-through block needs two hits with a leave between them, and both normal blocks
	/// need one hit each. The last wait lets the result scene open.
	/// </summary>
	static readonly string[] ClearStageThree = ShootUpOnStageThree.Concat(new[] {
		"hit Ball(Clone) DoubleThroughBlock(Clone)", "leave Ball(Clone) DoubleThroughBlock(Clone)", "hit Ball(Clone) DoubleThroughBlock(Clone)",
		"hit Ball(Clone) NormalBlock(Clone)", "hit Ball(Clone) NormalBlock(Clone)#2", "wait 1.5" }).ToArray();

	/// <summary>
	/// Cleared blocks stay alive with their renderer and collider switched off, so visibility is
	/// read from the MeshRenderer rather than from the object's active state.
	/// </summary>
	static bool Shown(string name) { return GameRun.Find(name).GetComponent<MeshRenderer>().enabled; }
	/// <summary>
	/// Compares x and y only, each within 0.01, and ignores z.
	/// </summary>
	static bool Near(Vector3 p, float x, float y) { return Mathf.Abs(p.x - x) < 0.01f && Mathf.Abs(p.y - y) < 0.01f; }
	/// <summary>
	/// Counts inactive objects too, unlike GameRun.Has, so this holds only once the ball clone no
	/// longer exists at all.
	/// </summary>
	static bool BallGone() { return !Engine.LiveObjects().Any(go => go.name == "Ball(Clone)"); }
	static float Y(string name) { return GameRun.Get<RectTransform>(name).anchoredPosition.y; }

	[Fact]
	public void PlayShootsVanishesBlocksAndTheLastClearSavesAndOpensTheResult()
	{
		using (var run = StageThree())
		{
			run.Do(ShootUpOnStageThree);
			Assert.True(Near(GameRun.Find("Ball(Clone)").transform.position, 0f, -186.5f));
			Assert.Equal(new Vector2(0f, 300f), GameRun.Get<Rigidbody2D>("Ball(Clone)").velocity);
			Assert.True(GameRun.Asked("[sound] SEBall"));
			run.Do("hit Ball(Clone) NormalBlock(Clone)");
			Assert.False(Shown("NormalBlock(Clone)"));
			Assert.False(GameRun.Get<PolygonCollider2D>("NormalBlock(Clone)").enabled);
			run.Do("hit Ball(Clone) NormalBlock(Clone)#2", "hit Ball(Clone) DoubleThroughBlock(Clone)", "leave Ball(Clone) DoubleThroughBlock(Clone)", "wait 0.1");
			// Progress stays at 2 while a block remains. Clearing the last hit on the
			// double-through block raises it to 3, stage 3's own number.
			Assert.Equal(2, UserData.StageProgress);
			run.Do("hit Ball(Clone) DoubleThroughBlock(Clone)", "wait 0.1");
			Assert.Equal(3, UserData.StageProgress);
			run.Do("wait 1.5");
			Assert.Equal("PlayResultScene", GameRun.ActiveScene);
			Assert.True(GameRun.Asked("[fox] trackEvent stage stage_no=3"));
			Assert.Equal(3, UserData.StageCostSum);
			Assert.Equal("Nyoro", GameRun.Get<Text>("monsterNameText").text);
			Assert.Equal((Color)UISettings.InGameBgColor(UISettings.ColorTheme.Dark), GameRun.Get<RawImage>("backgroundColor").color);
		}
	}

	[Fact]
	public void ATapWithNoBallShowsHomeAndHintAndHomeReturnsToTheList()
	{
		// Stage 4 (a copy of stage 3) with stage 7 next: home scrolls to stage 4's row, not the next.
		using (var run = new GameRun("StartScene", progress: 6))
		{
			GameRun.AddStages(9);
			run.Do("wait 2", "click StageCell1#2", "wait 2", "click playButton", "wait 1");
			// Before any tap, home leaves the stage in play, and the two buttons keep their first
			// heights of 25 and -40.
			run.Do("click homeButton", "wait 1");
			Assert.Equal("PlayScene", GameRun.ActiveScene);
			Assert.Equal(25f, Y("homeButton"));
			Assert.Equal(-40f, Y("hintButton"));
			// A tap without a drag launches no ball and moves the home and hint buttons to -16 and
			// 18.
			run.Do("tap 320 195", "wait 0.3");
			Assert.False(GameRun.Has("Ball(Clone)"));
			Assert.Equal(-16f, Y("homeButton"));
			Assert.Equal(18f, Y("hintButton"));
			// Outside SmartPass the ticket count is hidden with its icon.
			Assert.False(GameRun.Has("hintTicketNumPrefixText") || GameRun.Has("hintTicketNumText"));
			run.Do("click homeButton", "wait 2");
			Assert.Equal("StageSelectScene", GameRun.ActiveScene);
			// Index 1 is the second row, which holds stage 4, the stage just played, rather than
			// stage 7's row.
			Assert.Equal(1, GameRun.Get<EnhancedUI.EnhancedScroller.EnhancedScroller>("stageList").JumpedDataIndex);
		}
		// Escape while stage 1's tutorial ball is still dropping in.
		using (var run = new GameRun("StartScene"))
		{
			run.Do("wait 2", "click StageCell1", "wait 2", "click playButton", "wait 0.3", "key Escape", "wait 3");
			Assert.Equal("StageSelectScene", GameRun.ActiveScene);
		}
	}

	[Fact]
	public void HintsShowTheMarkAfterTheMovieThenTheDotsThenHideTheButton()
	{
		using (var run = StageThree())
		{
			UserData.HintTicketNum = 2;
			run.Do("tap 320 195", "wait 0.3", "click hintButton");
			// Right after the click the mark is absent. It appears only after the movie, when one
			// ticket has been spent.
			Assert.False(GameRun.Has("hintMark"));
			run.Do("wait 1");
			Assert.True(GameRun.Asked("[ads] Show movie"));
			Assert.Equal(1, UserData.HintTicketNum);
			Assert.True(GameRun.Has("hintMark"));
			Vector3 mark = GameRun.Find("HintView(Clone)").transform.position;
			Assert.Equal(0f, mark.x, 3);
			Assert.Equal(-186.667f, mark.y, 2);
			Assert.Equal("HINT②", GameRun.Get<Text>("hintButtonText").text);
			Assert.False(GameRun.Has("HintDot(Clone)"));

			// The second hint draws ten dots 4 units apart above the mark. For example, the first
			// dot sits at -182.667 and the tenth at -146.667. After this the button is gone and no
			// tickets are left.
			run.Do("tap 320 195", "wait 0.3", "click hintButton", "wait 2.5");
			var dots = Engine.LiveObjects().Where(go => go.name == "HintDot(Clone)").Select(go => go.transform.position).ToList();
			Assert.Equal(10, dots.Count);
			for (int i = 0; i < 10; i++)
			{
				Assert.Equal(0f, dots[i].x, 3);
				Assert.Equal(-186.667f + 4f * (i + 1), dots[i].y, 2);
			}
			Assert.False(GameRun.Has("hintButton"));
			Assert.Equal(0, UserData.HintTicketNum);
		}
	}

	[Fact]
	public void StageOneStepsItsBubblesTapByTapAndStageTwoLoopsTheFinger()
	{
		using (var run = new GameRun("StartScene", progress: 0))
		{
			run.Do("wait 2", "click StageCell1", "wait 2", "click playButton", "wait 3");
			Assert.True(GameRun.Has("exclamationMark"));
			// Each row lists what must be active after one more tap. The exclamation mark shows
			// only before the first tap, and the loop checks all six names at every step.
			string[][] shown = { new[] { "serif1" }, new[] { "serif1", "serif2" }, new[] { "serif3" }, new[] { "serif4" }, new[] { "monsterFinger" } };
			foreach (string[] step in shown)
			{
				run.Do("tap 320 300", "wait 0.3");
				foreach (string name in new[] { "exclamationMark", "serif1", "serif2", "serif3", "serif4", "monsterFinger" })
					Assert.Equal(step.Contains(name), GameRun.Has(name));
			}
			Assert.False(GameRun.Has("backgroundLayer"));
		}
		using (var run = StageTwo())
		{
			Assert.Equal(-190f, GameRun.Find("ball").transform.position.y, 2);
			Assert.False(GameRun.Has("backgroundLayer"));
			// The finger loops from its place to (120, 150) further and back.
			Transform finger = GameRun.Find("monsterFinger").transform;
			var seen = new System.Collections.Generic.List<Vector3>();
			for (int i = 0; i < 30; i++)
			{
				run.Do("wait 0.1");
				seen.Add(finger.position);
			}
			Assert.Contains(seen, p => Near(p, -60f, -220f));
			Assert.Contains(seen, p => Near(p, 60f, -70f));
			// Thirty samples 0.1 s apart must catch both ends, and every sample lies on the line
			// between them with slope 150 / 120 = 1.25. For example, x = 0 gives y = -145.
			Assert.All(seen, p => Assert.Equal(-220f + (p.x + 60f) * 1.25f, p.y, 1));
		}
	}

	[Fact]
	public void ResultPlaysTheClearThenThePhotoSharesAndOpensTheNextStage()
	{
		using (var run = StageTwo())
		{
			UserData.StageCostSum = 5;
			// (133, 242) is where stage 2's ball is pressed. The drag straight up shoots it into
			// the stage's only normal block.
			run.Do("press 133 242", "move 133 500", "release 133 500", "hit Ball(Clone) NormalBlock(Clone)", "wait 1.5");
			Assert.Equal("PlayResultScene", GameRun.ActiveScene);
			Assert.True(GameRun.Asked("[ads] ShowInterstitial"));
			// With StageCostSum at 5, the result shows an interstitial, and the sum reads 0
			// afterwards.
			Assert.Equal(0, UserData.StageCostSum);
			Assert.True(GameRun.Has("ClearCanvas"));
			Assert.False(GameRun.Has("ShareCanvas"));
			run.Do("wait 5");
			Assert.False(GameRun.Has("ClearCanvas"));
			Assert.True(GameRun.Has("ShareCanvas"));

			run.Do("click shareButton");
			string png = Path.Combine(run.DataPath, "cache", "share.png");
			// The share image is written under the run's data folder and must begin with the PNG
			// signature.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
			Assert.EndsWith(" image=" + png, Engine.Reports.Single(r => r.StartsWith("[share]")));

			run.Do("click playNextButton", "wait 2");
			Assert.Equal("PlayScene", GameRun.ActiveScene);
			Assert.Equal("003", GameRun.Get<Text>("stageNumberText").text);
			run.Do("wait 1");
			run.Do(ClearStageThree);
			Assert.Equal("PlayResultScene", GameRun.ActiveScene);
			// Without AddStages, stage 3 is the last stage, so the next button reads "Coming
			// Soon!" and is disabled.
			Assert.Equal("Coming Soon!", GameRun.Get<Text>("playNextText").text);
			Assert.False(GameRun.Get<Button>("playNextButton").interactable);
			// Across both results only one interstitial appears, and the second clear leaves
			// StageCostSum at 3.
			Assert.Single(Engine.Reports, r => r == "[ads] ShowInterstitial");
			Assert.Equal(3, UserData.StageCostSum);
		}
	}

	[Fact]
	public void OnlyAShotBallHitsBoundPulsesHoleSwallowsAndNeitherHoldsBackTheClear()
	{
		using (var run = StageTwo())
		{
			// A hit reported while the ball is only pressed leaves the block shown and no active
			// ball, and the drag that follows launches nothing.
			run.Do("press 133 242", "hit Ball(Clone) NormalBlock(Clone)", "wait 0.1");
			Assert.True(Shown("NormalBlock(Clone)"));
			Assert.False(GameRun.Has("Ball(Clone)"));
			run.Do("move 133 500", "release 133 500");
			Assert.True(BallGone());

			run.Do("press 133 242", "move 133 500", "release 133 500", "hit Ball(Clone) BoundBlock(Clone)", "wait 0.05");
			// The bounce pulse is still enlarged after 0.05 s and back to scale 1 after a further
			// 0.2 s.
			Assert.True(GameRun.Find("BoundBlock(Clone)").transform.localScale.x > 1.01f);
			run.Do("wait 0.2");
			Assert.Equal(1f, GameRun.Find("BoundBlock(Clone)").transform.localScale.x);
			run.Do("hit Ball(Clone) HoleBlock(Clone)", "wait 0.1");
			Assert.True(BallGone());
			Assert.Equal("PlayScene", GameRun.ActiveScene);

			// A bounce right after the last clear finishes the stage once: one result.
			run.Do("press 133 242", "move 133 500", "release 133 500", "hit Ball(Clone) NormalBlock(Clone)", "hit Ball(Clone) BoundBlock(Clone)", "wait 1.5");
			Assert.Equal("PlayResultScene", GameRun.ActiveScene);
			Assert.Single(Engine.Reports, r => r == "[fox] trackEvent stage stage_no=2");
		}
	}

	[Fact]
	public void DoubleThroughPassesOnceThenVanishesAndALostBallResetsTheBlocks()
	{
		using (var run = StageThree())
		{
			// The collider is fetched once because the same block object survives the resets
			// below.
			var doubleThrough = GameRun.Get<PolygonCollider2D>("DoubleThroughBlock(Clone)");
			run.Do(ShootUpOnStageThree);
			// The first hit lets the ball pass, so the block stays shown as a trigger, while the
			// normal block is cleared.
			run.Do("hit Ball(Clone) DoubleThroughBlock(Clone)", "hit Ball(Clone) NormalBlock(Clone)", "wait 0.1");
			Assert.True(Shown("DoubleThroughBlock(Clone)"));
			Assert.True(doubleThrough.isTrigger);
			Assert.False(Shown("NormalBlock(Clone)"));
			// Leaving turns the trigger off, so the next hit counts as the second.
			run.Do("leave Ball(Clone) DoubleThroughBlock(Clone)");
			Assert.False(doubleThrough.isTrigger);

			// A new press restores the blocks within 0.6 s. The normal block returns with its
			// collider, and the double-through block becomes a trigger again at alpha 0.65.
			run.Do("press 320 195", "wait 0.6");
			Assert.True(Shown("NormalBlock(Clone)"));
			Assert.True(GameRun.Get<PolygonCollider2D>("NormalBlock(Clone)").enabled);
			Assert.True(doubleThrough.isTrigger);
			Assert.Equal(0.65f, GameRun.Get<MeshRenderer>("DoubleThroughBlock(Clone)").material.color.a, 2);

			run.Do("move 320 500", "release 320 500", "hit Ball(Clone) DoubleThroughBlock(Clone)", "leave Ball(Clone) DoubleThroughBlock(Clone)");
			Assert.True(Shown("DoubleThroughBlock(Clone)"));
			run.Do("hit Ball(Clone) DoubleThroughBlock(Clone)");
			Assert.False(Shown("DoubleThroughBlock(Clone)"));
		}
	}

	[Fact]
	public void LoopingLanesMirrorTheBallAndPlainLanesDestroyIt()
	{
		using (var run = StageThree())
		{
			run.Do("press 200 195", "move 200 500", "release 200 500", "hit Ball(Clone) OuterLaneLeft");
			// On stage 3 the lanes wrap the ball to the mirrored side. The left lane puts it at x
			// 60, and the upper lane then flips y from -186.5 to 186.5.
			Assert.True(Near(GameRun.Find("Ball(Clone)").transform.position, 60f, -186.5f));
			run.Do("wait 0.1", "hit Ball(Clone) OuterLaneUpper");
			Assert.True(Near(GameRun.Find("Ball(Clone)").transform.position, 60f, 186.5f));
		}
		using (var run = StageTwo())
		{
			run.Do("press 133 242", "move 133 500", "release 133 500", "hit Ball(Clone) OuterLaneUpper", "wait 0.1");
			// Stage 2's lanes do not wrap, so the same kind of hit destroys the ball.
			Assert.True(BallGone());
		}
	}

	[Fact]
	public void AShortDragCancelsTheShotAndNearAxisShotsSnap()
	{
		using (var run = StageThree())
		{
			// An 18 px drag cancels the shot, while the 22 px drag below shoots.
			run.Do("press 320 195", "move 320 213", "release 320 213");
			Assert.True(BallGone());
			run.Do("press 320 195", "move 320 217", "release 320 217");
			Assert.Equal(new Vector2(0f, 300f), GameRun.Get<Rigidbody2D>("Ball(Clone)").velocity);
			Assert.True(GameRun.Asked("[sound] SEBall"));

			// Drifting 8 px sideways over 100 px up snaps to a straight shot, while 10 px does
			// not. The unsnapped shot keeps a speed of 300.
			run.Do("press 320 195", "move 328 295", "release 328 295");
			Assert.Equal(new Vector2(0f, 300f), GameRun.Get<Rigidbody2D>("Ball(Clone)").velocity);
			Assert.True(GameRun.Asked("[sound] SEBall"));
			run.Do("press 320 195", "move 330 295", "release 330 295");
			Vector2 v = GameRun.Get<Rigidbody2D>("Ball(Clone)").velocity;
			Assert.True(v.x > 10f);
			Assert.Equal(300f, v.magnitude, 2);
		}
	}

	[Fact]
	public void AnEmptyStageNeverCountsAsClearedSoALostBallStillRestoresPlay()
	{
		// Only the editor's preview plays a stage without blocks.
		using (var run = new GameRun("EditScene"))
		{
			// Types 2 into the editor's stage number field, previews it with P, then plays it.
			run.Do("wait 0.5", "type StageNoInputField 2", "key P", "wait 1", "click playButton", "wait 2.5");
			var tutorial = GameRun.Get<CanvasGroup>("TutorialCanvasForStage2(Clone)");
			run.Do("press 320 300", "move 320 500", "release 320 500", "wait 0.6");
			// The tutorial canvas fades out during the shot and returns once the ball is lost.
			// Because the stage has no blocks, it never counts as cleared, so play stays in
			// PlayScene.
			Assert.Equal(0f, tutorial.alpha);
			run.Do("hit Ball(Clone) OuterLaneUpper", "wait 0.6");
			Assert.True(BallGone());
			Assert.Equal(1f, tutorial.alpha);
			run.Do("wait 2");
			Assert.Equal("PlayScene", GameRun.ActiveScene);
		}
	}
}
