using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The start: its manager, and the screen-wide views that stay across scenes (their singleton
	// Awake keeps them): the ad rect with the bottom shadow, and the loading overlay, hidden.
	static void StartScene()
	{
		int layer = LayerDefine.StartScene;
		Common(layer);
		Wiring.Make<StartSceneManager>("StartSceneManager").gameObject.layer = layer;

		RectTransform common = Canvas("CommonView", LayerDefine.CommonView);
		RectTransform rectForAd = Fill(Widget<RectTransform>("rectForAd", common, 0f, -284f, 0f, 0f));
		rectForAd.anchorMax = new Vector2(1f, 0f);
		rectForAd.pivot = new Vector2(0.5f, 0f);
		RectTransform bottomShadowGroup = Widget<RectTransform>("bottomShadowGroup", common, 0f, -284f, 320f, 8f);
		Wiring.Add<CommonView>(common.gameObject, "bottomShadowGroup", bottomShadowGroup, "rectForAd", rectForAd);
		OnLayer(common, LayerDefine.CommonView);

		RectTransform loading = Canvas("LoadingView", LayerDefine.CommonView);
		var canvasGroup = Fill(Widget<CanvasGroup>("canvasGroup", loading, 0f, 0f, 0f, 0f));
		Fill(Widget<Image>("background", canvasGroup.transform, 0f, 0f, 0f, 0f)).color = new Color(0f, 0f, 0f, 0.5f);
		RectTransform spinner = Widget<Image>("spinner", canvasGroup.transform, 0f, 0f, 48f, 48f).rectTransform;
		canvasGroup.gameObject.SetActive(false);
		Wiring.Add<LoadingView>(loading.gameObject, "spinner", spinner, "canvasGroup", canvasGroup);
		OnLayer(loading, LayerDefine.CommonView);
	}
}
