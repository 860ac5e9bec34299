/*
 * Builds the result scene on its layer. It stacks a background canvas, a clear canvas with beam
 * and monster, a share canvas that starts inactive, and a full-screen flash canvas. It adds a
 * second camera for captures and a stage 1 tutorial prefab. Each canvas's script is added with its
 * parts by field name, and PlayResultSceneManager gets those scripts, the buttons and the prefab.
 * OnLayer runs after each canvas is filled, since children made later would stay off the layer.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The result: the clear canvas (monster and beam), the share canvas (the photo frame, home,
	// share and next), the flash over both, the capture camera, and the stage 1 result tutorial.
	static void PlayResultScene()
	{
		int layer = LayerDefine.PlayResultScene;
		Common(layer);

		RectTransform bg = Canvas("BackgroundCanvas", layer);
		// At z 10 this canvas lies farther from the camera at z -500 than the canvases left at z
		// 0.
		bg.position = new Vector3(0f, 0f, 10f);
		// Decor makes both backgrounds ignore the pointer.
		RawImage backgroundColor = Decor(Fill(Widget<RawImage>("backgroundColor", bg, 0f, 0f, 0f, 0f)));
		Image backgroundImage = Decor(Fill(Widget<Image>("backgroundImage", bg, 0f, 0f, 0f, 0f)));
		OnLayer(bg, layer);

		// The monster pops up in the beam; MonsterMotion moves it inside a 240-unit square from its
		// lower left corner.
		RectTransform cc = Canvas("ClearCanvas", layer);
		Image clearBackground = Decor(Fill(Widget<Image>("backgroundImage", cc, 0f, 0f, 0f, 0f)));
		RectTransform backBeam = Decor(Widget<Image>("backBeam", cc, 0f, 40f, 400f, 400f)).rectTransform;
		// At scale zero the beam stays invisible until ClearCanvas scales it.
		backBeam.localScale = Vector3.zero;
		RectTransform monster = Widget<RectTransform>("monster", cc, 0f, 40f, 240f, 240f);
		// Widget puts the image at (0,0) from the monster's centre; Anchored then measures that
		// same (0,0) from the monster's lower left corner.
		Image monsterImage = Anchored(Decor(Widget<Image>("monsterImage", monster, 0f, 0f, 200f, 200f)), Vector2.zero);
		Wiring.Add<MonsterMotion>(monsterImage.gameObject, "rect", monsterImage.rectTransform);
		Wiring.Add<ClearCanvas>(cc.gameObject, "backgroundImage", clearBackground, "backBeam", backBeam, "monster", monster,
			"monsterImage", monsterImage, "clearText", Label("clearText", cc, "CLEAR!", 32, 0f, 200f, 240f, 40f));
		OnLayer(cc, layer);

		// Shown by the photo animation; the buttons below the frame rise with the ad lift.
		RectTransform sc = Canvas("ShareCanvas", layer);
		// A bare rect; its frame image, monster, texts and logo are created inside it within the
		// ShareCanvas call.
		RectTransform photoFrame = Widget<RectTransform>("photoFrame", sc, 0f, 60f, 260f, 300f);
		// Widget places the button at (30,-16) from the canvas centre; with anchor (0,1), that
		// offset is measured from the top left corner instead: 30 right, 16 down.
		Button homeButton = Anchored(LabelButton("homeButton", sc, null, 30f, -16f, 40f, 40f), new Vector2(0f, 1f));
		// Share and next live in this stretched group, so moving it moves both, while home stays
		// outside it.
		RectTransform uiGroup = Fill(Widget<RectTransform>("uiGroup", sc, 0f, 0f, 0f, 0f));
		Button shareButton = LabelButton("shareButton", uiGroup, null, -70f, -200f, 120f, 44f);
		Button playNextButton = LabelButton("playNextButton", uiGroup, null, 70f, -200f, 120f, 44f);
		// Both ShareCanvas and the manager receive this text.
		Text playNextText = Label("playNextText", playNextButton.transform, "NEXT STAGE", 14, 0f, 0f, 120f, 44f);
		Wiring.Add<ShareCanvas>(sc.gameObject, "photoFrame", photoFrame, "uiGroup", uiGroup,
			"photoFrameImage", Decor(Fill(Widget<Image>("photoFrameImage", photoFrame, 0f, 0f, 0f, 0f))),
			"monsterImage", Decor(Widget<Image>("monsterImage", photoFrame, 0f, 20f, 200f, 200f)),
			"monsterNameTitleText", Label("monsterNameTitleText", photoFrame, "MONSTER", 12, 0f, -100f, 200f, 16f),
			"monsterNameText", Label("monsterNameText", photoFrame, "", 18, 0f, -120f, 240f, 24f),
			"logoImage", Decor(Widget<Image>("logoImage", photoFrame, 90f, -135f, 60f, 20f)),
			"homeButtonImage", homeButton.image,
			"shareBorder", shareButton.image,
			"shareIcon", Decor(Widget<Image>("shareIcon", shareButton.transform, -40f, 0f, 20f, 20f)),
			"shareText", Label("shareText", shareButton.transform, "SHARE", 14, 10f, 0f, 80f, 44f),
			"playNextButton", playNextButton, "playNextButtonImage", playNextButton.image, "playNextText", playNextText);
		OnLayer(sc, layer);
		// Deactivated after its layer is set, so it stays hidden until something activates it.
		sc.gameObject.SetActive(false);

		RectTransform fc = Canvas("FlashCanvas", layer);
		Wiring.Add<FlashCanvas>(fc.gameObject, "flash", Decor(Fill(Widget<Image>("flash", fc, 0f, 0f, 0f, 0f))));
		OnLayer(fc, layer);

		var capture = new GameObject("GameObjectCapture", typeof(Camera)) { layer = layer };
		// Placed at the main camera's position, z -500.
		capture.transform.position = new Vector3(0f, 0f, -500f);

		// Stage 1: the ball drops in with its first line, a tap shows the second, the next fades out.
		GameObject tutorial = TutorialPrefab("TutorialCanvasForPlayResultStage1");
		// Both bubbles sit at y -160, the same spot, one after the other.
		Wiring.Add<TutorialCanvasForPlayResultStage1>(tutorial,
			"canvasGroup", tutorial.GetComponent<CanvasGroup>(),
			"backgroundLayer", TutorialLayer(tutorial.transform),
			"ball", TutorialBall(tutorial.transform),
			"serif1", Bubble(tutorial.transform, "serif1", -160f, "You met the monster!"),
			"serif2", Bubble(tutorial.transform, "serif2", -160f, "Share its photo with your friends."));
		// The tutorial is a prefab, not a scene object, so its layer must be set here for copies
		// to carry it.
		OnLayer(tutorial.transform, layer);

		// The manager object is not under any canvas, so its layer is set directly.
		Wiring.Make<PlayResultSceneManager>("PlayResultSceneManager", null,
			"clearCanvas", cc.GetComponent<ClearCanvas>(), "shareCanvas", sc.GetComponent<ShareCanvas>(), "flashCanvas", fc.GetComponent<FlashCanvas>(),
			"homeButton", homeButton, "shareButton", shareButton, "playNextButton", playNextButton, "playNextText", playNextText,
			"objectCapture", Wiring.Add<GameObjectCapture>(capture), "photoFrame", photoFrame.gameObject,
			"backgroundColor", backgroundColor, "backgroundImage", backgroundImage,
			"tutorialCanvasForPlayResultStage1Prefab", tutorial).gameObject.layer = layer;
	}
}
