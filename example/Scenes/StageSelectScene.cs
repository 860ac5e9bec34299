using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The stage list: the scroller with its controller and row prefab, the menu button, and the
	// first-run terms and login-bonus dialog prefabs.
	static void StageSelectScene()
	{
		int layer = LayerDefine.StageSelectScene;
		Common(layer);
		RectTransform canvas = Canvas("StageSelectCanvas", layer);

		// Below a 60-unit header; pivot at the bottom edge, so the ad lift (raise and shrink by the
		// same amount) keeps the top.
		RectTransform stageList = Fill(Widget<RectTransform>("stageList", canvas, 0f, -284f, 0f, 0f));
		stageList.sizeDelta = new Vector2(0f, -60f);
		stageList.pivot = new Vector2(0.5f, 0f);
		var scroller = stageList.gameObject.AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
		var listController = Wiring.Add<StageListController>(stageList.gameObject,
			"scroller", scroller, "stageListCellViewPrefab", StageListCellViewPrefab());
		Button menuButton = LabelButton("menuButton", canvas, "MENU", 126f, 254f, 56f, 44f);

		Wiring.Make<StageSelectManager>("StageSelectManager", null,
			"termDialogPrefab", TermDialogPrefab(),
			"loginBonusDialogPrefab", LoginBonusDialogPrefab(),
			"listController", listController,
			"stageList", stageList,
			"menuButton", menuButton).gameObject.layer = layer;
		OnLayer(canvas, layer);
	}

	// One scroller row of three stage cells, stretched across the top of the list.
	static StageListCellView StageListCellViewPrefab()
	{
		GameObject row = Engine.NewPrefab("StageListCellView", typeof(RectTransform));
		var rect = (RectTransform)row.transform;
		rect.anchorMin = new Vector2(0f, 1f);
		rect.anchorMax = new Vector2(1f, 1f);
		rect.pivot = new Vector2(0.5f, 1f);
		rect.sizeDelta = new Vector2(0f, 120f);
		var cells = new StageListRowCellView[3];
		for (int i = 0; i < cells.Length; i++) cells[i] = StageCell("StageCell" + (i + 1), rect, i / 3f, (i + 1) / 3f);
		var view = Wiring.Add<StageListCellView>(row, "rowCellViews", cells);
		view.cellIdentifier = "StageListCellView";
		OnLayer(rect, LayerDefine.StageSelectScene);
		return view;
	}

	// A stage cell: a button over one third of the row, with every view the cell switches between.
	static StageListRowCellView StageCell(string name, RectTransform row, float from, float to)
	{
		Image hit = Widget<Image>(name, row, 0f, 0f, 0f, 0f);
		hit.color = Color.clear;
		hit.rectTransform.anchorMin = new Vector2(from, 0f);
		hit.rectTransform.anchorMax = new Vector2(to, 1f);
		hit.rectTransform.anchoredPosition = Vector2.zero;
		hit.gameObject.AddComponent<Button>();
		Transform container = Widget<RectTransform>("container", hit.transform, 0f, 0f, 100f, 110f);
		Image outerShadow = Widget<Image>("outerShadow", container, 0f, 0f, 96f, 96f);
		Image planet = Widget<Image>("planet", container, 0f, 0f, 88f, 88f);
		Image edgeIndicator = Widget<Image>("edgeIndicator", container, 0f, 0f, 100f, 100f);
		Image monsterContainer = Widget<Image>("monsterContainer", container, 0f, 0f, 88f, 88f);
		Image monsterImage = Widget<Image>("monsterImage", monsterContainer.transform, 0f, 0f, 80f, 80f);
		Image lockdedIndicator = Widget<Image>("lockdedIndicator", container, 0f, 0f, 88f, 88f);
		Text stageNumber = Label("stageNumber", container, "", 14, 0f, -46f, 60f, 18f);
		Image appCmView = Widget<Image>("appCmView", container, 0f, 0f, 96f, 96f);
		Image appCmImage = Widget<Image>("appCmImage", appCmView.transform, 0f, 0f, 80f, 80f);
		return Wiring.Add<StageListRowCellView>(hit.gameObject,
			"container", container.gameObject,
			"edgeIndicator", edgeIndicator.gameObject,
			"outerShadow", outerShadow.gameObject,
			"planet", planet.gameObject,
			"monsterContainer", monsterContainer.gameObject,
			"monsterImage", monsterImage.gameObject,
			"stageNumber", stageNumber.gameObject,
			"lockdedIndicator", lockdedIndicator.gameObject,
			"appCmView", appCmView.gameObject,
			"appCmImage", appCmImage);
	}

	// The first-run dialog: the terms page button, the agree check box and the agree button, which
	// starts inactive and faded (as TermDialog shows it until the box is checked).
	static GameObject TermDialogPrefab()
	{
		GameObject dialog = Engine.NewPrefab("TermDialog", typeof(RectTransform));
		((RectTransform)dialog.transform).sizeDelta = new Vector2(320f, 568f);
		Fill(Widget<Image>("background", dialog.transform, 0f, 0f, 0f, 0f)).color = new Color(0f, 0f, 0f, 0.5f);
		Image window = Widget<Image>("window", dialog.transform, 0f, 0f, 280f, 300f);
		Label("title", window.transform, "利用規約", 18, 0f, 120f, 240f, 24f);
		Label("message", window.transform, "ご利用の前に利用規約をお読みください。", 12, 0f, 70f, 240f, 40f);
		Button showTermsButton = LabelButton("showTermsButton", window.transform, null, 0f, 20f, 200f, 36f);
		Text showTermsButtonText = Label("showTermsButtonText", showTermsButton.transform, "利用規約を読む", 14, 0f, 0f, 200f, 36f);
		showTermsButtonText.color = new Color(0.56f, 0.54f, 0.46f, 0.3f);
		Toggle checkBox = Widget<Image>("checkBox", window.transform, 0f, -40f, 220f, 32f).gameObject.AddComponent<Toggle>();
		Label("label", checkBox.transform, "利用規約に同意する", 14, 12f, 0f, 180f, 32f);
		Button agreeTermsButton = LabelButton("agreeTermsButton", window.transform, "同意してはじめる", 0f, -100f, 200f, 44f);
		agreeTermsButton.interactable = false;
		agreeTermsButton.image.color = new Color(1f, 1f, 1f, 0.3f);
		OnLayer(dialog.transform, LayerDefine.StageSelectScene);
		Wiring.Add<TermDialog>(dialog,
			"showTermsButton", showTermsButton,
			"showTermsButtonText", showTermsButtonText,
			"agreeTermsButton", agreeTermsButton,
			"checkBox", checkBox,
			"webViewCanvasPrefab", WebViewCanvasPrefab());
		return dialog;
	}

	// The page shown over the scene: its title, the web view below the header and the back button.
	static GameObject WebViewCanvasPrefab()
	{
		GameObject page = Engine.NewPrefab("WebViewCanvas", typeof(RectTransform));
		((RectTransform)page.transform).sizeDelta = new Vector2(320f, 568f);
		Fill(Widget<Image>("background", page.transform, 0f, 0f, 0f, 0f));
		Text titleText = Label("titleText", page.transform, "", 18, 0f, 254f, 200f, 24f);
		Button backButton = LabelButton("backButton", page.transform, "戻る", -130f, 254f, 50f, 40f);
		WebView webView = WebViewWidget(page.transform);
		Wiring.Add<WebViewCanvas>(page, "backButton", backButton, "webView", webView, "titleText", titleText);
		OnLayer(page.transform, LayerDefine.StageSelectScene);
		return page;
	}

	// The web view with its native plugin object, below a 60-unit header.
	static WebView WebViewWidget(Transform parent)
	{
		RectTransform rect = Fill(Widget<RectTransform>("webView", parent, 0f, 0f, 0f, 0f));
		return Wiring.Add<WebView>(rect.gameObject, "topMargin", 60);
	}

	// The SmartPass login bonus: a fading group with the receive button.
	static GameObject LoginBonusDialogPrefab()
	{
		GameObject dialog = Engine.NewPrefab("LoginBonusDialog", typeof(RectTransform), typeof(CanvasGroup));
		((RectTransform)dialog.transform).sizeDelta = new Vector2(320f, 568f);
		Fill(Widget<Image>("background", dialog.transform, 0f, 0f, 0f, 0f)).color = new Color(0f, 0f, 0f, 0.5f);
		Image window = Widget<Image>("window", dialog.transform, 0f, 0f, 260f, 200f);
		Label("title", window.transform, "ログインボーナス", 18, 0f, 70f, 220f, 24f);
		Label("message", window.transform, "ヒントチケットをプレゼント！", 14, 0f, 20f, 220f, 40f);
		Button recieveButton = LabelButton("recieveButton", window.transform, "受け取る", 0f, -60f, 160f, 44f);
		OnLayer(dialog.transform, LayerDefine.StageSelectScene);
		Wiring.Add<LoginBonusDialog>(dialog, "recieveButton", recieveButton);
		return dialog;
	}

	// ---- UI pieces shared by the builders of the list, menu and web view scenes ----

	// A UI object of the given size centred at (x, y) in its parent, with a component of type T.
	static T Widget<T>(string name, Transform parent, float x, float y, float width, float height) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		var rect = (RectTransform)go.transform;
		rect.SetParent(parent, false);
		rect.sizeDelta = new Vector2(width, height);
		rect.localPosition = new Vector3(x, y, 0f);
		return typeof(T) == typeof(RectTransform) ? (T)(Component)rect : go.AddComponent<T>();
	}

	// A text that the pointer passes through.
	static Text Label(string name, Transform parent, string text, int fontSize, float x, float y, float width, float height)
	{
		Text label = Widget<Text>(name, parent, x, y, width, height);
		label.text = text;
		label.fontSize = fontSize;
		label.color = new Color(0.56f, 0.54f, 0.46f);
		label.raycastTarget = false;
		return label;
	}

	// A button: its image (the target graphic the pointer hits) and, when given, its label.
	static Button LabelButton(string name, Transform parent, string label, float x, float y, float width, float height)
	{
		Button button = Widget<Image>(name, parent, x, y, width, height).gameObject.AddComponent<Button>();
		if (label != null) Label("label", button.transform, label, 14, 0f, 0f, width, height);
		return button;
	}

	static void OnLayer(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t) OnLayer(child, layer);
	}
}
