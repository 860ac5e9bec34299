/*
 * Builds the menu scene on its own layer: the shared camera and event system, one canvas with a
 * title and a home button, and a stretched group holding the page, contact and banner buttons.
 * Every button and the group are handed by field name to MenuSceneManager.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The menu: home at the top, and the group the ad lift raises: the four page buttons, contact
	// and the two ad banners.
	static void MenuScene()
	{
		int layer = LayerDefine.MenuScene;
		Common(layer);
		RectTransform canvas = Canvas("MenuCanvas", layer);
		Label("title", canvas, "メニュー", 18, 0f, 254f, 200f, 24f);
		Button homeButton = LabelButton("homeButton", canvas, "ホーム", -126f, 254f, 56f, 40f);

		// The group is stretched over the canvas, so moving it carries all seven buttons under it,
		// while home stays put.
		RectTransform buttonGroup = Fill(Widget<RectTransform>("buttonGroup", canvas, 0f, 0f, 0f, 0f));
		// The page buttons sit 54 units apart, from y 180 down to -36, leaving 10-unit gaps
		// between the 44-high buttons.
		Button helpButton = LabelButton("helpButton", buttonGroup, "ヘルプ", 0f, 180f, 260f, 44f);
		Button termsButton = LabelButton("termsButton", buttonGroup, "利用規約", 0f, 126f, 260f, 44f);
		Button privacyPolicyButton = LabelButton("privacyPolicyButton", buttonGroup, "プライバシーポリシー", 0f, 72f, 260f, 44f);
		Button licenseButton = LabelButton("licenseButton", buttonGroup, "ライセンス", 0f, 18f, 260f, 44f);
		Button contactButton = LabelButton("contactButton", buttonGroup, "お問い合わせ", 0f, -36f, 260f, 44f);
		// A null label gives the banners no text child.
		Button adBanner1 = LabelButton("adBanner1", buttonGroup, null, 0f, -120f, 300f, 80f);
		Button adBanner2 = LabelButton("adBanner2", buttonGroup, null, 0f, -208f, 300f, 80f);

		Wiring.Make<MenuSceneManager>("MenuSceneManager", null,
			"homeButton", homeButton,
			"helpButton", helpButton,
			"termsButton", termsButton,
			"privacyPolicyButton", privacyPolicyButton,
			"licenseButton", licenseButton,
			"contactButton", contactButton,
			"adBanner1", adBanner1,
			"adBanner2", adBanner2,
			"buttonGroup", buttonGroup).gameObject.layer = layer;
		// Widget leaves the default layer, and Common's camera draws only 1 << layer, so the
		// canvas and all its descendants are moved onto the scene layer once they exist.
		OnLayer(canvas, layer);
	}
}
