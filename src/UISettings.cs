/*
 * Supplies per-theme colors and resource paths for the in-game, monster canvas and clear screens,
 * plus layout sizes and fixed colors. Each theme accessor compares its argument with
 * ColorTheme.Light, so any other value gets the dark choice. The chosen hex literal is passed
 * through HexToColor. HexToColor reads values up to 0xffffff as RGB with full alpha and larger
 * ones as RRGGBBAA. Its Color result converts implicitly to Color32 wherever a method or field is
 * typed that way.
 */
using UnityEngine;

public struct UISettings {

	/// <summary>
	/// Only two themes exist; the accessors below test only for Light.
	/// </summary>
	public enum ColorTheme {
		Light,
		Dark,
	}
	public static Color32 InGameBgColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xFFF8E4) : HexToColor(0x2C3C6A);
	}
	public static string InGameBgResName(ColorTheme theme) {
		return theme == ColorTheme.Light ? "Textures/Background/BgLight1" : "Textures/Background/BgDark1";
	}
	public static Color32 InGameStageNumberBgColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xFFFBF5) : HexToColor(0x3A4463);
	}
	public static Color32 InGameStageNumberTextColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0xffffff);
	}
	public static Color32 InGameUIColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0xBCBCBC);
	}
	public static string InGameTicketIconRes(ColorTheme theme) {
		return theme == ColorTheme.Light ? "Textures/Icons/TicketIconLight" : "Textures/Icons/TicketIconDark";
	}
	public static Color32 InGameBallDotColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x212121) : HexToColor(0xDEDEDE);
	}
	public static Color32 MonsterCanvasBgColor(ColorTheme theme) {
		// These eight-digit literals carry alpha B2 = 178, about 0.698, so the canvas background
		// is partly transparent in both themes.
		return theme == ColorTheme.Light ? HexToColor(0xFFFCF4B2) : HexToColor(0x2B3553B2);
	}
	public static Color32 MonsterCanvasBackButtonColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0xBCBCBC);
	}
	public static string MonsterCanvasPlanetResName(ColorTheme theme) {
		return theme == ColorTheme.Light ? "Textures/Planet/planet_light_1" : "Textures/Planet/planet_dark_1";
	}
	public static Color32 MonsterCanvasStageNumberColor(ColorTheme theme) {
		// Both branches return the same color here, as in several other accessors below, so the
		// theme argument has no effect on the result.
		return theme == ColorTheme.Light ? HexToColor(0x807A68) : HexToColor(0x807A68);
	}
	public static Color32 MonsterCanvasMonsterNameTitleColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xFFA5BD) : HexToColor(0x89FFC1);
	}
	public static Color32 MonsterCanvasMonsterNameColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0xFDF9EE);
	}
	public static Color32 MonsterCanvasMonsterDescriptionColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xA7A7A7) : HexToColor(0xA7A7A7);
	}
	public static Color32 MonsterCanvasPlayTextColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0xFDF9EE);
	}
	public static Color32 MonsterCanvasPlayButtonColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xBCBCBC) : HexToColor(0xBCBCBC);
	}
	public static string ClearBgResName(ColorTheme theme) {
		return theme == ColorTheme.Light ? "Textures/Background/BgLight2" : "Textures/Background/BgDark2";
	}
	public static Color32 ClearTextColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xFF92AF) : HexToColor(0x88FCBE);
	}
	public static Color32 ClearHomeButtonColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0xBCBCBC);
	}
	public static Color32 ClearShareButtonColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xBCBCBC) : HexToColor(0xBCBCBC);
	}
	public static Color32 ClearPlayButtonColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xBCBCBC) : HexToColor(0xBCBCBC);
	}
	public static Color32 ClearNormalTextColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0xFDF9EE);
	}
	public static string ClearPhotoFrameResName(ColorTheme theme) {
		return theme == ColorTheme.Light ? "Textures/PhotoFrame/PhotoFrameLight" : "Textures/PhotoFrame/PhotoFrameDark";
	}
	public static string ClearLogoResName(ColorTheme theme) {
		return theme == ColorTheme.Light ? "Textures/PhotoFrame/LogoMiniLight" : "Textures/PhotoFrame/LogoMiniDark";
	}
	public static Color32 ClearMonsterNameTitleColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0xFFA5BD) : HexToColor(0x56D090);
	}
	public static Color32 ClearMonsterNameColor(ColorTheme theme) {
		return theme == ColorTheme.Light ? HexToColor(0x8F8976) : HexToColor(0x8F8976);
	}
	/// <summary>
	/// Converts a packed hex literal to a Unity Color with components from 0 to 1. The literal's
	/// magnitude alone picks the layout.
	/// </summary>
	public static Color HexToColor (uint color) {
		// 255 / 65025 equals 1 / 255, so each byte maps to byte / 255; for example, 0xF8 = 248
		// gives about 0.973.
		var colorFactor = 255f / 65025;
		float red, green, blue, alpha;
		// An RRGGBBAA value whose red byte is 00 is not above 0xffffff, so it takes the RGB
		// branch.
		if (color > 0xffffff) {
			// Shift binds tighter than &, so each line keeps one byte. For example, 0xA1926933
			// gives red 161, green 146, blue 105 and alpha 51, about 0.2.
			red = (color >> 24 & 0x0000ff) * colorFactor;
			green = (color >> 16 & 0x0000ff) * colorFactor;
			blue = (color >> 8 & 0x0000ff) * colorFactor;
			alpha = (color & 0x0000ff) * colorFactor;
		} else {
			red = (color >> 16 & 0x0000ff) * colorFactor;
			green = (color >> 8 & 0x0000ff) * colorFactor;
			blue = (color & 0x0000ff) * colorFactor;
			// Six-digit input has no alpha byte, so the color is fully opaque.
			alpha = 1f;
		}
		return new Color (red, green, blue, alpha);
	}

	/// <summary>
	/// Reference screen size; 568 / 320 gives an aspect ratio of 1.775.
	/// </summary>
	public static readonly float width = 320f;
	public static readonly float height = 568f;

	public static readonly int horizontalGridNum = 13;
	public static readonly int verticalGridNum = 23;
	public static readonly float gridSystemOuterMargin = 20f;
	public static readonly float expectedGridSize = 32f;
	/// <summary>
	/// Unlike its neighbours this field is not read-only, so any code can reassign the shared hint
	/// color at run time.
	/// </summary>
	public static Color InGameHintColor = HexToColor (0xE52356);

	public static readonly Color32 lightThumbBackColor = HexToColor (0xFFFEF9);
	/// <summary>
	/// The trailing 33 is alpha 51, about 0.2, so this overlay color is mostly transparent; the
	/// dark variant below uses the same alpha.
	/// </summary>
	public static readonly Color32 lightLockedLayerColor = HexToColor (0xA1926933);
	public static readonly Color32 lightStageNumberColor = HexToColor (0xA09A87);
	public static readonly Color32 darkThumbBackColor = HexToColor (0x6978A2);
	public static readonly Color32 darkLockedLayerColor = HexToColor (0x76736A33);
	public static readonly Color32 darkStageNumberColor = HexToColor (0xFDF9EE);
	/// <summary>
	/// Like the fields above, this is computed once through HexToColor when the type is
	/// initialized.
	/// </summary>
	public static readonly Color32 defaultStageNumberColor = HexToColor (0x89867A);
}
