using System;
using System.Linq;
using System.Reflection;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The play field: the background with the full-screen pointer trigger, the stage's intro
	// canvases, the in-game buttons, the four outer lanes, and the prefabs the scripts instantiate
	// (the ball with its dots, the four block types, the hint view, the stage 1 and 2 tutorials).
	static void PlayScene()
	{
		int layer = LayerDefine.PlayScene;
		Common(layer);

		RectTransform bg = Canvas("BackgroundCanvas", layer);
		bg.position = new Vector3(0f, 0f, 10f);
		RawImage backgroundColor = Fill(Widget<RawImage>("backgroundColor", bg, 0f, 0f, 0f, 0f));
		Image backgroundImage = Fill(Widget<Image>("backgroundImage", bg, 0f, 0f, 0f, 0f));
		backgroundColor.raycastTarget = backgroundImage.raycastTarget = false;
		ObservableEventTrigger background = Fill(Widget<ObservableEventTrigger>("background", bg, 0f, 0f, 0f, 0f));
		OnLayer(bg, layer);

		// The lanes lie just outside the field, so a looped ball comes back in at the opposite edge.
		Type laneType = typeof(OuterLane).GetNestedType("LaneType", BindingFlags.NonPublic);
		foreach (var (side, x, y, w, h) in new[] { ("Upper", 0f, 294f, 360f, 20f), ("Lower", 0f, -294f, 360f, 20f), ("Left", -170f, 0f, 20f, 608f), ("Right", 170f, 0f, 20f, 608f) })
		{
			var lane = new GameObject("OuterLane" + side, typeof(BoxCollider2D)) { layer = layer };
			lane.transform.position = new Vector3(x, y, 0f);
			var box = lane.GetComponent<BoxCollider2D>();
			box.size = new Vector2(w, h);
			box.isTrigger = true;
			Wiring.Add<OuterLane>(lane, "laneType", Enum.Parse(laneType, side));
		}

		var blockFactory = new GameObject("BlockFactory", typeof(DynamicMeshObjectFactory)) { layer = layer };
		Wiring.Add<BlockFactory>(blockFactory,
			"normalBlockPrefab", BlockPrefab<NormalBlock>("NormalBlock"),
			"boundBlockPrefab", BlockPrefab<BoundBlock>("BoundBlock"),
			"doubleThroughBlockPrefab", BlockPrefab<DoubleThroughBlock>("DoubleThroughBlock"),
			"holeBlockPrefab", BlockPrefab<HoleBlock>("HoleBlock", typeof(Outline)));

		// The ball: 10 units across, no gravity, with its guide dots and its trail.
		GameObject ball = Engine.NewPrefab("Ball", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Ball), typeof(BallTrajectoryFactory));
		ball.transform.localScale = new Vector3(10f, 10f, 1f);
		ball.GetComponent<Rigidbody2D>().gravityScale = 0f;
		GameObject directionDot = Engine.NewPrefab("DirectionDot", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(DirectionDot));
		directionDot.transform.localScale = new Vector3(3f, 3f, 1f);
		directionDot.GetComponent<CircleCollider2D>().isTrigger = true;
		GameObject trajectoryDot = Engine.NewPrefab("TrajectoryDot", typeof(SpriteRenderer));
		trajectoryDot.transform.localScale = new Vector3(3f, 3f, 1f);
		Wiring.Wire(ball.GetComponent<Ball>(), "directionDotPrefab", directionDot);
		Wiring.Wire(ball.GetComponent<BallTrajectoryFactory>(), "ballTrajectoryDotPrefab", trajectoryDot);

		GameObject hintView = Engine.NewPrefab("HintView");
		var hintMark = new GameObject("hintMark", typeof(SpriteRenderer));
		hintMark.transform.SetParent(hintView.transform, false);
		hintMark.SetActive(false);
		Wiring.Add<HintView>(hintView, "dotPrefab", Engine.NewPrefab("HintDot", typeof(SpriteRenderer)), "hintMark", hintMark);

		// The stage's picture with Play and Back, shown when the stage is opened from the list.
		RectTransform mp = Canvas("MonsterPictureCanvas", layer);
		mp.gameObject.AddComponent<CanvasGroup>();
		Image backLayerImage = Fill(Widget<Image>("backLayerImage", mp, 0f, 0f, 0f, 0f));
		Button backButton = LabelButton("backButton", mp, null, -130f, 250f, 40f, 40f);
		// The ad lift moves the play button's image and its text each on its own: both are its children.
		Button playButton = Widget<Button>("playButton", mp, 0f, -200f, 160f, 50f);
		playButton.image = Fill(Widget<Image>("playButtonImage", playButton.transform, 0f, 0f, 0f, 0f));
		Wiring.Add<MonsterPictureCanvas>(mp.gameObject,
			"backLayerImage", backLayerImage,
			"planetImage", Decor(Widget<Image>("planetImage", mp, 0f, -120f, 300f, 150f)),
			"stageNumberText", Label("stageNumberText", mp, "", 24, 0f, 230f, 100f, 30f),
			"monsterImage", Decor(Widget<Image>("monsterImage", mp, 0f, 60f, 200f, 200f)),
			"monsterNameTitle", Label("monsterNameTitle", mp, "MONSTER", 12, 0f, -60f, 200f, 16f),
			"monsterName", Label("monsterName", mp, "", 18, 0f, -82f, 240f, 24f),
			"monsterDescription", Label("monsterDescription", mp, "", 12, 0f, -112f, 260f, 32f),
			"backButton", backButton, "backButtonImage", backButton.image,
			"playButton", playButton, "playButtonImage", playButton.image,
			"playText", Label("playText", playButton.transform, "PLAY", 18, 0f, 0f, 160f, 50f));
		OnLayer(mp, layer);

		// The stage number, swept off to the left before play starts; the sweeper trails at its right.
		RectTransform sn = Canvas("StageNumberCanvas", layer);
		RectTransform panel = Fill(Widget<RectTransform>("panel", sn, 0f, 0f, 0f, 0f));
		Image backgroundLayer = Fill(Widget<Image>("backgroundLayer", panel, 0f, 0f, 0f, 0f));
		Wiring.Add<StageNumberCanvas>(sn.gameObject, "rectTransform", panel, "backgroundLayer", backgroundLayer,
			"sweeper", Decor(Widget<Image>("sweeper", panel, 200f, 0f, 80f, 568f)),
			"oval", Decor(Widget<Image>("oval", panel, 0f, 0f, 120f, 120f)),
			"stageNumberText", Label("stageNumberText", panel, "", 32, 0f, 0f, 120f, 40f));
		OnLayer(sn, layer);

		// Home at the top left and hint at the bottom, off screen until SwitchMenu slides them in.
		RectTransform ib = Canvas("InGameButtonCanvas", layer);
		Button homeButton = Anchored(LabelButton("homeButton", ib, null, 30f, 25f, 40f, 40f), new Vector2(0f, 1f));
		Button hintButton = Anchored(LabelButton("hintButton", ib, null, 0f, -40f, 120f, 36f), new Vector2(0.5f, 0f));
		Text hintAttensionText = Anchored(Label("hintAttensionText", ib, "", 14, 0f, 60f, 120f, 24f), new Vector2(0.5f, 0f));
		hintAttensionText.raycastTarget = true;
		// The "×" and the count belong to the ticket view, hidden with it outside SmartPass.
		Image hintTicketImage = Decor(Widget<Image>("hintTicketImage", hintButton.transform, -45f, 0f, 20f, 20f));
		Wiring.Add<InGameButtonCanvas>(ib.gameObject,
			"homeButton", homeButton, "homeButtonImage", homeButton.image,
			"hintButton", hintButton,
			"hintButtonText", Label("hintButtonText", hintButton.transform, "", 14, 0f, 0f, 120f, 36f),
			"hintTicketImage", hintTicketImage,
			"hintTicketNumPrefixText", Label("hintTicketNumPrefixText", hintTicketImage.transform, "×", 12, 80f, 0f, 12f, 20f),
			"hintTicketNumText", Label("hintTicketNumText", hintTicketImage.transform, "", 12, 95f, 0f, 20f, 20f),
			"hintAttensionText", hintAttensionText, "hintAttensionButton", hintAttensionText.gameObject.AddComponent<Button>());
		OnLayer(ib, layer);

		// Stage 1: the ball drops in, then each tap shows the next bubble, and last the finger.
		GameObject tutorial1 = TutorialPrefab("TutorialCanvasForStage1");
		Wiring.Add<TutorialCanvasForStage1>(tutorial1,
			"canvasGroup", tutorial1.GetComponent<CanvasGroup>(),
			"backgroundLayer", TutorialLayer(tutorial1.transform),
			"ball", TutorialBall(tutorial1.transform),
			"exclamationMark", Hidden(Label("exclamationMark", tutorial1.transform, "!", 18, 20f, -205f, 12f, 20f)),
			"serif1", Bubble(tutorial1.transform, "serif1", -120f, "Hi! I'm your ball."),
			"serif2", Bubble(tutorial1.transform, "serif2", -170f, "Hit every block to meet the monster."),
			"serif3", Bubble(tutorial1.transform, "serif3", -150f, "Press the field to put me there,"),
			"serif4", Bubble(tutorial1.transform, "serif4", -150f, "then pull and let go to shoot!"),
			"monsterFinger", Hidden(Decor(Widget<Image>("monsterFinger", tutorial1.transform, 30f, -270f, 40f, 40f))));

		// Stage 2: the ball drops in and the finger loops its diagonal pull.
		GameObject tutorial2 = TutorialPrefab("TutorialCanvasForStage2");
		Wiring.Add<TutorialCanvasForStage2>(tutorial2,
			"canvasGroup", tutorial2.GetComponent<CanvasGroup>(),
			"backgroundLayer", TutorialLayer(tutorial2.transform),
			"monsterFinger", Hidden(Decor(Widget<Image>("monsterFinger", tutorial2.transform, -60f, -220f, 40f, 40f))),
			"ball", TutorialBall(tutorial2.transform));
		OnLayer(tutorial1.transform, layer);
		OnLayer(tutorial2.transform, layer);
		OnLayer(hintView.transform, layer);

		Wiring.Make<PlaySceneManager>("PlaySceneManager", null,
			"ballPrefab", ball, "background", background, "backgroundImage", backgroundImage, "backgroundColor", backgroundColor,
			"blockFactory", blockFactory.GetComponent<BlockFactory>(), "hintViewPrefab", hintView,
			"monsterPictureCanvas", mp.GetComponent<MonsterPictureCanvas>(), "stageNumberCanvas", sn.GetComponent<StageNumberCanvas>(),
			"inGameButtonCanvas", ib.GetComponent<InGameButtonCanvas>(),
			"tutorialForStage1CanvasPrefab", tutorial1, "tutorialForStage2CanvasPrefab", tutorial2).gameObject.layer = layer;
	}

	// ---- Pieces shared by the play and result scenes ----

	// A graphic that the pointer passes through (decoration over the field).
	static T Decor<T>(T graphic) where T : Graphic
	{
		graphic.raycastTarget = false;
		return graphic;
	}

	// Moves a UI object's anchors to a point of its parent, its position then measured from there.
	static T Anchored<T>(T c, Vector2 anchor) where T : Component
	{
		var rect = (RectTransform)c.transform;
		Vector2 offset = rect.localPosition;
		rect.anchorMin = rect.anchorMax = anchor;
		rect.anchoredPosition = offset;
		return c;
	}

	static RectTransform Hidden(Component c)
	{
		c.gameObject.SetActive(false);
		return (RectTransform)c.transform;
	}

	// A tutorial canvas prefab filling the design space, with the CanvasGroup that fades it.
	static GameObject TutorialPrefab(string name)
	{
		GameObject go = Engine.NewPrefab(name, typeof(RectTransform), typeof(CanvasGroup));
		((RectTransform)go.transform).sizeDelta = new Vector2(320f, 568f);
		return go;
	}

	// The tutorial's dimmed full-screen layer that takes the taps.
	static GameObject TutorialLayer(Transform canvas)
	{
		Image layer = Fill(Widget<Image>("backgroundLayer", canvas, 0f, 0f, 0f, 0f));
		layer.color = new Color(0f, 0f, 0f, 0.3f);
		return layer.gameObject;
	}

	// The tutorial's ball with its blinking eyes, hidden until it drops in.
	static RectTransform TutorialBall(Transform canvas)
	{
		Image ball = Decor(Widget<Image>("ball", canvas, 0f, -240f, 40f, 40f));
		Wiring.Add<NavigatorBall>(ball.gameObject, "rectTransform", ball.rectTransform,
			"blackEye", Decor(Widget<Image>("blackEye", ball.transform, 0f, 0f, 6f, 6f)).rectTransform,
			"whiteEye", Decor(Widget<Image>("whiteEye", ball.transform, 2f, 2f, 3f, 3f)).rectTransform);
		return Hidden(ball);
	}

	// A speech bubble of the tutorial, hidden until its step.
	static RectTransform Bubble(Transform canvas, string name, float y, string text)
	{
		Image bubble = Decor(Widget<Image>(name, canvas, 0f, y, 260f, 44f));
		Label("text", bubble.transform, text, 14, 0f, 0f, 250f, 40f);
		return Hidden(bubble);
	}

	// A block prefab: mesh, renderer and polygon collider (shaped by DynamicMeshObjectFactory) and
	// the block's script.
	static GameObject BlockPrefab<T>(string name, params Type[] extra) where T : Block
	{
		GameObject go = Engine.NewPrefab(name, new[] { typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D) }.Concat(extra).ToArray());
		Wiring.Add<T>(go);
		return go;
	}
}
