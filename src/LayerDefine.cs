/// <summary>
/// Pairs each layer index with its bit mask, and every Mask_ value equals 1 shifted left by its
/// index. For example, PlayScene 10 gives 1 &lt;&lt; 10 = 1024. Masks can be combined with bitwise
/// OR to cover several layers at once. CaptureTarget at index 31 sets the sign bit, so its mask is
/// the negative int -2147483648.
/// </summary>
public class LayerDefine
{
	public const int Mask_Default = 1;
	public const int Default = 0;
	
	public const int Mask_TransparentFX = 2;
	public const int TransparentFX = 1;
		
	public const int Mask_IgnoreRaycast = 4;
	public const int IgnoreRaycast = 2;
	
	public const int Mask_Water = 16;
	public const int Water = 4;
	
	public const int Mask_UI = 32;
	public const int UI = 5;
	
	
	public const int Mask_EditScene = 256;
	public const int EditScene = 8;
	
	public const int Mask_StageSelectScene = 512;
	public const int StageSelectScene = 9;
	
	public const int Mask_PlayScene = 1024;
	public const int PlayScene = 10;
	
	public const int Mask_SweeperScene = 2048;
	public const int SweeperScene = 11;
	
	public const int Mask_MenuScene = 4096;
	public const int MenuScene = 12;
	
	public const int Mask_WebViewScene = 8192;
	public const int WebViewScene = 13;
	
	public const int Mask_PlayResultScene = 16384;
	public const int PlayResultScene = 14;
	
	public const int Mask_StartScene = 32768;
	public const int StartScene = 15;
	
	// 共通UI用
	public const int Mask_CommonView = 1073741824;
	public const int CommonView = 30;
    
    public const int Mask_CaptureTarget = -2147483648;
    public const int CaptureTarget = 31;
}
