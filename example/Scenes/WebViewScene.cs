using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// A page: the back button, the title between its two planets, the help movie button (shown by
	// the manager on the help page, above the web view's 230-unit top margin) and the web view.
	static void WebViewScene()
	{
		int layer = LayerDefine.WebViewScene;
		Common(layer);
		RectTransform canvas = Canvas("WebViewSceneCanvas", layer);
		Button backButton = LabelButton("backButton", canvas, "戻る", -130f, 254f, 50f, 40f);

		RectTransform title = Widget<RectTransform>("webViewTitle", canvas, 0f, 254f, 240f, 40f);
		Text text = Label("text", title, "", 18, 0f, 0f, 160f, 24f);
		Image leftPlanet = Widget<Image>("leftPlanet", title, -90f, 0f, 20f, 20f);
		Image rightPlanet = Widget<Image>("rightPlanet", title, 90f, 0f, 20f, 20f);
		leftPlanet.raycastTarget = rightPlanet.raycastTarget = false;
		WebViewTitle webViewTitle = Wiring.Add<WebViewTitle>(title.gameObject,
			"text", text, "leftPlanet", leftPlanet, "rightPlanet", rightPlanet, "padding", 16f);

		Image helpMoviePlayButton = Widget<Image>("helpMoviePlayButton", canvas, 0f, 139f, 280f, 150f);
		Label("label", helpMoviePlayButton.transform, "ムービーで遊び方を見る", 14, 0f, 0f, 280f, 24f);
		WebView webView = WebViewWidget(canvas);

		Wiring.Make<WebViewSceneManager>("WebViewSceneManager", null,
			"backButton", backButton,
			"webViewTitle", webViewTitle,
			"helpMoviePlayButton", helpMoviePlayButton,
			"webView", webView).gameObject.layer = layer;
		OnLayer(canvas, layer);
	}
}
